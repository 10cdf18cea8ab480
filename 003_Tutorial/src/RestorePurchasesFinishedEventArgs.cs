/*
 * Event arguments reporting whether an in-app purchase restore succeeded.
 */
using System;

public sealed class RestorePurchasesFinishedEventArgs : EventArgs {
	public bool IsSucceeded {get; private set;}

	public RestorePurchasesFinishedEventArgs(bool isSucceded) {
		IsSucceeded = isSucceded;
	}
}
