/// <summary>
/// Single method that logs a screen given its name string.
/// </summary>
public interface IScreenLogger {
	void LogScreen(string screenName);
}
