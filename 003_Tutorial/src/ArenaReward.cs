/// <summary>
/// What a won arena battle gives: glory points to the player and score in the arena, with the win
/// streak's score multiplier that applied. A lost battle gives the empty reward.
/// </summary>
public sealed class ArenaReward
{
    public ArenaReward()
        : this(0, 0, 1f)
    {
    }

    public ArenaReward(int gloryPoints, int score, float multiplier)
    {
        GloryPoints = gloryPoints;
        Score = score;
        Multiplier = multiplier;
    }

    public int GloryPoints { get; private set; }

    public int Score { get; private set; }

    public float Multiplier { get; private set; }
}
