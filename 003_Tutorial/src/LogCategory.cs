/// <summary>
/// Log tags of the start-up initialisation components.
/// </summary>
public static class LogCategory
{
    public const string AndroidStartup = "ANDROID_STARTUP";
    public const string Social = LogTags.SOCIAL;
}
