/// <summary>
/// Availability states start at 1, so 0 matches no named member.
/// </summary>
public enum ShopSectionAvailabilityState {
	Available = 1,
	Unavailable,
	Hidden
}
