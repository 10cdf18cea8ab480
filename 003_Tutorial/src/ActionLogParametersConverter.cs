/*
 * Reads a JSON object into a dictionary keyed by LogKey. It keeps only properties whose names
 * match a LogKey member and turns integer values into Int32. It is read-only, since CanWrite is
 * false and WriteJson throws.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;
using Newtonsoft.Json;

internal class ActionLogParametersConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Dictionary<LogKey, object>);
    }

    public override bool CanWrite
    {
        get { return false; }
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var result = new Dictionary<LogKey, object>();
        // Steps from the object's StartObject token to its first property name; for an empty
        // object it lands on EndObject, so the loop never runs.
        reader.Read();
        while (reader.TokenType == JsonToken.PropertyName)
        {
            // An unknown key is skipped: Skip moves to the end of its value and the Read at the end of
            // the loop moves past it.
            if (System.Enum.IsDefined(typeof(LogKey), reader.Value))
            {
                // Names must match a LogKey member exactly, including case, and a repeated key
                // makes Add below throw ArgumentException.
                var key = (LogKey)System.Enum.Parse(typeof(LogKey), (string)reader.Value);
                reader.Read();
                object value;
                if (reader.TokenType == JsonToken.Integer)
                {
                    // Json.NET reads integers as Int64; narrowing stores 7 as int 7, and a value
                    // beyond the Int32 range throws OverflowException.
                    value = Convert.ToInt32(reader.Value);
                }
                else
                {
                    value = serializer.Deserialize(reader);
                }

                result.Add(key, value);
            }
            else
            {
                reader.Skip();
            }

            reader.Read();
        }

        return result;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }
}
