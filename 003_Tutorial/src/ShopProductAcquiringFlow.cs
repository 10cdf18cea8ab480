/*
 * Base for an acquiring flow: subclasses implement StartAcquiring and report the outcome through
 * the success or failure event.
 */
using System;

public abstract class ShopProductAcquiringFlow {
	public event Action AcquireSucceeded;
	public event Action AcquireFailed;

	public abstract void StartAcquiring();
	protected void OnAcquireSucceeded() {
		if (AcquireSucceeded != null) {
			AcquireSucceeded();
		}
	}
	protected void OnAcquireFailed() {
		if (AcquireFailed != null) {
			AcquireFailed();
		}
	}
}
