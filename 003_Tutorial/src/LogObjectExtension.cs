/*
 * Extension methods that store diagnostic fields in a log object's Data map under fixed string
 * keys. This way every caller uses the same names for device, player, build, scene and battle
 * details. Each Add helper makes one Data.Add call with its key, and GetClientVersion is the only
 * reader.
 */
using Dranera.Unity.Logging;

public static class LogObjectExtension
{
    /// <summary>
    /// AddClientVersion and GetClientVersion must agree on ClientVersionDataKey, so renaming a key
    /// changes both the write and the lookup.
    /// </summary>
    private const string LogGroupDataKey = "logGroup";
    private const string StackTraceDataKey = "stackTrace";
    private const string DeviceIdDataKey = "deviceId";
    private const string PlayerIdDataKey = "playerId";
    private const string PlayerNameDataKey = "playerName";
    private const string ClientVersionDataKey = "clientVersion";
    private const string DeviceModelDataKey = "deviceModel";
    private const string UnityVersionDataKey = "unityVersion";
    private const string SceneDataKey = "scene";
    private const string BattleDataDataKey = "battleData";

    public static void AddLogGroup(this LogObject logObject, string logGroup)
    {
        // Each helper adds a new entry rather than assigning one. Calling the same helper twice on
        // one log object therefore asks Data to add an existing key again.
        logObject.Data.Add(LogGroupDataKey, logGroup);
    }

    public static void AddStackTrace(this LogObject logObject, string stackTrace)
    {
        logObject.Data.Add(StackTraceDataKey, stackTrace);
    }

    public static void AddDeviceId(this LogObject logObject, string deviceId)
    {
        logObject.Data.Add(DeviceIdDataKey, deviceId);
    }

    public static void AddPlayerId(this LogObject logObject, string playerId)
    {
        logObject.Data.Add(PlayerIdDataKey, playerId);
    }

    public static void AddPlayerName(this LogObject logObject, string playerName)
    {
        logObject.Data.Add(PlayerNameDataKey, playerName);
    }

    public static void AddClientVersion(this LogObject logObject, string clientVersion)
    {
        logObject.Data.Add(ClientVersionDataKey, clientVersion);
    }

    public static string GetClientVersion(this LogObject logObject)
    {
        object result;
        // TryGetValue leaves result null when the key is absent, so a missing or null version
        // yields string.Empty. A stored value that is not a string would make the cast throw.
        logObject.Data.TryGetValue(ClientVersionDataKey, out result);
        return result != null ? (string)result : string.Empty;
    }

    public static void AddDeviceModel(this LogObject logObject, string deviceModel)
    {
        logObject.Data.Add(DeviceModelDataKey, deviceModel);
    }

    public static void AddUnityVersion(this LogObject logObject, string unityVersion)
    {
        logObject.Data.Add(UnityVersionDataKey, unityVersion);
    }

    public static void AddSceneName(this LogObject logObject, string sceneName)
    {
        logObject.Data.Add(SceneDataKey, sceneName);
    }

    public static void AddBattleData(this LogObject logObject, object battleData)
    {
        // Unlike the other fields, this takes any object, so its stored form depends on how the
        // log object is later serialized.
        logObject.Data.Add(BattleDataDataKey, battleData);
    }
}
