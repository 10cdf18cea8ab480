/// <summary>
/// Social network info plus the gold reward for connecting.
/// </summary>
public interface ISocialConnectionConfiguration {
	SocialNetworkInfo SocialNetworkInfo { get; }
	int ConnectRewardGold { get; }
}
