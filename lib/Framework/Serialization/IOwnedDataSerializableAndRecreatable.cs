namespace Framework.Serialization
{
    /// <summary>
    /// An interface implemented by classes that serialize themselves and that the reader can recreate.
    /// SerializationWriter.WriteObject stores the type of such an object together with its owned data, and
    /// SerializationReader.ReadObject creates a new instance through the parameterless constructor
    /// (which may be non-public) and then calls DeserializeOwnedData on it.
    /// </summary>
    public interface IOwnedDataSerializableAndRecreatable : IOwnedDataSerializable
    {
    }
}
