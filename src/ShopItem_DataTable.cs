/*
 * Loads the shop item table from an XML text asset and offers index-based access to its rows. Load
 * resolves the asset, deserializes it into ShopItem_DataTableData, and keeps the result in _Data.
 * The getters then index into that result. Nothing is cached per field, so every getter call reads
 * _Data.Data afresh, and each getter depends on an earlier successful Load. All columns, prices
 * and counts included, are kept as strings.
 */
using System;using System.Collections;using System.Xml;using System.Xml.Serialization;using System.IO;using System.Text;using System.Collections.Generic;using UnityEngine;
/// <summary>
/// Deserialize accepts only a root element named Data and reads rows from DataSet elements under
/// Fields.
/// </summary>
[XmlRootAttribute("Data")]
public class ShopItem_DataTableData
{
    /// <summary>
    /// Holds the rows between reads and writes of Data. Its initial empty list makes Data return a
    /// zero-length array rather than null.
    /// </summary>
    private List<ShopItem_DataTableDataSetEntity> _Row = new List<ShopItem_DataTableDataSetEntity>();

    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public ShopItem_DataTableDataSetEntity[] Data
    {
        // A new array is produced each time, so GetSize, Get and every field getter pay for a full
        // copy per call. The entity references inside it are the same objects the table keeps.
        get
        {
            return _Row.ToArray();
        }
        // The list is rebuilt from the given array rather than wrapping it. Passing null throws
        // ArgumentNullException.
        set
        {
            _Row = new List<ShopItem_DataTableDataSetEntity>(value);
        }
    }
}
[System.Xml.Serialization.XmlRootAttribute("DataSet")]
public class ShopItem_DataTableDataSetEntity
{
    private   System.String _ShopNumber ;
    /// <summary>
    /// Attribute names here must match the XML exactly, including case. An unmatched attribute
    /// leaves the property null.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("ShopNumber")]
    public   System.String cShopNumber
    {
        get
        {
            return _ShopNumber;
        }
        set
        {
            _ShopNumber = value;
        }
    }
    private   System.String _TabNumber ;
    [System.Xml.Serialization.XmlAttribute("TabNumber")]
    public   System.String cTabNumber
    {
        get
        {
            return _TabNumber;
        }
        set
        {
            _TabNumber = value;
        }
    }
    private   System.String _ProductGroup ;
    [System.Xml.Serialization.XmlAttribute("ProductGroup")]
    public   System.String cProductGroup
    {
        get
        {
            return _ProductGroup;
        }
        set
        {
            _ProductGroup = value;
        }
    }
    private   System.String _ProductName ;
    [System.Xml.Serialization.XmlAttribute("ProductName")]
    public   System.String cProductName
    {
        get
        {
            return _ProductName;
        }
        set
        {
            _ProductName = value;
        }
    }
    private   System.String _ProductDescription_Kor ;
    [System.Xml.Serialization.XmlAttribute("ProductDescription_Kor")]
    public   System.String cProductDescription_Kor
    {
        get
        {
            return _ProductDescription_Kor;
        }
        set
        {
            _ProductDescription_Kor = value;
        }
    }
    private   System.String _ProductType ;
    [System.Xml.Serialization.XmlAttribute("ProductType")]
    public   System.String cProductType
    {
        get
        {
            return _ProductType;
        }
        set
        {
            _ProductType = value;
        }
    }
    private   System.String _ProductCount ;
    [System.Xml.Serialization.XmlAttribute("ProductCount")]
    public   System.String cProductCount
    {
        get
        {
            return _ProductCount;
        }
        set
        {
            _ProductCount = value;
        }
    }
    private   System.String _BuyType ;
    [System.Xml.Serialization.XmlAttribute("BuyType")]
    public   System.String cBuyType
    {
        get
        {
            return _BuyType;
        }
        set
        {
            _BuyType = value;
        }
    }
    private   System.String _BuyPrice ;
    [System.Xml.Serialization.XmlAttribute("BuyPrice")]
    public   System.String cBuyPrice
    {
        get
        {
            return _BuyPrice;
        }
        set
        {
            _BuyPrice = value;
        }
    }
}
public class ShopItem_DataTable {
    /// <summary>
    /// A preassigned asset takes priority, and Load only falls back to Resources when this is null.
    /// </summary>
    public TextAsset _XMLData;
    /// <summary>
    /// Null until Load succeeds. Load replaces it on every successful call.
    /// </summary>
    public ShopItem_DataTableData _Data ;
public void Load()
{
if (null == _XMLData)
{
// Resources.Load returns an object, and the as cast yields null when the asset is missing or is
// not a TextAsset. The following check catches both cases.
_XMLData = Resources.Load("DataTable/ShopItem_DataTable") as TextAsset;
}

if (null == _XMLData)
{
// Returning here keeps whatever _Data held before, which is null if nothing has loaded yet.
Debug.LogError("Resources.Load(DataTable/ShopItem_DataTable) XML Load Failed!!");
return;
}

string strData = _XMLData.text;
XmlSerializer xSer = new XmlSerializer(typeof(ShopItem_DataTableData));
System.IO.StringReader xStrReader = new System.IO.StringReader(strData);
// Bad XML throws InvalidOperationException out of Deserialize, and _Data keeps its previous value.
_Data =  xSer.Deserialize(xStrReader) as ShopItem_DataTableData;
}
    public int GetSize()
{
// Equals the number of DataSet elements read, for example 5, which makes 0 to 4 the valid indices.
return _Data.Data.Length;
}
    public ShopItem_DataTableDataSetEntity[] GetArray()
{
return _Data.Data;
}
    public ShopItem_DataTableDataSetEntity Get(int Idx)
{
// Indexing is by row order in the XML, not by ShopNumber or TabNumber. Finding a row by one of
// those values means scanning GetArray.
return _Data.Data[Idx];
}
    public System.String GetShopNumber(int Idx)
{
return _Data.Data[Idx].cShopNumber;
}
    public System.String GetTabNumber(int Idx)
{
return _Data.Data[Idx].cTabNumber;
}
    public System.String GetProductGroup(int Idx)
{
return _Data.Data[Idx].cProductGroup;
}
    public System.String GetProductName(int Idx)
{
return _Data.Data[Idx].cProductName;
}
    public System.String GetProductDescription_Kor(int Idx)
{
return _Data.Data[Idx].cProductDescription_Kor;
}
    public System.String GetProductType(int Idx)
{
return _Data.Data[Idx].cProductType;
}
    public System.String GetProductCount(int Idx)
{
return _Data.Data[Idx].cProductCount;
}
    public System.String GetBuyType(int Idx)
{
return _Data.Data[Idx].cBuyType;
}
    public System.String GetBuyPrice(int Idx)
{
// Returned exactly as written in the XML. Arithmetic needs a parse first, and a missing attribute
// gives null.
return _Data.Data[Idx].cBuyPrice;
}
}
