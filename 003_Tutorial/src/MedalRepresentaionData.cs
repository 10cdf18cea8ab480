/// <summary>
/// Holds a medal with a required count and a stored count.
/// </summary>
public class MedalRepresentaionData
{
    #region Public properties

    public Medal Medal { get; set; }

    public int RequiredCount { get; set; }

    public int StoredCount { get; set; }

    #endregion
}
