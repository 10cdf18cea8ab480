/*
 * VisualFx base that adds Finish and started/finished events, which carry the effect itself.
 * Subclasses raise these events through the protected On methods.
 */
using System;
using UnityEngine;

public abstract class ManagedVfx : VisualFx
{
	public event Action<ManagedVfx> FxStarted;

	public event Action<ManagedVfx> FxFinished;

	public abstract void Finish();

	protected void OnFxStarted()
	{
		Action<ManagedVfx> fxStarted = FxStarted;
		if (fxStarted != null)
		{
			fxStarted(this);
		}
	}

	protected void OnFxFinished()
	{
		Action<ManagedVfx> fxFinished = FxFinished;
		if (fxFinished != null)
		{
			fxFinished(this);
		}
	}
}
