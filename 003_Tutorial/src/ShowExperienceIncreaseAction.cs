/*
 * Shows a yellow, localized hint for experience gained above a soldier for the default hint time,
 * then finishes at once.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class ShowExperienceIncreaseAction : BattleAction
{
    private readonly BattleSoldierView actor;
    private readonly int increaseAmount;

    public ShowExperienceIncreaseAction(SoldierIdentity actorIdentity, Grid grid, ActionName actionName, int experienceIncrease)
        : base(grid, actionName)
    {
        AssertUtils.NotNull(actorIdentity, "actorIdentity");
        actor = grid.GetAliveSoldier(actorIdentity);
        AssertUtils.NotNull(actor, "Actor");
        increaseAmount = experienceIncrease;
    }

    public override void Execute()
    {
        Logger.Log(
            string.Format("Execute EXPERIENCE INCREASE ACTION; Actor - {0}, increase amount = {1}", actor.Identity, increaseAmount),
            LogTag.ACTIONS_EXECUTION);

        var hintTextFormat = Loc.GetTranslation("Battle", "ExperienceHint");
        // The translated text is used as a format string with the amount as its first argument.
        var hintText = string.Format(hintTextFormat, increaseAmount);
        // Passes null for the icon, so the hint is text only.
        HintController.Instance.ShowHint(actor.transform, hintText, Color.yellow, BattleHintHelper.DefaultShowingTime, null, 0.4f);

        OnFinished();
    }
}
