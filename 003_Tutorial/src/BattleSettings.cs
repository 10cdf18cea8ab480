/// <summary>
/// How a battle is shown: a multi-wave battle brings its next opponent squad in after each wave.
/// </summary>
public sealed class BattleSettings
{
    public BattleSettings(bool isMultiWave)
    {
        IsMultiwaveBattle = isMultiWave;
    }

    public bool IsMultiwaveBattle { get; private set; }
}
