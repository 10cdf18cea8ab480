/*
 * A static bridge to a native Android plugin for checking and requesting runtime permissions, with
 * results raised through the PermissionGranted event. GrantPermission loads the plugin and current
 * activity on first use and records the asked permission. It then does one of three things:
 * reports an existing grant at once, opens the app settings dialog when the permission is stored
 * as blocked, or asks the plugin to show its request dialog. Outcomes return through
 * PermissionRequestCallbackInternal as status strings, or through OnApplicationPause on resume
 * after a settings visit; each path updates the stored blocked flag before raising the event. In
 * the editor every permission counts as granted.
 */
using System;
using Dranera.Unity.Common.Core;
using UnityEngine;

public class PermissionGranter : MonoBehaviour
{
    private const string PERMISSION_DENIED = "PERMISSION_DENIED";
    private const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
    private const string PERMISSION_BLOCKED = "PERMISSION_BLOCKED";
    private const string PERMISSION_BLOCKED_PREFS_KEY = "PERMISSION_BLOCKED_PREFS_KEY_{0}";
    private const string PERMISSION_GRANTER_OBJECT_NAME = "PermissionGranter";

    private const string WRITE_EXTERNAL_STORAGE_PERMISSION_DESCRIPTION_TEXT = "Allow \u200BPocket\u200B \u200BTroops to access storage on your device?\n" +
                                                                              "\u200BThis lets you save your army progress and guarantees its integrity after device reboot.\n" +
                                                                              "You can always revoke this permission in your device app settings.";
    private const string DESCRIBE_PERMISSION_TITLE = "Give Permission";
    private const string DEFAULT_CONFIRM_BUTTON = "Ok";

    /// <summary>
    /// Set by Initialize; until then the plugin class and activity are null, so each public entry
    /// point initializes first.
    /// </summary>
    private static bool initialized;
    private static PermissionGranter instance;
    private static AndroidJavaObject activity = null;
    private static AndroidJavaClass permissionGranterClass;
    /// <summary>
    /// True between opening the app settings and the next resume, so only that resume rechecks the
    /// permission.
    /// </summary>
    private static bool isGrantPermissionFromSettingsFlowActive;
    /// <summary>
    /// Only the most recent request is tracked; it picks the blocked key and the permission
    /// rechecked on resume.
    /// </summary>
    private static AndroidPermission askedPermission;

    /// <summary>
    /// These numbers are sent to the native plugin as ints, so each must keep its value.
    /// </summary>
    public enum AndroidPermission
    {
        WRITE_EXTERNAL_STORAGE = 0,
        GET_ACCOUNTS = 1,
        READ_PHONE_STATE = 2,
    }

    public static event Action<bool> PermissionGranted;

    private void Awake()
    {
        // Kept across scene loads under a fixed name, so anything addressing the object by that
        // name still finds it.
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (name != PERMISSION_GRANTER_OBJECT_NAME)
        {
            name = PERMISSION_GRANTER_OBJECT_NAME;
        }
    }

    private void OnApplicationPause(bool paused)
    {
        if (!paused && isGrantPermissionFromSettingsFlowActive)
        {
            isGrantPermissionFromSettingsFlowActive = false;
            bool permissionGranted = IsPermitted(askedPermission);
            // A permission still missing after the settings visit stays marked blocked, so the
            // next request opens the settings again.
            PlayerPrefsExtensions.SetPlayerPrefsBool(GetPermissionBlockedKey(), !permissionGranted);
            OnPermissionRequestCallback(permissionGranted);
        }
    }

