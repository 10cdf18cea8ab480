/// <summary>
/// A battle with exactly one wave. It is built with non-multi-wave settings and always reports wave
/// 1 of 1, matching MultiWaveBattle's one-based numbering.
/// </summary>
public class SingleWaveBattle : Battle {
    public SingleWaveBattle(BattleSquadInfo playerSquadInfo, BattleSquadInfo opponentSquadInfo)
        : base(playerSquadInfo, opponentSquadInfo, new BattleSettings(isMultiWave: false))
    {
    }

    public override int CurrentWaveIndex {
        get { return 1; }
    }

    public override int WavesCount {
        get { return 1; }
    }
}
