using System.Collections;
using UnityEngine;

/// <summary>
/// Skip cinematic control.
/// </summary>
public sealed class CinematicSkipControl : MonoBehaviour
{
    /// <summary>
    /// Hold time in seconds after the tap delay; a full skip takes 0.2 + 1 = 1.2 seconds of
    /// holding.
    /// </summary>
    private const float TIME_TO_SKIP = 1f;
    private const float PANEL_TRANSPARENCY = 0.6f;
    /// <summary>
    /// Presses shorter than this never move the progress bar.
    /// </summary>
    private const float TAP_DELAY = 0.2f;
    [Tooltip("View showing the progress of skip awaiting.")]
    [SerializeField]
    private GameObject view;
    [Tooltip("Progress bar showing the progress of skip awaiting.")]
    [SerializeField]
    private UISprite progressBar;
    private UIEventButton skipButton;
    private bool isVisible;
    private bool isInProgress;

    private void Awake()
    {
        this.skipButton = gameObject.GetComponent<UIEventButton>();
        this.AddEventHandlers();
    }

    private void Show()
    {
        var rect = this.view.GetComponent<UIRect>();
        rect.alpha = PANEL_TRANSPARENCY;
        this.progressBar.fillAmount = 0;
        this.isVisible = true;
        this.view.SetActive(true);
    }

    private void Hide()
    {
        // Also stops a running LongPress, so Skipped cannot fire after the control is hidden.
        this.StopAllCoroutines();
        this.isVisible = false;
        this.view.SetActive(false);
    }

    /// <summary>
    /// Adds the skip button event handlers.
    /// </summary>
    private void AddEventHandlers()
    {
        this.skipButton.Click += this.SkipButton_Click;
        this.skipButton.Pressed += this.SkipButton_Pressed;
    }

    /// <summary>
    /// Handles the press event.
    /// </summary>
    private void HandlePress()
    {
        if (!this.isVisible)
        {
            this.Show();
        }

        // Guards against a second LongPress running alongside the first when press events repeat.
        if (!this.isInProgress)
        {
            StartCoroutine(this.LongPress());
            this.isInProgress = true;
        }
    }

    /// <summary>
    /// Handles the release event.
    /// </summary>
    private void HandleRelease()
    {
        if (this.isVisible && this.isInProgress)
        {
            // Releasing before the hold completes cancels the skip and resets progress, so the
            // next hold starts from zero.
            StopAllCoroutines();
            this.progressBar.fillAmount = 0;
            this.isInProgress = false;
        }
    }

    private IEnumerator LongPress()
    {
        float longPressTime = 0;

        yield return new WaitForSeconds(TAP_DELAY);

        while (longPressTime < TIME_TO_SKIP)
        {
            // Fill goes from 0 up to just below 1; the loop ends once the accumulated time reaches
            // TIME_TO_SKIP.
            this.progressBar.fillAmount = longPressTime / TIME_TO_SKIP;
            longPressTime += Time.deltaTime;
            yield return null;
        }

        this.Hide();
        this.OnSkipped();
    }

    /// <summary>
    /// Occurs when skip button is pressed.
    /// </summary>
    /// <param name="isPressed">True - button pressed; False - button released.</param>
    private void SkipButton_Pressed(bool isPressed)
    {
        if (isPressed)
        {
            this.HandlePress();
        }
        else
        {
            this.HandleRelease();
        }
    }

    /// <summary>
    /// Occurs when skip button is clicked.
    /// </summary>
    private void SkipButton_Click()
    {
        // A plain tap only reveals the control; skipping needs a hold.
        if (!this.isVisible)
        {
            this.Show();
        }
    }

    #region Events

    /// <summary>
    /// Occurs after player has decided to skip.
    /// </summary>
    public event System.Action Skipped;

    /// <summary>
    /// Raises the Skipped event.
    /// </summary>
    private void OnSkipped()
    {
        var handler = this.Skipped;

        if (handler != null)
        {
            handler();
        }
    }

    #endregion
}
