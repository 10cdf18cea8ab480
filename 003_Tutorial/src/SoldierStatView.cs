using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// One stat of a soldier: its icon, name and full value, which an update can animate.
/// </summary>
public sealed class SoldierStatView : MonoBehaviour
{
    [Tooltip("Sprite visualizing the stat.")]
    [SerializeField]
    private UISprite statIcon;

    [Tooltip("Label showing the name of the stat.")]
    [SerializeField]
    private UILabel statNameLabel;

    [Tooltip("Object showing the value of the stat.")]
    [SerializeField]
    private UINumericValueView statValueView;

    public void SetSoldierStat(SoldierStat stat, ISoldierStats soldierStats)
    {
        ShowStat(stat);
        statValueView.SetValue(soldierStats.GetStatValueFull(stat));
    }

    /// <summary>
    /// The value changes with an animation whose length is the default one scaled by normFxDuration.
    /// </summary>
    public void UpdateSoldierStat(SoldierStat stat, ISoldierStats soldierStats, float normFxDuration)
    {
        ShowStat(stat);
        statValueView.SetValueAnimated(soldierStats.GetStatValueFull(stat), normFxDuration);
    }

    private void ShowStat(SoldierStat stat)
    {
        statIcon.TrySetSpritePicture(SoldierUtils.GetSpriteName(stat), true);
        statNameLabel.text = SoldierLocUtils.GetLocalizedName(stat);
    }
}
