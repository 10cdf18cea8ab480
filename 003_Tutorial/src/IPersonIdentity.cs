/// <summary>
/// A person's game id, name and country, all as strings.
/// </summary>
public interface IPersonIdentity {
	string GameId { get; }
	string Name { get; }
	string Country { get; }
}
