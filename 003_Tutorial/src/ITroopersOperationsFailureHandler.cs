/*
 * Adds handlers for a new client version, unauthorized errors and unknown API errors to the base
 * failure handler.
 */
using Dranera.Unity.Common.Networking.Rest;

public interface ITroopersOperationsFailureHandler : IBaseOperationsFailureHandler {
	void HandleNewClientVersionIsAvailable();
	void HandleUnauthorizedError();
	void HandleUnkownApiError();
}
