/// <summary>
/// Visualizable reward parts, from Gold at 1 to ArenaScore at 6.
/// </summary>
public enum VisualizableRewardComponent {
	Gold = 1,
	Cash,
	InventoryItems,
	Experience,
	GloryPoints,
	ArenaScore
}
