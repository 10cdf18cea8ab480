/*
 * Bottom bar of the battle setup screen. It relays back and fight button clicks as events, shows
 * the wave progress bar and an air strike consumable button, and plays show and hide transitions
 * for them. Show waits one frame before starting the transitions, while Hide starts them right
 * away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class BattleSetupView : MonoBehaviour
{
    [SerializeField]
    private UIEventButton backButton;
    
    [SerializeField]
    private UIEventButton fightButton;

    [SerializeField]
    private ProgressMultiwaveView progressMultiwaveView;

    [SerializeField]
    private UITransition progressMultiwaveViewAnimation;

    [SerializeField]
    private UITransition bottomButtonsAnimation;

    [SerializeField]
    private UILabel preparationModeTitle;

    [SerializeField]
    private UIConsumableAirstrikeButton airStrikeButton;

    public event Action BackButtonTapped;
    public event Action FightButtonTapped;

    /// <summary>
    /// True only when the bottom buttons have finished animating and ended up visible, so it reads
    /// false during either transition.
    /// </summary>
    public bool IsVisible
    {
        get { return !bottomButtonsAnimation.IsInProgress && bottomButtonsAnimation.IsVisible; }
    }

    private void Awake()
    {
        Initialize();
    }

    public void Show()
    {
        // The preparation mode title is blanked on every show.
        preparationModeTitle.text = string.Empty;

        StartCoroutine(ShowWithDelay());
    }

    public void Hide()
    {
        bottomButtonsAnimation.Hide(false);
        progressMultiwaveViewAnimation.Hide(false);
    }

    public void InitializeProgressView(int currentWave, int wavesCount)
    {
        // A single-wave battle gets no progress bar; with more waves the bar is rebuilt for the
        // wave count.
        if (wavesCount == 1)
        {
            progressMultiwaveView.gameObject.SetActive(false);
        }
        else
        {
            progressMultiwaveView.gameObject.SetActive(true);
            progressMultiwaveView.Initialize(wavesCount, currentWave);
        }
    }

    public void SetCurrentWave(int currentWaveNumber)
    {
        progressMultiwaveView.SetCurrentWave(currentWaveNumber);
    }

    /// <summary>
    /// When disabled, the button is only deactivated and keeps whatever data it had; it is
    /// initialized only while enabled.
    /// </summary>
    public void SetupAistrikeButton(bool isEnabled, int count, int limit, IConsumableRefilling consumableRefilling)
    {
        airStrikeButton.gameObject.SetActive(isEnabled);

        if (isEnabled)
        {
            airStrikeButton.Initialize(Dranera.Troopers.Common.ConsumableItemName.AirStrike, count, limit, consumableRefilling);
        }
    }

    private void Initialize()
    {
        // Wired in Awake, so the events are live for the view's whole lifetime.
        backButton.Click += OnBackButtonTapped;
        fightButton.Click += OnFightButtonTapped;
    }
    
    private IEnumerator ShowWithDelay()
    {
        yield return null;
        bottomButtonsAnimation.Show(false);
        progressMultiwaveViewAnimation.Show(false);
    }

    private void OnBackButtonTapped()
    {
        var handler = BackButtonTapped;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnFightButtonTapped()
    {
        var handler = FightButtonTapped;
        if (handler != null)
        {
            handler();
        }
    }
}
