/*
 * Wraps an Android permission request as one step of an ExecutingAction sequence, and always moves
 * on to the next step once the outcome is known. When built as an init action it counts denials in
 * PlayerPrefs and stops asking after two. A grant resets the count to zero.
 */
using Dranera.Unity;
using UnityEngine;

public class PermissionGrantAction : ExecutingAction
{
    private const int MAX_PERMISSION_REQUESTS_COUNT = 2;
    private const string PEMISSION_PREFS_KEY_FORMAT = "PermissionKey_{0}";

    private PermissionGranter.AndroidPermission permission;
    private bool needIncreaseRequestsCount;

    public PermissionGrantAction(PermissionGranter.AndroidPermission permission, bool isWhileInitAction)
    {
        this.permission = permission;
        needIncreaseRequestsCount = isWhileInitAction;
    }

    protected override void OnExecute()
    {
        GrantPermission(permission);
    }

    protected override void OnBreak()
    {
        // Unsubscribes so a result arriving after the sequence is broken cannot advance it.
        PermissionGranter.PermissionGranted -= PermissionGranter_PermissionGranted;
    }

    private void PermissionGranter_PermissionGranted(bool granted)
    {
        // Unsubscribed first so each request's result is handled only once.
        PermissionGranter.PermissionGranted -= PermissionGranter_PermissionGranted;
        if (granted)
        {
            PlayerPrefs.SetInt(GetPermissionKey(permission), 0);
        }
        else if (needIncreaseRequestsCount)
        {
            int requestsCount = PlayerPrefs.GetInt(GetPermissionKey(permission), 0);
            requestsCount++;
            PlayerPrefs.SetInt(GetPermissionKey(permission), requestsCount);
        }

        InvokeNext();
    }

    private string GetPermissionKey(PermissionGranter.AndroidPermission permission)
    {
        // Formats the enum name, giving for example PermissionKey_WRITE_EXTERNAL_STORAGE.
        return string.Format(PEMISSION_PREFS_KEY_FORMAT, permission);
    }

    private void GrantPermission(PermissionGranter.AndroidPermission permission)
    {
        if (PermissionGranter.IsPermitted(permission) || IsPlayerDeniePermission(permission))
        {
            InvokeNext();
        }
        else
        {
            PermissionGranter.PermissionGranted += PermissionGranter_PermissionGranted;
            PermissionGranter.GrantPermission(permission);
        }
    }

    private bool IsPlayerDeniePermission(PermissionGranter.AndroidPermission permission)
    {
        int requestsCount = PlayerPrefs.GetInt(GetPermissionKey(permission), 0);
        // Example: after two denials the count is 2, and 2 < 2 is false, so the request is
        // skipped; actions not built for init never count as denied.
        return needIncreaseRequestsCount && !(requestsCount < MAX_PERMISSION_REQUESTS_COUNT);
    }
}
