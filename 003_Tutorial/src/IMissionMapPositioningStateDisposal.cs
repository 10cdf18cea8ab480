/// <summary>
/// Single-method contract for deleting a stored map positioning state.
/// </summary>
public interface IMissionMapPositioningStateDisposal {
	void DeleteState();
}
