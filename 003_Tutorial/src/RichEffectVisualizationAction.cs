/*
 * Shows a money amount as a floating hint with an icon above a soldier. The action finishes
 * immediately and does not wait for the hint to disappear.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class RichEffectVisualizationAction : BattleAction
{
    /// <summary>
    /// Display duration passed straight to ShowHint.
    /// </summary>
    private const float HINT_SHOW_DURATION = 5.0f;
    private readonly BattleSoldierView actor;
    private readonly int moneyAmount;
    /// <summary>
    /// These components are given in 0..255 and scaled to Color's 0..1 range.
    /// </summary>
    private readonly Color hintColor = new Color(160 / 255f, 181 / 255f, 110 / 255f);

    public RichEffectVisualizationAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName, int moneyAmount)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");
        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
        this.moneyAmount = moneyAmount;
    }

    public override void Execute()
    {
        Logger.Log(
            string.Format("Execute RICH EFFECT ACTION; Actor - {0}", actor.Identity),
            LogTag.ACTIONS_EXECUTION);

        // The amount is shown as bare digits, with no prefix or unit.
        var hintText = string.Format("{0}", moneyAmount);
        HintController.Instance.ShowHint(actor.transform, hintText, hintColor, HINT_SHOW_DURATION, "IconCash", 1.0f);
        
        OnFinished();
    }
}
