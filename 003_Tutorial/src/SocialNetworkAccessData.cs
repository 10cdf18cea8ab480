/*
 * Base for login credentials; holds only the network user id.
 */
using UnityEngine;

public abstract class SocialNetworkAccessData
{
	protected SocialNetworkAccessData(string userId)
	{
		UserId = userId;
	}

	public string UserId { get; private set; }
}
