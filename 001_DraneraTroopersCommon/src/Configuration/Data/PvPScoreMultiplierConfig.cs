/*
 * Pairs a minimum win streak with a PvP score multiplier.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
	public class PvPScoreMultiplierConfig
	{
		public int WinStreakMin { get; set; }

		public double ScoreMultiplier { get; set; }
	}
}
