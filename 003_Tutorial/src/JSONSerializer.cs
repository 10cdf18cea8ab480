/*
 * Turns objects into JSON text and back through Newtonsoft.Json's JsonConvert, passing the
 * settings kept since construction to every call, so all four methods share the same converters
 * and options.
 */
using System;
using Newtonsoft.Json;

/// <summary>
/// JSON serializer over Newtonsoft.Json with the settings it is made with.
/// </summary>
public class JSONSerializer : IDataSerializer
{
    private readonly JsonSerializerSettings settings;

    public JSONSerializer(JsonSerializerSettings settings)
    {
        AssertUtils.NotNull(settings, "settings");
        this.settings = settings;
    }

    public string Serialize(object data)
    {
        return JsonConvert.SerializeObject(data, settings);
    }

    /// <summary>
    /// The declared type, not the data's runtime type, is what the settings' type-name handling
    /// compares against, for example under TypeNameHandling.Auto.
    /// </summary>
    public string Serialize(object data, Type declaredType)
    {
        return JsonConvert.SerializeObject(data, declaredType, settings);
    }

    public T Deserialize<T>(string serializedData)
    {
        return JsonConvert.DeserializeObject<T>(serializedData, settings);
    }

    public object Deserialize(string serializedData, Type type)
    {
        return JsonConvert.DeserializeObject(serializedData, type, settings);
    }
}
