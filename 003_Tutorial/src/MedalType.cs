/// <summary>
/// Medal kinds Common, Special and Alpha, with Common at 0.
/// </summary>
public enum MedalType {
	Common,
	Special,
	Alpha,
}
