/*
 * Configures the JSON serializer used for Troopers data. A singleton contract resolver attaches
 * custom converters by type, and TroopersSerializer passes settings built around that resolver to
 * JSONSerializer. Dates use Constants.DateTimeFormat, Dictionary<string, object> goes through
 * SkillParametersConverter, and Dictionary<LogKey, object> goes through
 * ActionLogParametersConverter.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

internal sealed class TroopersContractResolver : CanWritePropertiesOnlyResolver
{
    private static TroopersContractResolver instance;

    /// <summary>
    /// The static constructor creates the single instance, and the private constructor keeps other
    /// code from creating more.
    /// </summary>
    static TroopersContractResolver()
    {
        instance = new TroopersContractResolver();
    }

    private TroopersContractResolver()
    {
    }

    public static IContractResolver Instance
    {
        get
        {
            return instance;
        }
    }

    protected override JsonContract CreateContract(Type objectType)
    {
        JsonContract result = base.CreateContract(objectType);

        // Only these exact types match; other dictionary types, such as Dictionary<string, int>,
        // keep the default contract.
        if (objectType == typeof(DateTime) || objectType == typeof(DateTime?) || 
            objectType == typeof(DateTimeOffset) || objectType == typeof(DateTimeOffset?))
        {
            result.Converter = new Newtonsoft.Json.Converters.IsoDateTimeConverter
                { DateTimeFormat = Constants.DateTimeFormat };
        }
        else if (objectType == typeof(Dictionary<string, object>))
        {
            result.Converter = new SkillParametersConverter();
        }
        else if (objectType == typeof(Dictionary<LogKey, object>))
        {
            result.Converter = new ActionLogParametersConverter();
        }
        
        return result;
    }
}

public sealed class TroopersSerializer : JSONSerializer
{
    public TroopersSerializer() : base(CreateSerializerSettings())
    {
    }

    private static JsonSerializerSettings CreateSerializerSettings()
    {
        return new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            NullValueHandling = NullValueHandling.Ignore,
            ContractResolver = TroopersContractResolver.Instance,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };
    }
}
