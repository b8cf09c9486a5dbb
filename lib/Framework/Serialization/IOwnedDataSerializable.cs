namespace Framework.Serialization
{
  /// <summary>
  /// An interface implemented by classes that serialize themselves
  /// </summary>
  public interface IOwnedDataSerializable
  {
    /// <summary>
    /// Serializes the object
    /// </summary>
    /// <param name="writer">The writer to use</param>
    /// <param name="context">An optional context</param>
    void SerializeOwnedData(SerializationWriter writer, object context);

    /// <summary>
    /// Deserialize the object
    /// </summary>
    /// <param name="reader">the reader to use</param>
    /// <param name="context">An optional context</param>
    void DeserializeOwnedData(SerializationReader reader, object context);
  }
}
