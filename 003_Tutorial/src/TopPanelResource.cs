/// <summary>
/// Top panel resources, with 1 to 3 set explicitly and GloryPoints following as 4.
/// </summary>
public enum TopPanelResource {
	Cash = 1,
	Gold = 2,
	PlayerEnergy = 3,
	GloryPoints
}
