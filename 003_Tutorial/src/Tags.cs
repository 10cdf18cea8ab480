/// <summary>
/// Another name of LogTags, used by the battle flow.
/// </summary>
public sealed class Tags : LogTags
{
    private Tags()
    {
    }
}
