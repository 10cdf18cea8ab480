/*
 * Reasons a chat connection ended; None is the first member, so its value is 0 and it is the
 * default.
 */
namespace ExitGames.Client.Photon.Chat {
	public enum ChatDisconnectCause {
		None,
		DisconnectByServerUserLimit,
		ExceptionOnConnect,
		DisconnectByServer,
		TimeoutDisconnect,
		Exception,
		InvalidAuthentication,
		MaxCcuReached,
		InvalidRegion,
		OperationNotAllowedInCurrentState,
		CustomAuthenticationFailed
	}
}
