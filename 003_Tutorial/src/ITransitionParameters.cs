/// <summary>
/// A settable duration and a method mapping a normalized transition time to a float.
/// </summary>
public interface ITransitionParameters {
	float Duration { get; set; }

	float EvaluateTransitionNormValue(float normTransitionTime);
}
