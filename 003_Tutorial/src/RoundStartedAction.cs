/*
 * Counts down the rounds left and shows a localized hint with the count once it is 5 or less.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

public sealed class RoundStartedAction : BattleAction
{
    private const int LIMIT_VALUE_FOR_DISPLAY = 5;
    /// <summary>
    /// Static, so every instance shares one counter; each constructor resets it to
    /// SimulationRoundsMax and each Execute lowers it by one.
    /// </summary>
    private static int roundsToDrawValue;

    public RoundStartedAction(Grid grid)
        : base(grid, ActionName.StartRound)
    {
        roundsToDrawValue = Dranera.Troopers.Common.Constants.SimulationRoundsMax;
    }

    public override void Execute()
    {
        TryShowHint();

        roundsToDrawValue--;

        OnFinished();
    }

    private void TryShowHint()
    {
        // Example: a counter of 5 shows "5" and then drops to 4; a counter of 6 shows nothing.
        if (roundsToDrawValue - LIMIT_VALUE_FOR_DISPLAY <= 0)
        {
            string text = string.Format(Loc.GetTranslation("Battle", "RoundsLeftHint"), roundsToDrawValue);
            UIHintController.Instance.ShowHint(text, Constants.Colors.WHITE);
        }
    }
}
