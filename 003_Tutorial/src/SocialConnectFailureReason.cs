/// <summary>
/// Reasons a social connect failed; NotSpecified is 0, the default.
/// </summary>
public enum SocialConnectFailureReason {
	NotSpecified,
	InvalidSocialCredentials,
	SocialAccountConnectedToAnotherArmy,
	ArmyAlreadyConnected,
	SocialExternalError
}
