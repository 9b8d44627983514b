/*
 * Reads the player level table from a TextAsset at DataTable/PlayerAccountLevel_DataTable in
 * Resources, using XmlSerializer. The root is Data, holding a Fields element of DataSet elements,
 * and each DataSet's attributes become one PlayerAccountLevel_DataTableDataSetEntity. Load has to
 * run, and succeed, before any getter is called: until then _Data is null and every getter throws
 * NullReferenceException. The getters take a 0-based row position and return the attribute text
 * unparsed, so callers convert it to numbers themselves.
 */
using System;using System.Collections;using System.Xml;using System.Xml.Serialization;using System.IO;using System.Text;using System.Collections.Generic;using UnityEngine;
/// <summary>
/// Root of the player level table XML, with the same Data, Fields and DataSet layout as the other
/// tables.
/// </summary>
[XmlRootAttribute("Data")]
public class PlayerAccountLevel_DataTableData
{
    /// <summary>
    /// Holds the rows. Data hands out array copies of this list and replaces it entirely on set.
    /// </summary>
    private List<PlayerAccountLevel_DataTableDataSetEntity> _Row = new List<PlayerAccountLevel_DataTableDataSetEntity>();

    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public PlayerAccountLevel_DataTableDataSetEntity[] Data
    {
        get
        {
            // ToArray builds a new array on every read, so each table getter allocates one. The
            // elements are the same entity objects, though, so changing an entity's properties
            // changes the loaded table.
            return _Row.ToArray();
        }
        set
        {
            // XmlSerializer calls this with the finished array after reading Fields. If the XML
            // has no Fields element, the setter is not called and the list stays empty.
            _Row = new List<PlayerAccountLevel_DataTableDataSetEntity>(value);
        }
    }
}
/// <summary>
/// One player level row, kept as raw attribute text.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("DataSet")]
public class PlayerAccountLevel_DataTableDataSetEntity
{
    /// <summary>
    /// Raw attribute text. If the attribute is missing from a DataSet, this stays null.
    /// </summary>
    private   System.String _PlayerLv ;
    /// <summary>
    /// The name must match the XML attribute exactly, including case. A mismatch leaves the value
    /// null and raises no error.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("PlayerLv")]
    public   System.String cPlayerLv
    {
        get
        {
            return _PlayerLv;
        }
        set
        {
            _PlayerLv = value;
        }
    }
    private   System.String _LevelupExp ;
    [System.Xml.Serialization.XmlAttribute("LevelupExp")]
    public   System.String cLevelupExp
    {
        get
        {
            return _LevelupExp;
        }
        set
        {
            _LevelupExp = value;
        }
    }
    private   System.String _LevelupReward ;
    [System.Xml.Serialization.XmlAttribute("LevelupReward")]
    public   System.String cLevelupReward
    {
        get
        {
            return _LevelupReward;
        }
        set
        {
            _LevelupReward = value;
        }
    }
    private   System.String _TrackNum ;
    [System.Xml.Serialization.XmlAttribute("TrackNum")]
    public   System.String cTrackNum
    {
        get
        {
            return _TrackNum;
        }
        set
        {
            _TrackNum = value;
        }
    }
    private   System.String _IncubatorNum ;
    [System.Xml.Serialization.XmlAttribute("IncubatorNum")]
    public   System.String cIncubatorNum
    {
        get
        {
            return _IncubatorNum;
        }
        set
        {
            _IncubatorNum = value;
        }
    }
    private   System.String _MaxOffReward ;
    [System.Xml.Serialization.XmlAttribute("MaxOffReward")]
    public   System.String cMaxOffReward
    {
        get
        {
            return _MaxOffReward;
        }
        set
        {
            _MaxOffReward = value;
        }
    }
}
public class PlayerAccountLevel_DataTable {
    /// <summary>
    /// Load fetches from Resources only when this is null, so an asset assigned beforehand is used
    /// instead.
    /// </summary>
    public TextAsset _XMLData;
    public PlayerAccountLevel_DataTableData _Data ;
public void Load()
{
if (null == _XMLData)
{
// The path is relative to a Resources folder and has no extension. The as-cast gives null if the
// asset is missing or is not a TextAsset.
_XMLData = Resources.Load("DataTable/PlayerAccountLevel_DataTable") as TextAsset;
}

if (null == _XMLData)
{
Debug.LogError("Resources.Load(DataTable/PlayerAccountLevel_DataTable) XML Load Failed!!");
// Returns without touching _Data, which stays null on a first load.
return;
}

string strData = _XMLData.text;
XmlSerializer xSer = new XmlSerializer(typeof(PlayerAccountLevel_DataTableData));
System.IO.StringReader xStrReader = new System.IO.StringReader(strData);
// Malformed XML makes Deserialize throw InvalidOperationException, and nothing here catches it.
_Data =  xSer.Deserialize(xStrReader) as PlayerAccountLevel_DataTableData;
}
    public int GetSize()
{
// Copies the whole row array just to count it.
return _Data.Data.Length;
}
    public PlayerAccountLevel_DataTableDataSetEntity[] GetArray()
{
return _Data.Data;
}
    public PlayerAccountLevel_DataTableDataSetEntity Get(int Idx)
{
// Idx is the row's position, not its PlayerLv value. For example, Get(0) is the first DataSet in
// the file whatever level it holds, and an Idx at or past GetSize() throws
// IndexOutOfRangeException.
return _Data.Data[Idx];
}
    /// <summary>
    /// May return null when the row lacks the attribute, so parse with that case in mind.
    /// </summary>
    public System.String GetPlayerLv(int Idx)
{
return _Data.Data[Idx].cPlayerLv;
}
    public System.String GetLevelupExp(int Idx)
{
return _Data.Data[Idx].cLevelupExp;
}
    public System.String GetLevelupReward(int Idx)
{
return _Data.Data[Idx].cLevelupReward;
}
    public System.String GetTrackNum(int Idx)
{
return _Data.Data[Idx].cTrackNum;
}
    public System.String GetIncubatorNum(int Idx)
{
return _Data.Data[Idx].cIncubatorNum;
}
    public System.String GetMaxOffReward(int Idx)
{
return _Data.Data[Idx].cMaxOffReward;
}
}
