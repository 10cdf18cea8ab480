/// <summary>
/// Another name of LogTags, used by the battle actions.
/// </summary>
public sealed class LogTag : LogTags
{
    private LogTag()
    {
    }
}
