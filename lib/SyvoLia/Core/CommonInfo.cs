/*
 * Describes one simulation variable: its kind, name, GUID, direction, an optional extra value, an
 * optional numeric value range and chart axis captions. Both constructors switch both limits off
 * with a default range of 0 to 1. An ArrayClass item gets an empty SubItems list to hold the
 * fields of a collection item. It is a class, so a variable may hold null until an item is made.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Core
{
  [Serializable()]
  public class CommonInfo
  {
    public InfoEnum InfoType;
    public string Name;
    public Guid GUID;
    public DirectionEnum InData;
    public object ExtraValue;
    /// <summary> 
    /// Limitations to the input data for the simulation variables
    /// definition of a value range
    /// </summary>    
    public object MinLimit;
    public object MaxLimit;
    public bool IncludeMin;
    public bool IncludeMax;
    public bool UseMin;
    public bool UseMax;

    public string DefaultXCaption;
    public string DefaultYCaption;
    /// <summary> If the info type is a collection, this is set
    /// to hold the information within a collection item
    /// </summary>    
    public CommonInfoList SubItems;

    /// <summary>
    /// Category of the input CommonInfo
    /// </summary>
    public CategoryEnum Category;

    public CommonInfo(InfoEnum t, string s, Guid guid, DirectionEnum inData, object extraValue)
    {
      InfoType = t;
      Name = s;
      InData = inData;
      GUID = guid;
      ExtraValue = extraValue;

      UseMin = false;
      UseMax = false;
      IncludeMin = true;
      IncludeMax = true;
      // These defaults are boxed ints while SetMinLimit and SetMaxLimit store boxed doubles, so
      // code reading MinLimit or MaxLimit must allow for either type.
      MinLimit = 0;
      MaxLimit = 1;

      if (t == InfoEnum.ArrayClass)
      {
        SubItems = new CommonInfoList();
      }
      else
        SubItems = null;

      Category = CategoryEnum.None;
      DefaultXCaption = null;
      DefaultYCaption = null;
    }

    /// <summary>
    /// Same defaults as the constructor above, with the category and axis captions taken from the
    /// arguments.
    /// </summary>
    public CommonInfo(CategoryEnum category, InfoEnum t, string s, Guid guid, DirectionEnum inData, object extraValue, string xCaption, string yCaption)
    {
      InfoType = t;
      Name = s;
      InData = inData;
      GUID = guid;
      ExtraValue = extraValue;

      UseMin = false;
      UseMax = false;
      IncludeMin = true;
      IncludeMax = true;
      MinLimit = 0;
      MaxLimit = 1;

      if (t == InfoEnum.ArrayClass)
      {
        SubItems = new CommonInfoList();
      }
      else
        SubItems = null;

      Category = category;
      DefaultXCaption = xCaption;
      DefaultYCaption = yCaption;
    }
    /// <summary>
    /// Set the limit values in a compact form.
    /// </summary>
    /// <param name="minValue">New minimum value</param>
    /// <param name="include">If the value should be included in the value span, this value should be true</param>
    public void SetMinLimit(double minValue, bool include)
    {
      // Sets UseMin, so only limits set through these methods are flagged as in use; include false
      // marks the bound as excluded from the range, e.g. SetMinLimit(0, false) admits only values
      // above 0.
      UseMin = true;
      MinLimit = (double)minValue;
      IncludeMin = include;
    }
    /// <summary>
    /// Set the limit values in a compact form.
    /// </summary>
    /// <param name="maxValue">New maximum value</param>
    /// <param name="include">If the value should be included in the value span, this value should be true</param>
    public void SetMaxLimit(double maxValue, bool include)
    {
      UseMax = true;
      MaxLimit = (double)maxValue;
      IncludeMax = include;
    }
  }
}
