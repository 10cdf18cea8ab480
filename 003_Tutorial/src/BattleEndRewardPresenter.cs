/*
 * Runs the end-of-battle screen. Setup reads the current battle location's result, hides active
 * popups, shows the reward, moves the result panel up or down by whether a reward exists, and
 * plays the result sound and visuals. Closing the reward view or pressing back sets the battle
 * camera to static and completes the battle through an ordered action sequence.
 */
using System.Collections;
using Dranera.Troopers.Common;
using Dranera.Unity;
using UnityEngine;

public sealed class BattleEndRewardPresenter : MonoBehaviour
{
    /// <summary>
    /// Passed as the overlay fade duration in FadeOut.
    /// </summary>
    private const float FADE_IN_DURATION = 0.3f;
    [SerializeField]
    private BattleResultView battleResultView;

    [SerializeField]
    private BattleEndRewardView rewardView;

    [SerializeField]
    private EndBattleDynamicViewShifter viewShifter;

    private BattleLocation Location
    {
        get
        {
            // The cast throws if the current location is not a BattleLocation.
            return (BattleLocation) GameContext.Game.CurrentLocation;
        } 
    }

    private void Awake()
    {
        rewardView.Closed += RewardView_Closed;
    }

    public void Setup()
    {
        BattleResultData battleResultData = Location.Battle.Result;

        PopupManager.HideActivePopups();
        ShowReward(battleResultData);
        ShowBattleResultView(battleResultData.Reward);
        ShowResult(battleResultData.PlayerBattleResult);
    }

    public void ProcessBack()
    {
        Singleton<BattleCameraManager>.Instance.SetCameraControllingState(BattleCameraManager.CameraControllingState.Static);
        CompleteBattle();
    }

    private void ShowReward(BattleResultData battleResultData)
    {
        rewardView.Show(battleResultData.Reward);
    }

    private void ShowBattleResultView(VisualizableReward reward)
    {
        // A non-empty reward shifts the dynamic part to the upper pivot, and an empty one to the
        // lower pivot.
        if (reward.IsEmpty() == false)
        {
            viewShifter.ShiftUp();
        }
        else
        {
            viewShifter.ShiftDown();
        }
    }

    private void ShowResult(BattleWaveResult result)
    {
        PlaySfx(result);
        battleResultView.Show(result);
    }

    private void PlaySfx(BattleWaveResult result)
    {
        AudioKeys.UISfx key = GetSfxKey(result);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(key);
    }

    private AudioKeys.UISfx GetSfxKey(BattleWaveResult result)
    {
        // Draw and Lost both play the defeat sound. Any other value also falls through to defeat.
        switch (result)
        {
            case BattleWaveResult.Draw:
                return AudioKeys.UISfx.Defeat;
            case BattleWaveResult.Lost:
                return AudioKeys.UISfx.Defeat;
            case BattleWaveResult.Win:
                return AudioKeys.UISfx.Victory;
        }

        return AudioKeys.UISfx.Defeat;
    }

    private void CompleteBattle()
    {
        // Satisfied by the WaitBattleFinished coroutine. The sequence stalls at the wait step
        // until then.
        var battleFinishConditionSatisfaction = new ExecutingActionFinishCondition();
        // Order: hide reward, stop the battle, fade in the overlay, wait until visualizing ends,
        // then complete the battle at the location.
        ExecutingAction[] endBattleActions = 
        {
            new FunctionalityAction(rewardView.Hide),
            new FunctionalityAction(Singleton<BattleVisualizer>.Instance.StopBattle),
            new FunctionalityAction(FadeOut),
            new WaitConditionAction(battleFinishConditionSatisfaction),
            new FunctionalityAction(Location.CompleteBattle)
        };

        // Started before the sequence runs. The coroutine polls every frame until
        // IsBattleVisualizingInProgress is false.
        StartCoroutine(WaitBattleFinished(battleFinishConditionSatisfaction));
        ExecutingAction.ExecuteSequence(endBattleActions);
    }

    private void FadeOut()
    {
        LazySingleton<CamerasFadeController>.Instance.FadeInOverlay(FADE_IN_DURATION);
    }

    private IEnumerator WaitBattleFinished(ExecutingActionFinishCondition battleFinishConditionSatisfaction)
    {
        while (Singleton<BattleVisualizer>.Instance.IsBattleVisualizingInProgress)
        {
            yield return null;
        }

        battleFinishConditionSatisfaction.GainSatisfaction();
    }

    /// <summary>
    /// Same path as ProcessBack, so skipping the reward view and pressing back end the battle the
    /// same way.
    /// </summary>
    private void RewardView_Closed()
    {
        Singleton<BattleCameraManager>.Instance.SetCameraControllingState(BattleCameraManager.CameraControllingState.Static);
        CompleteBattle();
    }
}
