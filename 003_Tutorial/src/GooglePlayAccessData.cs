/*
 * Google Play credentials: user id plus a server auth code, which may be null.
 */
using UnityEngine;

public class GooglePlayAccessData : SocialNetworkAccessData
{
	public GooglePlayAccessData(string serverAuthCode, string userId)
		: base(userId)
	{
		this.ServerAuthCode = serverAuthCode;
	}

	public string ServerAuthCode { get; private set; }
}
