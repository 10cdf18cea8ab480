/*
 * Abstract component through which subclasses supply the Camera for ICameraLinker.
 */
using UnityEngine;

public abstract class CameraLinker : MonoBehaviour, ICameraLinker
{
	public abstract Camera Camera { get; }
}
