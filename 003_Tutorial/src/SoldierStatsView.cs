/*
 * Pairs the four-stat parameters view with a numeric rating view, either setting both at once or
 * updating both with the same normFxDuration, which defaults to 1.
 */
using UnityEngine;

public sealed class SoldierStatsView : MonoBehaviour
{
    #region Serialized fields

    [Tooltip("Object responsible for visualization of soldier's parameters.")]
    [SerializeField]
    private SoldierParametersView soldierParametersView;

    [Tooltip("View visualizing rating of a soldier.")]
    [SerializeField]
    private UINumericValueView soldierRatingView;

    #endregion

    #region Public API

    public void SetStats(ISoldierStats soldierStats, int soldierRating)
    {
        soldierParametersView.SetStats(soldierStats);
        soldierRatingView.SetValue(soldierRating);
    }

    public void UpdateStats(ISoldierStats soldierStats, int soldierRating, float normFxDuration = 1f)
    {
        soldierParametersView.UpdateStats(soldierStats, normFxDuration);
        // The rating uses the animated setter with the same duration as the stats.
        soldierRatingView.SetValueAnimated(soldierRating, normFxDuration);
    }
    #endregion
}
