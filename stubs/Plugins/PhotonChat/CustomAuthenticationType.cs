// Photon Chat type (from the client's tree, compiled here because AuthenticationValues uses it).
namespace ExitGames.Client.Photon.Chat {
	public enum CustomAuthenticationType : byte {
		Custom = 0,
		Steam = 1,
		Facebook = 2,
		/// <summary>
		/// The enum is backed by byte, so None uses byte.MaxValue, which is 255.
		/// </summary>
		None = byte.MaxValue
	}
}
