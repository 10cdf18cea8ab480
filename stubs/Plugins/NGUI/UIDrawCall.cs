// Stand-in for NGUI: UIDrawCall; only its clipping kinds are read (nothing is drawn).
/// <summary>
/// The draw call of a panel; here only the kinds of clipping that a panel can have.
/// </summary>
public static class UIDrawCall
{
    public enum Clipping
    {
        None,
        TextureMask,
        SoftClip,
        ConstrainButDontClip,
    }
}
