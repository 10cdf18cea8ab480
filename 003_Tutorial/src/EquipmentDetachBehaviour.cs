/*
 * Base for detach effects: subclasses implement Detach and call OnComplete, which raises Complete
 * when anyone subscribed.
 */
using System;
using UnityEngine;

public abstract class EquipmentDetachBehaviour : MonoBehaviour
{
	public event Action Complete;

	public abstract void Detach();

	protected virtual void OnComplete()
	{
		var handler = Complete;
		if (handler != null)
		{
			handler();
		}
	}
}
