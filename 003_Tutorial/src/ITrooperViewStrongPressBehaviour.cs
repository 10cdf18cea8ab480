/// <summary>
/// Single handler for a strong press on a trooper view.
/// </summary>
public interface ITrooperViewStrongPressBehaviour {
	void HandleStrongPress();
}
