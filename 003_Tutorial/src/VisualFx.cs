/*
 * Base component for visual effects that start when Play is called.
 */
using UnityEngine;

public abstract class VisualFx : MonoBehaviour
{
	public abstract void Play();
}
