/// <summary>
/// An explorable map tile that can be pressed, blinked, highlighted on or off, and have its
/// contents hidden.
/// </summary>
public interface IMissionMapTile : IMapExplorableObject {
	void Press();
	void Blink();

	void TurnOnHighlight();
	void TurnOffHighlight();

	void HideContents();
}
