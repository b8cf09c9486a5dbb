namespace Framework.Serialization
{
  /// <summary>
  /// This is the delegate to use when checking if we should skip a certain type
  /// </summary>
  public delegate bool CheckToSkipTypeDelegate(string assemblyName, string typeName);
}
