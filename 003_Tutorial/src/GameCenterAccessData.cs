/*
 * Game Center login credentials: the user id plus the identity-verification signature, public key
 * URL, salt and timestamp, stored unchanged and read-only after construction.
 */
using UnityEngine;

public class GameCenterAccessData : SocialNetworkAccessData
{
	public GameCenterAccessData(string userId, string signature, string publicKeyUrl, string salt, ulong timestamp)
		: base(userId)
	{
		this.GameCenterSignature = signature;
		this.PublicKeyUrl = publicKeyUrl;
		this.Salt = salt;
		this.SignatureTimestamp = timestamp;
	}

	public string GameCenterSignature { get; private set; }
	public string PublicKeyUrl { get; private set; }
	public string Salt { get; private set; }
	public ulong SignatureTimestamp { get; private set; }
}
