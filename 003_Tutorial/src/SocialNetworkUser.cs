/*
 * Network user profile: Id is fixed at construction, while name and avatar are settable, so the
 * id-only constructor leaves them null until assigned.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialNetworkUser
{
	public SocialNetworkUser(string id, string firstName, string lastName, string avatarUrl)
	{
		Id = id;
		FirstName = firstName;
		LastName = lastName;
		AvatarURL = avatarUrl;
	}

	public SocialNetworkUser(string id)
	{
		Id = id;
	}

	public string Id { get; private set; }
	public string FirstName { get; set; }
	public string LastName { get; set; }
	public string AvatarURL { get; set; }
}
