/*
 * Holds the CommonInfo descriptions of a variable set; the indexer returns the stored item,
 * and Clone makes a deep copy by binary serializing the list and reading it back.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SyvoLia.Core
{/// <summary>
 /// Define a list of CommonInfo items
 /// </summary>
  [Serializable()]
  public class CommonInfoList : List<CommonInfo>
  {
    /// <summary>
    /// Add methods for working with the list
    /// </summary>
    /// <param name="index">The index you request</param>
    /// <returns>The CommonInfo at the index</returns>
    public new CommonInfo this[int index] { get { return base[index]; } }
    /// <summary>
    /// Create a complete deep copy of the objects
    /// </summary>
    /// <returns></returns>
    public CommonInfoList Clone()
    {
      // Stays null and is returned as null when serialization fails, for example when an
      // ExtraValue, MinLimit or MaxLimit object is not serializable; the error is only written to
      // the console.
      CommonInfoList clonedList = null;
      MemoryStream MemStream = new MemoryStream();
      System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
      try
      {
        f.Serialize(MemStream, this); // serialize the object
        MemStream.Position = 0;

        clonedList = (CommonInfoList)f.Deserialize(MemStream);
      }
      catch (Exception ex)
      {
        System.Console.WriteLine(ex.Message);
      }
      return clonedList;
    }
  }
}
