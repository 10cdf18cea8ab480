/*
 * Owns the game's shared popups and routes the Escape key to whichever layer should close. Start
 * builds one PopupsCoexistenceManager from the fade panel and its button. It then registers five
 * serialized popups in the popups list and initializes each with that shared manager, so they all
 * stack against the same fade layer. The Show methods configure a popup with translated text or
 * callbacks and then show it. IsActiveAtLeastOne and CloseActivePopups work only over the
 * registered list, which stays empty until Start has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public sealed class CommonPopupManager : PersistentGenericSingleton<CommonPopupManager>
{
    [SerializeField]
    private UIPanel fadePanel;

    [SerializeField]
    private UITransparentEventButton fadePanelButton;

    [SerializeField]
    private PopupApplicationQuit applicationQuitPopup;

    [SerializeField]
    private PopupNotification popupCustomNotification;

    [SerializeField]
    private PopupResumeGame popupResumeGame;

    [SerializeField]
    private PopupRateUs rateUsPopup;

    [SerializeField]
    private PopupJoinFacebook joinFacebookPopup;

    private readonly IList<Popup> popups = new List<Popup>();
    private PopupsCoexistenceManager depthManager;

    private void Start()
    {
        // The manager has to exist before InitializePopups, which hands this same instance to
        // every popup.
        depthManager = new PopupsCoexistenceManager(fadePanel, fadePanelButton);
        InitializePopups();
    }

    private void Update()
    {
        // Escape is handled in this order: an open resume-game popup closes first and consumes the
        // key. Otherwise the key is ignored while ProgressHUD blocks input, and only then does
        // ProcessEscapeTap pick a target.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (popupResumeGame.IsActive)
            {
                popupResumeGame.Hide();
            }
            else if (!ProgressHUD.Instance.IsInputBlocked)
            {
                ProcessEscapeTap();
            }
        }
    }

    public bool IsActiveAtLeastOne()
    {
        // Returns true when any registered popup reports IsActive, and false before Start because
        // the list is still empty.
        return popups.Any(popup => popup.IsActive);
    }

    public void CloseActivePopups()
    {
        // Hide is called on every registered popup, whether or not it is showing.
        foreach (Popup popup in popups)
        {
            popup.Hide();
        }
    }

    public void ShowNoConnectionPopup(Action onRetry)
    {
        string noConnectionTitle = GetErrorMsgTranslation("NoConnectionTitle");
        string noConnectionText = GetErrorMsgTranslation("NoConnectionText");
        string noConnectionButton = GetErrorMsgTranslation("NoConnectionButton");
        // All three strings come from the ErrorMessages table, and onRetry is passed straight
        // through to the notification popup.
        popupCustomNotification.Show(noConnectionTitle, noConnectionText, noConnectionButton, onRetry, true);
    }

    public void ShowInfo(string title, string infoMessage, string okayButtonText, Action onClose = null, bool closeAfterProcessing = true)
    {
        popupCustomNotification.Show(title, infoMessage, okayButtonText, onClose, true);
    }

    [ContextMenu("Show ApllicationQuitPopup Popup")]
    public void ShowApllicationQuitPopup()
    {
        string title = Loc.GetTranslation("PopupMisc", "ApplicationQuitTitle");
        string message = Loc.GetTranslation("PopupMisc", "ApplicationQuitMessage");

        // Setup runs before Show so the popup opens with the PopupMisc title and message.
        applicationQuitPopup.Setup(title, message);
        applicationQuitPopup.Show();
    }
    
    [ContextMenu("Show ResumeGame Popup")]
    public void ShowPopupResumeGame()
    {
        popupResumeGame.Show();
    }

    public void ShowRateUsPopup(bool isFirstTime, Action onSuccess = null, Action onDontAskAgain = null, Action onClose = null)
    {
        rateUsPopup.Setup(isFirstTime, onSuccess, onDontAskAgain, onClose);
        rateUsPopup.Show();
    }

    public void ShowJoinFacebookPopup(Action onClose)
    {
        joinFacebookPopup.Setup(onClose);
        joinFacebookPopup.Show();
    }

    private void InitializePopups()
    {
        popups.Add(joinFacebookPopup);
        popups.Add(rateUsPopup);
        popups.Add(popupResumeGame);
        popups.Add(popupCustomNotification);
        popups.Add(applicationQuitPopup);

        foreach (Popup popup in popups)
        {
            popup.Initialize(depthManager);
        }
    }

    private string GetErrorMsgTranslation(string key)
    {
        return Loc.GetTranslation("ErrorMessages", key);
    }

    private void ProcessEscapeTap()
    {
        // Popups registered with this class's coexistence manager close first. Only when none is
        // on top does the key fall through to PopupManager's top visible popup and then to the
        // menu back button, so each press closes at most one layer.
        IPopupCoexistenceManager popup = depthManager.TopPopup;
        if (popup != null)
        {
            popup.HidePopup();
        }
        else
        {
            IPopupCoexistenceManager topVisiblePopup = PopupManager.TopVisiblePopup;
            if (topVisiblePopup != null)
            {
                topVisiblePopup.HidePopup();
            }
            else if (MenuScreensController.HasCurrentScreen())
            {
                MenuScreensController.ProcessBackButton();
            }
        }
    }

    [ContextMenu("Show Join FB Popup")]
    private void TestJoinFacebookPopup()
    {
        ShowJoinFacebookPopup(null);
    }

    [ContextMenu("Show Rate Us Popup")]
    public void TestRateUsPopup()
    {
        ShowRateUsPopup(true);
    }
}
