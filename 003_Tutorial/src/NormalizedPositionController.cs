using UnityEngine;

/// <summary>
/// Controls normalized position. 
/// </summary>
public abstract class NormalizedPositionController : MonoBehaviour
{
	/// <summary>
	/// Gets or sets normalized position. Value 0 is the minimum zoom value, 1 - maximum.
	/// </summary>
	public abstract float NormalizedPosition { get; set; }

	/// <summary>
	/// Value indicating whether normalized position controller is enabled and effects position changes.
	/// </summary>
	public abstract bool IsEnabled { get; set; }
}
