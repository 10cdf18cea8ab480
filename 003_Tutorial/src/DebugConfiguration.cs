using UnityEngine;

public class DebugConfiguration : ScriptableObject
{
    private const string ASSET_NAME = "Configuration/DebugConfiguration";

    private static DebugConfiguration instance;

    [SerializeField]
    private bool battleDebugMode;

    [SerializeField]
    private bool emulateServerRequestLag = false;

    [SerializeField]
    private bool showPushNotificationsInfo = false;

    [SerializeField]
    private bool showDebugInfo = true;

    [SerializeField]
    private bool showBuildVersion = true;

    [SerializeField]
    private float requestLagSeconds = 4f;

    [SerializeField]
    private string vkAccessToken = string.Empty;

    [SerializeField]
    private string vkInternalId = string.Empty;

    [SerializeField]
    private string debugTag = string.Empty;

    public static DebugConfiguration Instance
    {
        get
        {
            return instance ?? (instance = (DebugConfiguration)Resources.Load(ASSET_NAME));
        }
    }

    public bool BattleDebugMode
    {
        get
        {
#if DEBUG || RELEASEDEBUG
            return battleDebugMode;
#else
            return false;
#endif
        }

        set
        {
#if DEBUG || RELEASEDEBUG
            if (battleDebugMode != value)
            {              
                battleDebugMode = value;
                PersistentGenericSingleton<LocalizationManager>.Instance.SetLanguage(SystemLanguage.English);
            }
#else
            throw new System.InvalidOperationException("Can't set debug mode in the release version.");  
#endif
        }
    }

    public string DebugTag
    {
        get
        {
#if DEBUG
            return debugTag;
#else
            return string.Empty;
#endif
        }
    }

    public bool ShowDebugInfo
    {
        get
        {
#if DEBUG
            return showDebugInfo;
#else
            return false;
#endif
        }
    }

    public bool ShowBuildVersion
    {
        get
        {
#if DEBUG
            return showBuildVersion;
#else
            return false;
#endif
        }
    }

    public bool EmulateServerRequestLag
    {
        get
        {
#if DEBUG
            return emulateServerRequestLag;
#else
            return false;
#endif
        }
    }

    public float RequestLagSeconds
    {
        get
        {
#if DEBUG
            return requestLagSeconds;
#else
            return 0;
#endif
        }
    }

    public bool ShowPushNotificationsInfo
    {
        get
        {
#if DEBUG
            return showPushNotificationsInfo;
#else
            return false;
#endif
        }
    }

    public string VKInternalId
    {
        get
        {
#if DEBUG
            return vkInternalId;
#else
            return string.Empty;
#endif
        }
    }

    public string VKAccessToken
    {
        get
        {
#if DEBUG
            return vkAccessToken;
#else
            return string.Empty;
#endif
        }
    }
}
