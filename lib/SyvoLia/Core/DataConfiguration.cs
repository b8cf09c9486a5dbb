/*
 * Bundles the settings for loading one data set: database location, save ID, order ID and a
 * display name, all set once by the constructor and held in public fields.
 */
namespace SyvoLia.Core
{
  /// <summary>
  /// Class that holds the information for the storage of data, either locally or
  /// in a database.
  /// </summary>
  public class DataConfiguration
  {
    public string DataBaseLocation;
    public int SaveID;
    public int DatabaseOrderID;
    public string Name;
    
    /// <summary>
    /// Simpel constructor for the data configuration
    /// </summary>
    /// <param name="name">An optional name for the user...</param>
    /// <param name="dataBaseLocation">Complete path to the database</param>
    /// <param name="saveID">The ID to load from (starting with unique ID 1 for real values (will have 0 for the global dataset))</param>
    /// <param name="orderID">Distribution Plan ID - which instance shall we load. Use 0 for global plan</param>
    public DataConfiguration(string name, string dataBaseLocation, int saveID, int orderID)
    {
      // Values are stored as given, with no check on the path or the IDs.
      DataBaseLocation = dataBaseLocation;
      SaveID = saveID;
      DatabaseOrderID = orderID;
      Name = name;
    }
  }
}
