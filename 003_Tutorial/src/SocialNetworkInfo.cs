/*
 * Describes a social network for display; ConnectionMotivationText is fetched from localization on
 * every read rather than stored.
 */
using UnityEngine;

public sealed class SocialNetworkInfo
{
	public SocialNetworkInfo(SocialNetworkName name, string localizedName, string iconName)
	{
		Name = name;
		LocalizedName = localizedName;
		IconName = iconName;
	}

	public SocialNetworkName Name { get; private set; }
	
	public string LocalizedName { get; private set; }

	public string IconName { get; private set; }

	public string ConnectionMotivationText
	{
		get { return LocUtils.Social.GetAddConnectionMotivationText(Name); }
	}
}
