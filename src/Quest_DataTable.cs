/*
 * Loads the quest table from an XML text asset and serves its rows by position. Load gets the
 * asset, passes its text to XmlSerializer, and stores the resulting Quest_DataTableData in _Data.
 * Every getter afterwards reads through _Data.Data, so Load has to succeed before any getter is
 * called. Each row is a Quest_DataTableDataSetEntity whose values arrive as raw attribute strings,
 * and callers parse them.
 */
using System;using System.Collections;using System.Xml;using System.Xml.Serialization;using System.IO;using System.Text;using System.Collections.Generic;using UnityEngine;
/// <summary>
/// The XML root element must be named Data or Deserialize throws. Rows come from the DataSet
/// children of its Fields element.
/// </summary>
[XmlRootAttribute("Data")]
public class Quest_DataTableData
{
    /// <summary>
    /// Starts as an empty list, so Data yields an empty array until rows are assigned.
    /// </summary>
    private List<Quest_DataTableDataSetEntity> _Row = new List<Quest_DataTableDataSetEntity>();

    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public Quest_DataTableDataSetEntity[] Data
    {
        // ToArray builds a new array on each read, so reordering or replacing entries in the
        // result leaves the stored rows alone. The row objects are shared, though, so setting
        // their properties does change the table.
        get
        {
            return _Row.ToArray();
        }
        // Copies the incoming array into a fresh list, so later edits to that array do not reach
        // the table. A null value makes the List constructor throw ArgumentNullException.
        set
        {
            _Row = new List<Quest_DataTableDataSetEntity>(value);
        }
    }
}
[System.Xml.Serialization.XmlRootAttribute("DataSet")]
public class Quest_DataTableDataSetEntity
{
    private   System.String _QuestNum ;
    /// <summary>
    /// Each column is an attribute on its DataSet element, and a row without that attribute leaves
    /// the property null.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("QuestNum")]
    public   System.String cQuestNum
    {
        get
        {
            return _QuestNum;
        }
        set
        {
            _QuestNum = value;
        }
    }
    private   System.String _QuestType ;
    [System.Xml.Serialization.XmlAttribute("QuestType")]
    public   System.String cQuestType
    {
        get
        {
            return _QuestType;
        }
        set
        {
            _QuestType = value;
        }
    }
    private   System.String _QuestGroup ;
    [System.Xml.Serialization.XmlAttribute("QuestGroup")]
    public   System.String cQuestGroup
    {
        get
        {
            return _QuestGroup;
        }
        set
        {
            _QuestGroup = value;
        }
    }
    private   System.String _QuestDescription ;
    [System.Xml.Serialization.XmlAttribute("QuestDescription")]
    public   System.String cQuestDescription
    {
        get
        {
            return _QuestDescription;
        }
        set
        {
            _QuestDescription = value;
        }
    }
    private   System.String _QuestDescription_Kor ;
    [System.Xml.Serialization.XmlAttribute("QuestDescription_Kor")]
    public   System.String cQuestDescription_Kor
    {
        get
        {
            return _QuestDescription_Kor;
        }
        set
        {
            _QuestDescription_Kor = value;
        }
    }
    private   System.String _QuestRewardType ;
    [System.Xml.Serialization.XmlAttribute("QuestRewardType")]
    public   System.String cQuestRewardType
    {
        get
        {
            return _QuestRewardType;
        }
        set
        {
            _QuestRewardType = value;
        }
    }
    private   System.String _QuestRewardCount ;
    [System.Xml.Serialization.XmlAttribute("QuestRewardCount")]
    public   System.String cQuestRewardCount
    {
        get
        {
            return _QuestRewardCount;
        }
        set
        {
            _QuestRewardCount = value;
        }
    }
    private   System.String _GoalCount ;
    [System.Xml.Serialization.XmlAttribute("GoalCount")]
    public   System.String cGoalCount
    {
        get
        {
            return _GoalCount;
        }
        set
        {
            _GoalCount = value;
        }
    }
}
public class Quest_DataTable {
    /// <summary>
    /// If this is already set when Load runs, it is parsed as is and Resources is not consulted.
    /// </summary>
    public TextAsset _XMLData;
    /// <summary>
    /// Stays null until a Load call parses successfully.
    /// </summary>
    public Quest_DataTableData _Data ;
public void Load()
{
// The path is relative to a Resources folder and has no file extension, as Resources.Load expects.
if (null == _XMLData)
{
_XMLData = Resources.Load("DataTable/Quest_DataTable") as TextAsset;
}

// A missing asset is logged and the method returns without touching _Data. After a first failed
// Load, _Data is still null and every getter below throws NullReferenceException.
if (null == _XMLData)
{
Debug.LogError("Resources.Load(DataTable/Quest_DataTable) XML Load Failed!!");
return;
}

string strData = _XMLData.text;
XmlSerializer xSer = new XmlSerializer(typeof(Quest_DataTableData));
System.IO.StringReader xStrReader = new System.IO.StringReader(strData);
// Malformed XML makes Deserialize throw InvalidOperationException. A second Load reparses the same
// _XMLData and replaces _Data.
_Data =  xSer.Deserialize(xStrReader) as Quest_DataTableData;
}
    public int GetSize()
{
// With three DataSet elements this returns 3, and the valid Idx values for the getters are 0 to 2.
return _Data.Data.Length;
}
    public Quest_DataTableDataSetEntity[] GetArray()
{
return _Data.Data;
}
    public Quest_DataTableDataSetEntity Get(int Idx)
{
// Idx is a row position, not a QuestNum, and an out-of-range value throws
// IndexOutOfRangeException. Each call goes through the Data getter, which copies the whole row
// list first.
return _Data.Data[Idx];
}
    public System.String GetQuestNum(int Idx)
{
return _Data.Data[Idx].cQuestNum;
}
    public System.String GetQuestType(int Idx)
{
return _Data.Data[Idx].cQuestType;
}
    public System.String GetQuestGroup(int Idx)
{
return _Data.Data[Idx].cQuestGroup;
}
    public System.String GetQuestDescription(int Idx)
{
return _Data.Data[Idx].cQuestDescription;
}
    public System.String GetQuestDescription_Kor(int Idx)
{
return _Data.Data[Idx].cQuestDescription_Kor;
}
    public System.String GetQuestRewardType(int Idx)
{
return _Data.Data[Idx].cQuestRewardType;
}
    public System.String GetQuestRewardCount(int Idx)
{
return _Data.Data[Idx].cQuestRewardCount;
}
    public System.String GetGoalCount(int Idx)
{
return _Data.Data[Idx].cGoalCount;
}
}
