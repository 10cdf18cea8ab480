using System;

/// <summary>
/// Turns objects into text and back.
/// </summary>
public interface IDataSerializer
{
    string Serialize(object data);

    /// <summary>
    /// Serializes the data as a value of the declared type, so a value of a derived type carries
    /// what it takes to read it back as that type.
    /// </summary>
    string Serialize(object data, Type declaredType);

    T Deserialize<T>(string serializedData);

    object Deserialize(string serializedData, Type type);
}
