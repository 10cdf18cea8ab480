/// <summary>
/// Pairs a battle soldier with a friend game id, both set once at construction and read-only
/// afterwards.
/// </summary>
public class FriendReinforcementArrivedEventArgs
{
	public FriendReinforcementArrivedEventArgs(BattleSoldier battleSoldier, string friendGameId)
	{
		BattleSoldier = battleSoldier;
		FriendGameId = friendGameId;
	}

	public string FriendGameId { get; private set; }

	public BattleSoldier BattleSoldier { get; private set; }
}
