/// <summary>
/// Order of successful shots: Distributed 1, First 2, Last 3; 0 has no name.
/// </summary>
public enum SuccessfulShotsOrder {
	Distributed = 1,
	First,
	Last
}
