/*
 * Turns operation failures into user-facing reactions. Most paths hide the progress HUD, re-enable
 * input and show a localized popup from the ErrorMessages table. Each popup's close action
 * refreshes game state, opens the store link or resends the failed operation. Unauthorized and
 * unknown API errors skip the popup and refresh game state directly. CanHandleResponseErrorData
 * rejects response bodies that contain an HTML closing tag.
 */
using Dranera.Unity.Common.Networking.Rest;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

public sealed class TroopersOperationsFailureHandler : ITroopersOperationsFailureHandler, IBaseOperationsFailureHandler
{
    private const string INVALID_RESPONSE_TYPE_PATTERN = @"</html>";

    public TroopersOperationsFailureHandler()
    {
    }

    private Game Game
    {
        get { return GameContext.Game; }
    }

    private IRestClient RestClient
    {
        get { return PersistentGenericSingleton<RestClient>.Instance; }
    }

    public bool CanHandleResponseErrorData(HttpResponse httpResponseError)
    {
        // Case-insensitive search for </html> anywhere in the body; a match returns false, so a
        // body such as "<HTML>...</HTML>" is not treated as error data.
        return !Regex.IsMatch(httpResponseError.DataAsText, INVALID_RESPONSE_TYPE_PATTERN, RegexOptions.IgnoreCase);
    }

    public void HandleInternalServerError()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput();
        // The loading screen is hidden here and in the invalid-format path, but not in the
        // client-version path.
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();

        string title = GetTranslation("InternalTitle");
        string text = GetTranslation("InternalText");
        string button = GetTranslation("InternalButton");
        
        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo(title, text, button, Game.RefreshState, true);
    }

    public void HandleInvalidResponseDataFormat()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput();
        PersistentGenericSingleton<LoadingScreen>.Instance.Hide();

        // Keys are passed to Loc directly rather than through GetTranslation, but they use the
        // same ErrorMessages table.
        string title = Loc.GetTranslation("ErrorMessages", "ProbalyRedirectTitle");
        string text = Loc.GetTranslation("ErrorMessages", "ProbalyRedirectText");
        string button = Loc.GetTranslation("ErrorMessages", "ProbalyRedirectButton");

        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo(title, text, button, Game.RefreshState, true);
    }

    public void HandleNewClientVersionIsAvailable()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput();

        string title = GetTranslation("UpdateGameTitle");
        string text = GetTranslation("UpdateGameText");
        string button = GetTranslation("UpdateGameButton");

        // Closing this popup opens the store link instead of refreshing, and the last argument is
        // false here, unlike the other popups.
        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo(title, text, button, OnUpdateClientRequiredPopupClose, false);
    }

    public void HandleServiceUnavailable(IBaseOperation operation)
    {
        // Read before Hide, so the retry restores the HUD only if it was blocking input when the
        // failure arrived.
        bool showProgressHudWhileResend = PersistentGenericSingleton<ProgressHUD>.Instance.IsInputBlocked;
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        PersistentGenericSingleton<ProgressHUD>.Instance.EnableInput();

        string title = GetTranslation("ServiceUnavailableTitle");
        string text = GetTranslation("ServiceUnavailableText");
        string button = GetTranslation("ServiceUnavailableButton");

        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo(
            title, 
            text,
            button,
            () => ResendRequest(operation, showProgressHudWhileResend),
            true);
    }

    /// <summary>
    /// No popup: the game state is refreshed straight away.
    /// </summary>
    public void HandleUnauthorizedError()
    {
        Game.RefreshState();
    }

    public void HandleUnkownApiError()
    {
        Game.RefreshState();
    }

    private string GetTranslation(string key)
    {
        return Loc.GetTranslation("ErrorMessages", key);
    }

    private void OnUpdateClientRequiredPopupClose()
    {
        // A new config provider is created on each close to read the store link.
        var configProvider = new GameConfigProvider();
        UnityEngine.Application.OpenURL(configProvider.StoreLink);
    }

    [SuppressMessage("ReSharper", "UnusedVariable")]
    private void ResendRequest(IBaseOperation operation, bool showProgressHudWhileResend)
    {
        if (showProgressHudWhileResend)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        }
        // Force-sends the same operation, passing the HUD's Hide as the callback whether or not
        // the HUD was shown again.
        RestClient.ForceSendRequest(operation, PersistentGenericSingleton<ProgressHUD>.Instance.Hide);
    }
}
