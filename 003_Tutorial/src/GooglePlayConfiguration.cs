/*
 * Supplies the Google Play entry's display data and connect reward. The display name is localized
 * once at construction. The reward gold is read again from the game config on every access, so it
 * follows the current config.
 */
using Dranera.Troopers;
using Dranera.Troopers.Common.Configuration.Data;

public sealed class GooglePlayConfiguration : ISocialConnectionConfiguration
{
	private const string GOOGLE_PLAY_ICON_NAME = "IconGooglePlay";

	private readonly SocialNetworkInfo socialNetworkInfo;

	public GooglePlayConfiguration()
	{
		string name = Loc.GetTranslation("Social", "GooglePlaySocialNetworkName");
		socialNetworkInfo = new SocialNetworkInfo(SocialNetworkName.GooglePlay, name, GOOGLE_PLAY_ICON_NAME);
	}

	public SocialNetworkInfo SocialNetworkInfo
	{
		get
		{
			return socialNetworkInfo;
		}
	}

	public int ConnectRewardGold
	{
		get
		{
			ClientGameConfig gameConfig = GameContext.GameConfig;
			return gameConfig.SocialConfig.ConnectRewardGold;
		}
	}
}
