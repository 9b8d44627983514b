/*
 * Loads the slot position table from an XML text asset and returns its rows by index. Load gets
 * the asset, deserializes it into SlotPosition_DataTableData, and stores the result in _Data. The
 * getters read from _Data afterwards, so they require a successful Load first. Positions and depth
 * stay strings, and callers convert them.
 */
using System;using System.Collections;using System.Xml;using System.Xml.Serialization;using System.IO;using System.Text;using System.Collections.Generic;using UnityEngine;
[XmlRootAttribute("Data")]
public class SlotPosition_DataTableData
{
    /// <summary>
    /// Starts empty, so reading Data before any rows are set gives a zero-length array.
    /// </summary>
    private List<SlotPosition_DataTableDataSetEntity> _Row = new List<SlotPosition_DataTableDataSetEntity>();

    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public SlotPosition_DataTableDataSetEntity[] Data
    {
        get
        {
            // Each read builds a new array, but the row objects in it are shared with the table.
            return _Row.ToArray();
        }
        set
        {
            _Row = new List<SlotPosition_DataTableDataSetEntity>(value);
        }
    }
}
[System.Xml.Serialization.XmlRootAttribute("DataSet")]
public class SlotPosition_DataTableDataSetEntity
{
    private   System.String _SlotOpen ;
    [System.Xml.Serialization.XmlAttribute("SlotOpen")]
    public   System.String cSlotOpen
    {
        get
        {
            return _SlotOpen;
        }
        set
        {
            _SlotOpen = value;
        }
    }
    private   System.String _PosX ;
    [System.Xml.Serialization.XmlAttribute("PosX")]
    public   System.String cPosX
    {
        get
        {
            return _PosX;
        }
        set
        {
            _PosX = value;
        }
    }
    private   System.String _PosY ;
    [System.Xml.Serialization.XmlAttribute("PosY")]
    public   System.String cPosY
    {
        get
        {
            return _PosY;
        }
        set
        {
            _PosY = value;
        }
    }
    private   System.String _Depth ;
    [System.Xml.Serialization.XmlAttribute("Depth")]
    public   System.String cDepth
    {
        get
        {
            return _Depth;
        }
        set
        {
            _Depth = value;
        }
    }
}
public class SlotPosition_DataTable {
    public TextAsset _XMLData;
    public SlotPosition_DataTableData _Data ;
public void Load()
{
if (null == _XMLData)
{
// Skipped when _XMLData was already assigned, so reloading reuses the same asset.
_XMLData = Resources.Load("DataTable/SlotPosition_DataTable") as TextAsset;
}

if (null == _XMLData)
{
// On this path _Data is left unchanged, so a table that never loaded stays null and the getters
// throw NullReferenceException.
Debug.LogError("Resources.Load(DataTable/SlotPosition_DataTable) XML Load Failed!!");
return;
}

string strData = _XMLData.text;
XmlSerializer xSer = new XmlSerializer(typeof(SlotPosition_DataTableData));
System.IO.StringReader xStrReader = new System.IO.StringReader(strData);
_Data =  xSer.Deserialize(xStrReader) as SlotPosition_DataTableData;
}
    public int GetSize()
{
// Counts the DataSet rows parsed, for example 4, which makes 0 to 3 the valid indices.
return _Data.Data.Length;
}
    public SlotPosition_DataTableDataSetEntity[] GetArray()
{
return _Data.Data;
}
    public SlotPosition_DataTableDataSetEntity Get(int Idx)
{
return _Data.Data[Idx];
}
    public System.String GetSlotOpen(int Idx)
{
return _Data.Data[Idx].cSlotOpen;
}
    public System.String GetPosX(int Idx)
{
// Returns the raw attribute text, or null if the row lacks PosX. Turning it into a coordinate is
// left to the caller.
return _Data.Data[Idx].cPosX;
}
    public System.String GetPosY(int Idx)
{
return _Data.Data[Idx].cPosY;
}
    public System.String GetDepth(int Idx)
{
return _Data.Data[Idx].cDepth;
}
}
