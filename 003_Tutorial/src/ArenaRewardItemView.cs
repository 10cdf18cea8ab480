/*
 * Base for one arena reward entry. Subclasses fill the reward through SetupReward and say whether
 * the entry is the current one. Show displays the reward without the show flag set and lays out
 * the header again.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public abstract class ArenaRewardItemView : MonoBehaviour
{
    [SerializeField]
    private RewardView rewardView;

    [SerializeField]
    private UILayout headerLayout;

    [SerializeField]
    private UILayout contentLayout;

    public abstract bool IsCurrent { get; protected set; }

    public void Show()
    {
        rewardView.Show(false);
        RepositionHeader();
    }

    protected void SetupReward(PlayerReward reward)
    {
        rewardView.Setup(new VisualizableReward(reward));
    }

    private void RepositionHeader()
    {
        headerLayout.Reposition();
    }

    protected void RepositionContent()
    {
        contentLayout.Reposition();
    }
}
