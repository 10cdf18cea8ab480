/// <summary>
/// TimeSpan text formats, numbered explicitly from 1 to 4.
/// </summary>
public enum TimeSpanStringFormat {
	ShortSingleTimeComponent = 1,
	ShortCoupleTimeComponent = 2,
	ShortCoupleTimeComponentTrimmed = 3,
	LongSingleTimeComponent = 4
}
