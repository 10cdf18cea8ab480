/*
 * Full-screen tutorial overlay that shows messages and turns taps into either finishing the typing
 * or a ScreenClick event. Taps come from two sources: the SingleFingerGestures tap, subscribed
 * while a message is shown, and the transparent button, which is enabled only while input is
 * blocked. Each source sets its own flag and calls one shared handler. That handler acts only when
 * the flags meet the rule for the current state, and it clears both flags when it acts.
 */
using System;
using Dranera.Unity;
using Tutorial;

using UnityEngine;

/// <summary>UI for showing tutorial message.</summary>
public sealed class TutorialScreen : MonoBehaviour, ITutorialScreen, ITutorialScreenInput
{
    [Tooltip("Screen's transparent button.")]
    [SerializeField]
    private UITransparentEventButton screenClickButton;

    [Tooltip("View visualizing tutorial's messages.")]
    [SerializeField]
    private TutorialMessageView messageView;

    [Tooltip("Camera rendering the whole tutorial.")]
    [SerializeField]
    private UICamera tutorialCamera;

    private bool isInputBlockedExternaly;
    private bool isFingerGestureEventCatched;
    private bool isUIEventCatched;
    private bool isMessageVisible;

    /// <summary>
    /// The getter reads the button's enabled state. Setting true also activates the screen, while
    /// setting false only disables the button.
    /// </summary>
    public bool IsInputBlocked
    {
        get
        {
            return this.screenClickButton.IsEnabled;
        }

        set
        {
            this.isInputBlockedExternaly = value;

            if (this.isInputBlockedExternaly)
                this.Enable();

            this.screenClickButton.IsEnabled = value;
        }
    }

    /// <summary>Event fires when the screen is clicked.</summary> 
    public event Action ScreenClick;

    private void Awake()
    {
        this.screenClickButton.IsEnabled = false;
        this.Disable();
        this.HideMessage();
    }

    /// <summary>
    /// Awake deactivates the object, so Start runs only once the object first becomes active, and
    /// this subscription is made after the first Enable.
    /// </summary>
    private void Start()
    {
        this.screenClickButton.Click += ScreenClickButton_Click;
    }

    public void ShowMessage(TutorialMessage message)
    {
        SingleFingerGestures.Instance.Tap += this.FingerGestures_OnTap;
        this.Enable();

        // An empty message keeps the view hidden while the screen stays enabled to catch taps.
        if (!message.IsEmpty)
        {
            this.messageView.Show(message);
            this.isMessageVisible = true;
        }
        else
        {
            this.messageView.Hide();
        }
    }

    public void HideMessage()
    {
        SingleFingerGestures.Instance.Tap -= this.FingerGestures_OnTap;
        this.isMessageVisible = false;
        this.messageView.Hide();
        this.Disable();
    }

    private void Enable()
    {
        this.gameObject.SetActive(true);
        this.tutorialCamera.enabled = true;
    }

    private void Disable()
    {
        this.gameObject.SetActive(false);
        this.tutorialCamera.enabled = false;
    }

    /// <summary>
    /// Example with input blocked externally: a finger tap alone sets only the gesture flag and
    /// nothing happens. The following button click sets the UI flag, both flags are true, and
    /// typing finishes. When input is not blocked, the finger tap alone is enough.
    /// </summary>
    private void TryFinishTyping()
    {
        // finish typing when both FingerGestures event and UI event happened or only FingerGestures event if input is not blocked externally
        if (this.isFingerGestureEventCatched && this.isUIEventCatched ||
            this.isFingerGestureEventCatched && !this.isInputBlockedExternaly)
        {
            this.isFingerGestureEventCatched = false;
            this.isUIEventCatched = false;

            this.messageView.FinishTyping();
        }
    }

    /// <summary>
    /// Flags are cleared only when an action fires, so a gesture tap that did not qualify stays set
    /// and pairs with a later button click.
    /// </summary>
    private void TryFireScreenClickedEvent()
    {
        // fire the click event when both FingerGestures event and UI event happened or only UI event if there is no message
        if (this.isFingerGestureEventCatched && this.isUIEventCatched ||
            this.isUIEventCatched && !this.isMessageVisible)
        {
            this.isFingerGestureEventCatched = false;
            this.isUIEventCatched = false;

            this.OnScreenClick();
        }
    }

    private void SynchronizedTapHandler()
    {
        // While the message is still typing, a tap can only finish it; ScreenClick is considered
        // only once typing is over.
        if (this.messageView.IsMessageTyping)
            this.TryFinishTyping();
        else
            this.TryFireScreenClickedEvent();
    }

    private void ScreenClickButton_Click()
    {
        this.isUIEventCatched = true;
        this.SynchronizedTapHandler();
    }

    private void FingerGestures_OnTap(Vector2 fingerPos)
    {
        this.isFingerGestureEventCatched = true;
        this.SynchronizedTapHandler();
    }

    private void OnScreenClick()
    {
        Action handler = this.ScreenClick;
        if (handler != null)
            handler();
    }
}
