/*
 * Holds the metadata of one saved simulation run: its save ID from the model repository, its name,
 * mine, user, creation time and model type. Savename and Mine are checked through CheckString and
 * throw on null or empty text, while UserName, Info and Comments accept anything. A saveID that is
 * not positive marks the record as new, which IsThisNew reports; it starts at -1 until a
 * repository assigns a real ID through SaveID.
 */
using System;

namespace SyvoLia.Core
{
  /// <summary>
  /// Name: SimulationHistory
  /// Description:
  /// A simple class that is used to describe the history in a simulation run
  /// The most important parts is is the ID of the history, and the name
  /// The ID is used for linking up to the higher level
  /// The name is just a simple name that should be assigned to every new run automatically
  /// After the start of the run you may assign your own naming convention
  /// </summary>

  [Serializable]
  public class History
  {
    #region "Enums"
    /// <summary>
    /// Kind of saved model; new records start as Standard.
    /// </summary>
    public enum ModelTypeEnum
    {
      Standard,
      GlobalData,
			   BackupSet,
			   Result
    }
    #endregion "Enums"

    #region  "Class variables"
    /// <summary>
    /// Name and mine start empty, and only assignments through the properties are checked, so the
    /// parameterless constructor leaves both empty.
    /// </summary>
    private string m_Savename = "";
    private DateTime m_DateCreated = DateTime.MinValue;
    public string Info = "";
    private string m_Mine = "";
    private string userName = "";
    #endregion "Class variables"

    #region "Serializable members"
    /// <summary>
    /// Set to the time the instance is created; nothing in this class updates it later.
    /// </summary>
    public DateTime LastModified = DateTime.Now;
    public int LinkedTo = 0;
    public ModelTypeEnum ModelType = ModelTypeEnum.Standard;
    /// <summary> Saved output identifier
    /// Is set if a simulation output was explicitly saved, and should not be removed from the database
    /// </summary>    
    public bool SavedOutput = false;
    public string Comments;    
    public int SavedInDBVersion = 0;
    /// <summary> The saveset ID, handled by the model repository
    /// You should start all new simulations with a negative numnber
    /// </summary>    
    internal int saveID = -1;  
    #endregion "Serializable members"

    /// <summary>
    /// Default early history
    /// </summary>
    public History() { }
    /// <summary>
    /// Constructor for the history
    /// </summary>
    public History(string name)
    {
      // Goes through the Savename setter, so a null or empty name throws here.
      Savename = name;
    }
    /// <summary>
    /// A Constructor for known parameters (mostly used by the ModelRepository)
    /// for simulations loaded from a DB or an XML file
    /// </summary>
    public History(int saveid, string name, string mine, string user, DateTime createdDate)
    {
      // Name and mine pass through their checking setters, so a null or empty value for either
      // throws before the user and creation date are set; the user is stored unchecked.
      saveID = saveid;
      Savename = name;
      Mine = mine;
      UserName = user;
      m_DateCreated = createdDate;      
    }

    /// <summary>
    /// Only a positive saveID counts as saved: the default -1, any other negative value and 0 all
    /// return true.
    /// </summary>
    public bool IsThisNew()
    {
      if (this.saveID > 0)
        return false;
      else
        return true;
    }

    /// <summary>
    /// Basic function for checking a string for null and empty
    /// </summary>
    /// <param name="Text">string to check</param>
    /// <returns>false if the string is null or empty</returns>
    private bool CheckString(string Text)
    {
      if (Text == null || Text.Length == 0)
        return false;
      else
        return true;
    }

		#region "Getters and setters for the class variables"
		/// <summary>
		/// ID is a separate auto property and is not linked to SaveID or saveID.
		/// </summary>
		public int ID { get; set; }
    /// <summary>
    /// Getter and setter for the history ID
    /// For now this is a regular integer, and is passed to the database
    /// that assigns a specific value, and returns the value to the instance
    /// The ID is the ID of the saveset
    /// </summary>
    public int SaveID
    {
      get
      {
        return saveID;
      }
      set
      {
        saveID = value;
      }
    } 
    public string Savename
    {
      get
      {
        return m_Savename;
      }
      set
      {
        if (!CheckString(value))
          throw new Exception("The simulation name must contain a valid name!");
        m_Savename = value;
      }
    }
    public DateTime DateCreated
    {
      get
      {
        return m_DateCreated;
      }
      set
      {
        m_DateCreated = value;
      }
    }
    public string Mine
    {
      get
      {
        return m_Mine;
      }
      set
      {
        if (!CheckString(value))
          throw new Exception("The mine in the save information must contain a valid string!");
        m_Mine = value;
      }
    }
    public string UserName
    {
      get
      {
        return userName;
      }
      set
      {
        userName = value;
      }
    }

    #endregion "Getters and setters for the class variables"

  }
}
