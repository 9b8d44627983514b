/*
 * Loads the zombie level table from an XML text asset and exposes its rows by position. Load takes
 * a preassigned asset or falls back to Resources, deserializes the text into
 * ZombieLevel_DataTableData, and stores it in _Data. Every getter then reads through _Data.Data,
 * so none of them works until Load has succeeded. Each row is a ZombieLevel_DataTableDataSetEntity
 * holding sixteen attribute values, all strings, and the caller parses them.
 */
using System;using System.Collections;using System.Xml;using System.Xml.Serialization;using System.IO;using System.Text;using System.Collections.Generic;using UnityEngine;
/// <summary>
/// The root element must be named Data or Deserialize throws InvalidOperationException. Rows are
/// the DataSet elements inside Fields.
/// </summary>
[XmlRootAttribute("Data")]
public class ZombieLevel_DataTableData
{
    /// <summary>
    /// Initialised to an empty list so Data never returns null before rows arrive.
    /// </summary>
    private List<ZombieLevel_DataTableDataSetEntity> _Row = new List<ZombieLevel_DataTableDataSetEntity>();

    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public ZombieLevel_DataTableDataSetEntity[] Data
    {
        get
        {
            // ToArray makes a new array on each access, so each getter below copies the full row
            // list before picking one row. The rows themselves are not copied, so changing an
            // entity's property changes the table.
            return _Row.ToArray();
        }
        set
        {
            // The incoming array is copied into a new list, and a null value throws
            // ArgumentNullException.
            _Row = new List<ZombieLevel_DataTableDataSetEntity>(value);
        }
    }
}
[System.Xml.Serialization.XmlRootAttribute("DataSet")]
public class ZombieLevel_DataTableDataSetEntity
{
    private   System.String _ZombieLv ;
    /// <summary>
    /// Each property maps to one XML attribute of the same name on a DataSet element. A row that
    /// omits the attribute leaves the property null.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("ZombieLv")]
    public   System.String cZombieLv
    {
        get
        {
            return _ZombieLv;
        }
        set
        {
            _ZombieLv = value;
        }
    }
    private   System.String _SpriteName ;
    /// <summary>
    /// Stored as the literal attribute text. Nothing here checks that a sprite of that name exists.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("SpriteName")]
    public   System.String cSpriteName
    {
        get
        {
            return _SpriteName;
        }
        set
        {
            _SpriteName = value;
        }
    }
    private   System.String _ZombieName ;
    [System.Xml.Serialization.XmlAttribute("ZombieName")]
    public   System.String cZombieName
    {
        get
        {
            return _ZombieName;
        }
        set
        {
            _ZombieName = value;
        }
    }
    private   System.String _Earning_Sec ;
    [System.Xml.Serialization.XmlAttribute("Earning_Sec")]
    public   System.String cEarning_Sec
    {
        get
        {
            return _Earning_Sec;
        }
        set
        {
            _Earning_Sec = value;
        }
    }
    private   System.String _Finish_Time ;
    [System.Xml.Serialization.XmlAttribute("Finish_Time")]
    public   System.String cFinish_Time
    {
        get
        {
            return _Finish_Time;
        }
        set
        {
            _Finish_Time = value;
        }
    }
    private   System.String _MergeExp ;
    [System.Xml.Serialization.XmlAttribute("MergeExp")]
    public   System.String cMergeExp
    {
        get
        {
            return _MergeExp;
        }
        set
        {
            _MergeExp = value;
        }
    }
    private   System.String _FirstPrice ;
    [System.Xml.Serialization.XmlAttribute("FirstPrice")]
    public   System.String cFirstPrice
    {
        get
        {
            return _FirstPrice;
        }
        set
        {
            _FirstPrice = value;
        }
    }
    private   System.String _PriceValue ;
    [System.Xml.Serialization.XmlAttribute("PriceValue")]
    public   System.String cPriceValue
    {
        get
        {
            return _PriceValue;
        }
        set
        {
            _PriceValue = value;
        }
    }
    private   System.String _UnlockedRewards ;
    [System.Xml.Serialization.XmlAttribute("UnlockedRewards")]
    public   System.String cUnlockedRewards
    {
        get
        {
            return _UnlockedRewards;
        }
        set
        {
            _UnlockedRewards = value;
        }
    }
    private   System.String _QuickBuy ;
    [System.Xml.Serialization.XmlAttribute("QuickBuy")]
    public   System.String cQuickBuy
    {
        get
        {
            return _QuickBuy;
        }
        set
        {
            _QuickBuy = value;
        }
    }
    private   System.String _FreeTube ;
    [System.Xml.Serialization.XmlAttribute("FreeTube")]
    public   System.String cFreeTube
    {
        get
        {
            return _FreeTube;
        }
        set
        {
            _FreeTube = value;
        }
    }
    private   System.String _AdsBuyLv ;
    [System.Xml.Serialization.XmlAttribute("AdsBuyLv")]
    public   System.String cAdsBuyLv
    {
        get
        {
            return _AdsBuyLv;
        }
        set
        {
            _AdsBuyLv = value;
        }
    }
    private   System.String _DiamondPrice ;
    [System.Xml.Serialization.XmlAttribute("DiamondPrice")]
    public   System.String cDiamondPrice
    {
        get
        {
            return _DiamondPrice;
        }
        set
        {
            _DiamondPrice = value;
        }
    }
    private   System.String _ZomColor_R ;
    /// <summary>
    /// The colour is split across three separate attributes, R, G and B. A caller building a colour
    /// must parse all three and handle any that are null.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("ZomColor_R")]
    public   System.String cZomColor_R
    {
        get
        {
            return _ZomColor_R;
        }
        set
        {
            _ZomColor_R = value;
        }
    }
    private   System.String _ZomColor_G ;
    [System.Xml.Serialization.XmlAttribute("ZomColor_G")]
    public   System.String cZomColor_G
    {
        get
        {
            return _ZomColor_G;
        }
        set
        {
            _ZomColor_G = value;
        }
    }
    private   System.String _ZomColor_B ;
    [System.Xml.Serialization.XmlAttribute("ZomColor_B")]
    public   System.String cZomColor_B
    {
        get
        {
            return _ZomColor_B;
        }
        set
        {
            _ZomColor_B = value;
        }
    }
}
public class ZombieLevel_DataTable {
    /// <summary>
    /// Taken as is when set before Load, and Resources.Load is only tried when it is null.
    /// </summary>
    public TextAsset _XMLData;
    /// <summary>
    /// Null until a successful Load, then replaced on each later successful call.
    /// </summary>
    public ZombieLevel_DataTableData _Data ;
public void Load()
{
if (null == _XMLData)
{
// Resources.Load with as yields null both for a missing asset and for one of another type, and the
// check below handles both.
_XMLData = Resources.Load("DataTable/ZombieLevel_DataTable") as TextAsset;
}

if (null == _XMLData)
{
// Logging and returning leaves _Data as it was, so after a first failure every getter throws
// NullReferenceException.
Debug.LogError("Resources.Load(DataTable/ZombieLevel_DataTable) XML Load Failed!!");
return;
}

string strData = _XMLData.text;
XmlSerializer xSer = new XmlSerializer(typeof(ZombieLevel_DataTableData));
System.IO.StringReader xStrReader = new System.IO.StringReader(strData);
// Malformed XML makes Deserialize throw and leaves _Data untouched. The as cast yields the
// deserialized table or null.
_Data =  xSer.Deserialize(xStrReader) as ZombieLevel_DataTableData;
}
    public int GetSize()
{
// Equals the number of DataSet elements, so with 30 rows the valid indices are 0 to 29.
return _Data.Data.Length;
}
    public ZombieLevel_DataTableDataSetEntity[] GetArray()
{
// Returns a copy of the row array, so sorting or resizing the result does not change the table.
return _Data.Data;
}
    public ZombieLevel_DataTableDataSetEntity Get(int Idx)
{
// Idx is a row position, not a ZombieLv value. A level is reached by index only if rows appear in
// the XML in the order the caller assumes. Otherwise the caller has to scan GetArray for a
// matching ZombieLv.
return _Data.Data[Idx];
}
    public System.String GetZombieLv(int Idx)
{
return _Data.Data[Idx].cZombieLv;
}
    public System.String GetSpriteName(int Idx)
{
return _Data.Data[Idx].cSpriteName;
}
    public System.String GetZombieName(int Idx)
{
return _Data.Data[Idx].cZombieName;
}
    public System.String GetEarning_Sec(int Idx)
{
return _Data.Data[Idx].cEarning_Sec;
}
    public System.String GetFinish_Time(int Idx)
{
return _Data.Data[Idx].cFinish_Time;
}
    public System.String GetMergeExp(int Idx)
{
return _Data.Data[Idx].cMergeExp;
}
    public System.String GetFirstPrice(int Idx)
{
return _Data.Data[Idx].cFirstPrice;
}
    public System.String GetPriceValue(int Idx)
{
return _Data.Data[Idx].cPriceValue;
}
    public System.String GetUnlockedRewards(int Idx)
{
return _Data.Data[Idx].cUnlockedRewards;
}
    public System.String GetQuickBuy(int Idx)
{
return _Data.Data[Idx].cQuickBuy;
}
    public System.String GetFreeTube(int Idx)
{
return _Data.Data[Idx].cFreeTube;
}
    public System.String GetAdsBuyLv(int Idx)
{
return _Data.Data[Idx].cAdsBuyLv;
}
    public System.String GetDiamondPrice(int Idx)
{
// Gives the raw price string, or null if absent, and numeric use needs a parse with a check for
// failure.
return _Data.Data[Idx].cDiamondPrice;
}
    public System.String GetZomColor_R(int Idx)
{
return _Data.Data[Idx].cZomColor_R;
}
    public System.String GetZomColor_G(int Idx)
{
return _Data.Data[Idx].cZomColor_G;
}
    public System.String GetZomColor_B(int Idx)
{
return _Data.Data[Idx].cZomColor_B;
}
}
