/*
 * Reads a JSON object into a string-keyed dictionary, storing integer values as Int32 and letting
 * the serializer read every other value. Writing is not supported, so it converts only on read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class SkillParametersConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Dictionary<string, object>);
    }

    public override bool CanWrite
    {
        get { return false; }
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var result = new Dictionary<string, object>();
        reader.Read();
        while (reader.TokenType == JsonToken.PropertyName)
        {
            string key = reader.Value as string;
            reader.Read();
            object value;
            if (reader.TokenType == JsonToken.Integer)
            {
                // Json.NET gives integers as Int64; narrowing makes 5 an int, and a value past the
                // Int32 range throws OverflowException.
                value = Convert.ToInt32(reader.Value);
            }
            else
            {
                value = serializer.Deserialize(reader);
            }

            // A repeated property name makes Add throw ArgumentException.
            result.Add(key, value);
            // Moves past the value's last token to the next property name, or to the closing
            // EndObject, which ends the loop.
            reader.Read();
        }

        return result;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }
}
