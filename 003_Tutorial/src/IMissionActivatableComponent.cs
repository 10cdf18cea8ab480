/// <summary>
/// A mission part that Activate switches on and Deactivate switches off.
/// </summary>
public interface IMissionActivatableComponent {
	void Activate();
	void Deactivate();
}
