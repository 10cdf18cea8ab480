/*
 * Raises a Collided event with the entering collider whenever Unity reports a trigger entry.
 */
using System;
using UnityEngine;

public sealed class CollisionTrigger : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		OnCollided(other);
	}
	
	public event Action<Collider> Collided;

	private void OnCollided(Collider collider)
	{
		Action<Collider> action = Collided;
		if (action != null)
		{
			action(collider);
		}
	}
}
