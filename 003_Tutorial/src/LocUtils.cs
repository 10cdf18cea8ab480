/// <summary>
/// Texts of the battle screen and of the social networks.
/// </summary>
public static class LocUtils
{
    private static readonly BattleTexts battle = new BattleTexts();
    private static readonly SocialTexts social = new SocialTexts();

    public static BattleTexts Battle
    {
        get { return battle; }
    }

    public static SocialTexts Social
    {
        get { return social; }
    }

    public sealed class BattleTexts
    {
        /// <summary>
        /// The name of a battle speed mode, e.g. "x2" for mode 1.
        /// </summary>
        public string GetSpeedModeName(int speedMode)
        {
            return Loc.GetTranslation("Battle", string.Format("SpeedMode{0}", speedMode));
        }
    }

    public sealed class SocialTexts
    {
        public string GetAddConnectionMotivationText(SocialNetworkName socialNetworkName)
        {
            return Loc.GetTranslation("Social", string.Format("{0}ConnectionMotivation", socialNetworkName));
        }

        public string GetInvalidClientCredentialsMessage(SocialNetworkName socialNetworkName)
        {
            return Loc.GetFormatedTranslation("Social", "InvalidClientCredentialsMessage", GetNetworkName(socialNetworkName));
        }

        public string GetPlayerConnectedToAnotherSocialAccountMessage(SocialNetworkName socialNetworkName)
        {
            return Loc.GetFormatedTranslation("Social", "PlayerConnectedToAnotherSocialAccountMessage", GetNetworkName(socialNetworkName));
        }

        public string GetPlayerSocialAccountConnectedToAnotherArmyMessage(SocialNetworkName socialNetworkName, string socialUserName)
        {
            return Loc.GetFormatedTranslation("Social", "PlayerSocialAccountConnectedToAnotherArmyMessage", GetNetworkName(socialNetworkName), socialUserName);
        }

        private static string GetNetworkName(SocialNetworkName socialNetworkName)
        {
            return Loc.GetTranslation("Social", string.Format("{0}SocialNetworkName", socialNetworkName));
        }
    }
}
