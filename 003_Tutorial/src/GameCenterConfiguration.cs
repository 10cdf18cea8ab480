/*
 * Supplies the Game Center entry's display data and connect reward. The display name is localized
 * once at construction. The reward gold is read again from the game config on every access, so it
 * follows the current config.
 */
using Dranera.Troopers;
using Dranera.Troopers.Common.Configuration.Data;

public sealed class GameCenterConfiguration : ISocialConnectionConfiguration
{
	private const string GAMECENTER_ICON_NAME = "IconGameCenter";

	private readonly SocialNetworkInfo socialNetworkInfo;

	public GameCenterConfiguration()
	{
		string name = Loc.GetTranslation("Social", "GameCenterSocialNetworkName");
		socialNetworkInfo = new SocialNetworkInfo(SocialNetworkName.GameCenter, name, GAMECENTER_ICON_NAME);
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