    public static void GrantPermission(AndroidPermission permission)
    {
        if (Application.isEditor)
        {
            OnPermissionRequestCallback(true);
            return;
        }

        if (!initialized)
        {
            Initialize();
        }

        askedPermission = permission;
        if (IsPermitted(permission))
        {
            OnPermissionRequestCallback(true);
        }
        else if (PlayerPrefsExtensions.GetPlayerPrefsBool(GetPermissionBlockedKey(), false))
        {
            isGrantPermissionFromSettingsFlowActive = true;
            string description = GetDescription(permission);
            string title = GetTitle();
            string confirmText = Loc.GetTranslation("PopupMisc", "ShowAppSettingsButtonText");
            permissionGranterClass.CallStatic("showAppSettings", activity, title, description, confirmText);
        }
        else
        {
            string description = GetDescription(permission);
            string title = GetTitle();

            string confirmText = Loc.GetTranslation("PopupDefaults", "DefaultConfirmButton");
            // A translation equal to its own term name is treated as missing and replaced by the
            // built-in text; GetTitle and GetDescription use the same rule.
            if (string.Equals(confirmText, "DefaultConfirmButton"))
            {
                confirmText = DEFAULT_CONFIRM_BUTTON;
            }

            permissionGranterClass.CallStatic("grantPermission", activity, (int)permission, title, description, confirmText);
        }
    }

    public static bool IsPermitted(AndroidPermission permission)
    {
        if (Application.isEditor)
        {
            return true;
        }

        if (!initialized)
        {
            Initialize();
        }

        return permissionGranterClass.CallStatic<bool>("hasPermission", activity, (int)permission);
    }

    private static string GetPermissionBlockedKey()
    {
        // Example: for WRITE_EXTERNAL_STORAGE this gives
        // PERMISSION_BLOCKED_PREFS_KEY_WRITE_EXTERNAL_STORAGE.
        return string.Format(PERMISSION_BLOCKED_PREFS_KEY, askedPermission);
    }
    
    private static void Initialize()
    {
        if (instance == null)
        {
            // Adding the component runs its Awake, which sets instance and keeps the object across
            // scenes.
            var go = new GameObject();
            instance = go.AddComponent<PermissionGranter>();
            go.name = PERMISSION_GRANTER_OBJECT_NAME;
        }

        permissionGranterClass = new AndroidJavaClass("dranera.permissiongranter.PermissionGranter");
        var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        initialized = true;
    }

    private static string GetDescription(AndroidPermission permission)
    {
        string result = string.Empty;
        // READ_PHONE_STATE has no case here and gets an empty description.
        switch (permission)
        {
            case AndroidPermission.GET_ACCOUNTS:
                result = Loc.GetTranslation("PopupMisc", "GetAccountsPermissionDescription");
                break;
            case AndroidPermission.WRITE_EXTERNAL_STORAGE:
                result = Loc.GetTranslation("PopupMisc", "WriteExternalStoragePermissionDescription");
                if (string.Equals(result, "WriteExternalStoragePermissionDescription"))
                {
                    result = WRITE_EXTERNAL_STORAGE_PERMISSION_DESCRIPTION_TEXT;
                }

                break;
        }

        return result;
    }

    private static string GetTitle()
    {
        string result = Loc.GetTranslation("PopupMisc", "DescribePermissionTitle");
        if (string.Equals(result, "DescribePermissionTitle"))
        {
            result = DESCRIBE_PERMISSION_TITLE;
        }

        return result;
    }

    private static void OnPermissionRequestCallback(bool permissionGranted)
    {
        // Copied to a local so an unsubscribe between the null check and the call cannot leave it
        // null.
        Action<bool> handler = PermissionGranted;
        if (handler != null)
        {
            handler(permissionGranted);
        }
    }

    private void PermissionRequestCallbackInternal(string message)
    {
        // Granted and denied clear the blocked flag. Blocked sets it, so the next request opens
        // app settings. An unknown status is logged and treated as a denial.
        switch (message)
        {
            case PERMISSION_GRANTED:
                PlayerPrefsExtensions.SetPlayerPrefsBool(GetPermissionBlockedKey(), false);
                OnPermissionRequestCallback(true);
                break;
            case PERMISSION_DENIED:
                PlayerPrefsExtensions.SetPlayerPrefsBool(GetPermissionBlockedKey(), false);
                OnPermissionRequestCallback(false);
                break;
            case PERMISSION_BLOCKED:
                PlayerPrefsExtensions.SetPlayerPrefsBool(GetPermissionBlockedKey(), true);
                OnPermissionRequestCallback(false);
                break;
            default:
                Logger.LogError($"Unknown permission callback staus {message}");
                OnPermissionRequestCallback(false);
                break;
        }
    }
}
