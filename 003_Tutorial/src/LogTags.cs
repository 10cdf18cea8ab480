/// <summary>
/// The tags that group the client's log messages. LogTag and Tags are other names of this class.
/// </summary>
public class LogTags
{
    public const string ACTIONS_EXECUTION = "ACTIONS_EXECUTION";
    public const string ACTIONS_INITIALIZATION = "ACTIONS_INITIALIZATION";
    public const string ANALYTIC_SYSTEM = "ANALYTIC_SYSTEM";
    public const string BATTLE = "BATTLE";
    public const string CONTROLLERS = "CONTROLLERS";
    public const string NETWORKING = "NETWORKING";
    public const string POSTPROCESSOR = "POSTPROCESSOR";
    public const string SOCIAL = "SOCIAL";

    protected LogTags()
    {
    }
}
