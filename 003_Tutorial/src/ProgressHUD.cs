using System.Collections;
using UnityEngine;

/// <summary>
/// Blocks the player's input while a request is in flight, and shows a progress view after an
/// optional delay, so that quick requests show none. Input can also be blocked on its own.
/// </summary>
public sealed class ProgressHUD : PersistentGenericSingleton<ProgressHUD>
{
    [SerializeField]
    [Tooltip("Object that catches every touch while input is blocked.")]
    private GameObject inputBlocker;

    [SerializeField]
    [Tooltip("Progress view shown while the HUD is shown.")]
    private GameObject view;

    [SerializeField]
    [Tooltip("Seconds before the progress view appears, for callers that wait a little.")]
    private float defaultViewAppearingDelay = 0.5f;

    private bool isShown;
    private bool isInputDisabled;
    private Coroutine viewAppearing;

    public float DefaultViewAppearingDelay
    {
        get { return defaultViewAppearingDelay; }
    }

    public bool IsInputBlocked
    {
        get { return isShown || isInputDisabled; }
    }

    protected override void Awake()
    {
        base.Awake();
        view.SetActive(false);
        inputBlocker.SetActive(false);
    }

    /// <summary>
    /// Blocks input and shows the progress view at once.
    /// </summary>
    public void Show()
    {
        Show(0f);
    }

    /// <summary>
    /// Blocks input at once and shows the progress view after the delay, unless hidden before.
    /// </summary>
    public void Show(float viewAppearingDelay)
    {
        isShown = true;
        UpdateInputBlocker();
        StopViewAppearing();
        if (viewAppearingDelay <= 0f)
        {
            view.SetActive(true);
        }
        else
        {
            viewAppearing = StartCoroutine(ShowViewAfter(viewAppearingDelay));
        }
    }

    public void Hide()
    {
        isShown = false;
        StopViewAppearing();
        view.SetActive(false);
        UpdateInputBlocker();
    }

    public void DisableInput()
    {
        isInputDisabled = true;
        UpdateInputBlocker();
    }

    public void EnableInput()
    {
        isInputDisabled = false;
        UpdateInputBlocker();
    }

    private IEnumerator ShowViewAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        viewAppearing = null;
        view.SetActive(true);
    }

    private void StopViewAppearing()
    {
        if (viewAppearing != null)
        {
            StopCoroutine(viewAppearing);
            viewAppearing = null;
        }
    }

    private void UpdateInputBlocker()
    {
        inputBlocker.SetActive(IsInputBlocked);
    }
}
