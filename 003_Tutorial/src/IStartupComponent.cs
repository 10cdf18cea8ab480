/*
 * Asks for the server URL, given the client version and a device id.
 */
using Dranera.Unity.Common.Core;

public interface IStartupComponent {
	IAsyncOperation<ServerUrlEventArgs> GetServerUrl(string version, string deviceId);
}
