/*
 * Runs a battle made of several consecutive waves. The base battle is built with multi-wave
 * settings, and PrepareNextWave resets the player side between waves and swaps in a new opponent
 * squad while updating which wave is current.
 */
using Dranera.Troopers.Common.Simulation;
using System;
using System.Linq;

public sealed class MultiWaveBattle : Battle {
    /// <summary>
    /// Zero-based wave position, shown one-based through CurrentWaveIndex.
    /// </summary>
    private int currentWaveIndex;
    private int totalWavesCount;

    public MultiWaveBattle(BattleSquadInfo playerSquadInfo, BattleSquadInfo opponentSquadInfo, int waveIndex, int wavesCount)
        : base(playerSquadInfo, opponentSquadInfo, new BattleSettings(isMultiWave: true))
    {
        AssertUtils.IsValidArg((waveIndex >= 0) && (waveIndex < wavesCount), "waveIndex");
        AssertUtils.IsValidArg(wavesCount > 0, "waveIndex");

        currentWaveIndex = waveIndex;
        totalWavesCount = wavesCount;
    }

    public override int CurrentWaveIndex {
        // Converts to one-based numbering: with 3 waves, waveIndex 0 reports 1 and waveIndex 2
        // reports 3.
        get { return currentWaveIndex + 1; }
    }

    public override int WavesCount {
        get { return totalWavesCount; }
    }

    public void PrepareNextWave(BattleSquadInfo opponentSquadInfo, int waveIndex, int wavesCount)
    {
        AssertUtils.NotNull(opponentSquadInfo, "opponentSquadInfo");
        AssertUtils.IsValidArg((waveIndex >= 0) && (waveIndex < wavesCount), "waveIndex");
        AssertUtils.IsValidArg(wavesCount > 0, "waveIndex");

        // Player state is reset first. If the start-position check below throws, action points and
        // targets are already reset, but the wave index and opponent squad stay as they were.
        MaxNormalizedSoldierActionPoints = Config.ActionPointsAmountPerRound;
        PlayerSquad.ResetTargets();

        if (opponentSquadInfo.DispositionObjects.Any(obj => obj.StartPosition == default(Position)))
        {
            throw new InvalidOperationException("Can't prepare next battle wave. All soldiers in the opponent squad must have start positions.");
        }

        currentWaveIndex = waveIndex;
        totalWavesCount = wavesCount;

        OpponentSquad = new BattleSquad(opponentSquadInfo.Soldiers, Camp.Defender, opponentSquadInfo.Name);
    }
}
