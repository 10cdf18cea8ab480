/*
 * End-of-battle reward overlay. Show lets input through and, for a non-empty reward, displays it
 * after a short delay. Clicks on the skip button first finish a running reward animation. Once the
 * reward is shown or empty, a click blocks input and raises Closed.
 */
using System;
using Dranera.Unity;
using UnityEngine;

public sealed class BattleEndRewardView : MonoBehaviour
{
    private const float SHOW_REWARD_VIEW_DELAY = 0.1f;

    [SerializeField]
    private RewardView rewardView;

    [SerializeField]
    private UITransparentEventButton skipViewButton;

    [SerializeField]
    private GameObject inputBlock;

    /// <summary>
    /// Starts true and is reset by Hide, so a skip click with no reward shown goes straight to
    /// closing.
    /// </summary>
    private bool isRewardEmpty = true;

    public event Action Closed;

    private void Awake()
    {
        skipViewButton.Click += SkipViewButton_Click;
    }

    public void Show(VisualizableReward totalReward)
    {
        EnableInput();
        ShowRewardView(totalReward);
    }

    public void Hide()
    {
        isRewardEmpty = true;
        rewardView.Hide(false);
    }

    private void ShowRewardView(VisualizableReward totalReward)
    {
        isRewardEmpty = totalReward.IsEmpty();

        if (isRewardEmpty == false)
        {
            // The delayed show runs only if the reward view is still active and enabled by then.
            FunctionalityAction.ExecuteDelayed(() => ShowRewardViewAfterDelay(totalReward), SHOW_REWARD_VIEW_DELAY);
        }
        else
        {
            rewardView.Hide(false);
        }
    }

    private void ShowRewardViewAfterDelay(VisualizableReward totalReward)
    {
        if (rewardView.isActiveAndEnabled)
        {   
            rewardView.Show(totalReward);
        }
    }

    private void EnableInput()
    {
        // The input block object is hidden here and activated in DisableInput.
        inputBlock.SetActive(false);
    }

    private void DisableInput()
    {
        inputBlock.SetActive(true);
    }

    private bool IsAnimatingPrimaryReward()
    {
        // True while a non-empty reward has not yet reported IsShown.
        return isRewardEmpty == false && rewardView.IsShown == false;
    }

    private void SkipViewButton_Click()
    {
        if (IsAnimatingPrimaryReward())
        {
            rewardView.FinishShowAnimation();
        }
        else
        {
            // Input is blocked before Closed is raised, which stops further clicks while the
            // battle completes.
            DisableInput();
            OnClosed();
        }
    }

    private void OnClosed()
    {
        if (Closed != null)
        {
            Closed();
        }
    }
}
