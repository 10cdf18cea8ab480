/*
 * Shows a soldier's health and action points in a bar placed above the soldier. Each Update counts
 * down a display timer, keeps the bar above the soldier renderer's bounds and switches its parent
 * object on or off. Initialize must be called with the renderer before any value is set or shown,
 * because positioning and health coloring use what it stores. Action point changes play an effect
 * and tint a highlight that goes back to blue when playback finishes.
 */
using UnityEngine;

public sealed class StatusBar : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Seconds the bar stays visible after a non-infinite Show.
    /// </summary>
    private const float BAR_SHOWING_TIME = 2f;

    /// <summary>
    /// Health fraction thresholds: below 0.2 is red, below 0.5 is yellow, and anything else is
    /// green.
    /// </summary>
    private const float RED_ZONE_VALUE = 0.2f;
    private const float YELLOW_ZONE_VALUE = 0.5f;

    #endregion

    #region Constants

    /// <summary>
    /// World units added above the top of the renderer bounds.
    /// </summary>
    private const float HEALTH_BAR_HEIGHT = 0.45f;

    #endregion

    #region Editor Fields

    [SerializeField]
    private UISlider uiHealthSlider;

    [SerializeField]
    private GameObject parent;

    [SerializeField]
    private UIEffectsPlayback actionPointsEffectsPlayback;

    [SerializeField]
    private UIProgressBarFx actionPointsProgressBarFx;

    [SerializeField]
    private UIColorFx actionPointsColorFx;

    #endregion

    #region Fields

    private Renderer soldierRenderer;
    private UISprite healthForeground;
    private float showingTimeLeft;
    private bool isVisible;

    #endregion

    private void Start()
    {
        // The bar starts hidden, and Update turns it on only once Show has set a positive timer.
        parent.SetActive(false);
    }

    private void Update()
    {
        // While time remains, the position is refreshed every frame so the bar follows the
        // renderer. Once the timer runs out, the parent is switched off a single time.
        if (showingTimeLeft > 0)
        {
            showingTimeLeft -= Time.deltaTime;
            SetPosition();
            if (!isVisible)
            {
                SetVisible(true);
            }
        }
        else if (isVisible)
        {
            SetVisible(false);
        }
    }

    #region Public methods

    public void Initialize(Renderer soldierRendererComponent)
    {
        soldierRenderer = soldierRendererComponent;
        // The slider's foreground must carry a UISprite, whose color is changed by health zone.
        healthForeground = uiHealthSlider.foregroundWidget.GetComponent<UISprite>();

        actionPointsColorFx.SetColors(Constants.Colors.StatusBar.Blue, Constants.Colors.StatusBar.Blue);

        // A missing sprite throws here, at initialization, rather than at the first health update.
        if (healthForeground == null)
        {
            throw new Dranera.Unity.Common.Networking.InvalidComponentException(
                "Something went wrong. There are no any UIFilledSprite in the UISlider hierarchy. Check NGUI documentation.");
        }
    }

    public void SetHealthValue(int healthValue, int maxHealthValue, bool toShow = true)
    {
        // The value is cast to float before dividing. For example, 15 of 50 gives 0.3, which is
        // yellow. A maxHealthValue of 0 gives Infinity or NaN, and either ends up green.
        var healthNormalizedValue = (float)healthValue / maxHealthValue;
        SetHealthBarColor(healthNormalizedValue);
        uiHealthSlider.value = healthNormalizedValue;

        if (toShow)
        {
            Show();
        }
    }

    /// <summary>
    /// The int is treated as a change amount: positive tints green, negative tints red, and zero
    /// stays blue.
    /// </summary>
    public void SetActionPointsHighlightColor(int value)
    {
        actionPointsColorFx.SetColors(Constants.Colors.StatusBar.Blue,
                                      GetActionPointsBarColor(value));
    }

    public void SetActionPointsValue(int value, int maxValue, int changeAmount = 0, bool toShow = true)
    {
        // The bar animates from the previous value to the new one. For example, value 3 with
        // changeAmount 2 animates from 1 to 3.
        actionPointsProgressBarFx.Setup(value - changeAmount, value, maxValue);
        // The handler is added on each call and removes itself when playback finishes.
        actionPointsEffectsPlayback.PlaybackFinished += ActionPointsEffectsPlayback_PlaybackFinished;
        actionPointsEffectsPlayback.Play();

        if (toShow)
        {
            Show();
        }
    }

    public void Show(bool infinite = false)
    {
        // Infinite uses float.MaxValue, which the per-frame subtraction does not bring down to
        // zero in practice.
        showingTimeLeft = infinite ? float.MaxValue : BAR_SHOWING_TIME;
        parent.SetActive(true);
        SetPosition();
    }

    public void Hide()
    {
        // Zeroing the timer keeps Update from switching the bar back on.
        showingTimeLeft = 0f;
        parent.SetActive(false);
    }

    private void SetPosition()
    {
        var extents = soldierRenderer.bounds.extents;
        var center = soldierRenderer.bounds.center;
        // For example, a bounds center y of 1 with extents y of 0.9 places the bar at y 2.35.
        var position = new Vector3(center.x, center.y + extents.y + HEALTH_BAR_HEIGHT, center.z);
        transform.position = position;
    }

    #endregion

    private void SetHealthBarColor(float healthNormalizedValue)
    {
        if (healthNormalizedValue < RED_ZONE_VALUE)
        {
            healthForeground.color = Constants.Colors.StatusBar.Red;
        }
        else if (healthNormalizedValue < YELLOW_ZONE_VALUE)
        {
            healthForeground.color = Constants.Colors.StatusBar.Yellow;
        }
        else
        {
            healthForeground.color = Constants.Colors.StatusBar.Green;
        }
    }

    private Color32 GetActionPointsBarColor(float changeAmount)
    {
        if (changeAmount > 0)
        {
            return Constants.Colors.StatusBar.Green;
        }

        return changeAmount < 0
                   ? Constants.Colors.StatusBar.Red
                   : Constants.Colors.StatusBar.Blue;
    }

    private void SetVisible(bool isBarVisible)
    {
        isVisible = isBarVisible;
        parent.SetActive(isVisible);
    }

    private void ActionPointsEffectsPlayback_PlaybackFinished()
    {
        actionPointsEffectsPlayback.PlaybackFinished -= ActionPointsEffectsPlayback_PlaybackFinished;
        // Restores both highlight colors to blue once the effect is done.
        actionPointsColorFx.SetColors(Constants.Colors.StatusBar.Blue,
                                   Constants.Colors.StatusBar.Blue);
    }
}
