/*
 * Unity component that reacts to a lost connection by showing a no-connection popup. The popup's
 * button force-sends the same operation again through the persistent RestClient singleton. The
 * progress HUD is restored around the retry if it was blocking input when the connection dropped.
 */
using Dranera.Unity.Common.Networking.Rest;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public sealed class RestClientFailureHandler : MonoBehaviour, IRestClientFailureHandler
{
    public RestClientFailureHandler()
    {
    }

    private IRestClient RestClientInstance
    {
        get { return PersistentGenericSingleton<RestClient>.Instance; }
    }

    public void HandleLostConnection(IBaseOperation operation)
    {
        bool showProgressHudWhileResend = false;
        // The HUD is hidden so the popup can be used; the flag, captured in the popup callback,
        // tells the retry to show it again.
        if (PersistentGenericSingleton<ProgressHUD>.Instance.IsInputBlocked)
        {
            showProgressHudWhileResend = true;
            PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        }

        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowNoConnectionPopup(() => ResendRequest(operation, showProgressHudWhileResend));
    }

    [SuppressMessage("ReSharper", "UnusedVariable")]
    private void ResendRequest(IBaseOperation operation, bool showProgressHudWhileResend)
    {
        if (showProgressHudWhileResend)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        }
        // The HUD's Hide is passed to the forced send whether or not the HUD was shown again.
        RestClientInstance.ForceSendRequest(operation, PersistentGenericSingleton<ProgressHUD>.Instance.Hide);
    }
}
