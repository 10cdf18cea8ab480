/*
 * Asset holding one AnimationCurve, so the curve can be shared by reference and sampled with
 * Evaluate.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class SerializedAnimationCurve : ScriptableObject
{
	[SerializeField]
	private AnimationCurve curve;

	public AnimationCurve Curve
	{
		get
		{
			return curve;
		}
	}

	public float Evaluate(float t)
	{
		return curve.Evaluate(t);
	}
}
