/// <summary>
/// Supported languages; En is set to default(int), which is 0, and the rest run from 1 to 6.
/// </summary>
public enum LocLang {
	En = default(int),
	Ru = 1,
	De = 2,
	It = 3,
	Es = 4,
	Fr = 5,
	Pt = 6,
}
