/// <summary>
/// The short name of LocalizationData that the screens use.
/// </summary>
public sealed class Loc : LocalizationData
{
    private Loc()
    {
    }
}
