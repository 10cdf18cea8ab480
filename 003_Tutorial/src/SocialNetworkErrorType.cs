/// <summary>
/// Social network error kinds numbered 1 to 8, which leaves 0 without a named member.
/// </summary>
public enum SocialNetworkErrorType {
	AccessTokenReceiveFailed = 1,
	CantReceiveFriendsList,
	CantReceiveUsers,
	CantGetInfoAboutGroupMembership,
	CantJoinGroup,
	CantSendAppRequest,
	ApplicationError,
	ServerAccessCodeReceiveFailed
}
