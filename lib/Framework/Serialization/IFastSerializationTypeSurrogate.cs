using System;

namespace Framework.Serialization
{
  /// <summary>
  /// An interface to implement for surrogates to the FastSerialization format
  /// </summary>
  public interface IFastSerializationTypeSurrogate
  {
    /// <summary>
    /// Checks if the surrogate supports the type provided
    /// </summary>
    /// <param name="type">The type to check</param>
    /// <returns>True if supported otherwise false</returns>
    bool SupportsType(Type type);

    /// <summary>
    /// Serializes the value
    /// </summary>
    /// <param name="writer">The writer to use</param>
    /// <param name="value">the value to write</param>
    void Serialize(SerializationWriter writer, object value);

    /// <summary>
    /// Deserializes the object
    /// </summary>
    /// <param name="reader">The reader to use</param>
    /// <param name="type">The type of the object to instantiate</param>
    /// <returns>The deserialized object</returns>
    object Deserialize(SerializationReader reader, Type type);
  }
}
