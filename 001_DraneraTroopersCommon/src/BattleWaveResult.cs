/*
 * Outcome of a battle wave: Win 0, Lost 1, Draw 2.
 */
namespace Dranera.Troopers.Common
{
    public enum BattleWaveResult
    {
        Win,
        Lost,
        Draw
    }
}
