/*
 * Carries the access data a social network returned on successful sign-in, set once at
 * construction.
 */
using System;

public class SocialNetworkLoginSuccessfulEventArgs : EventArgs {
	public SocialNetworkLoginSuccessfulEventArgs(SocialNetworkAccessData accessData) {
		AccessData = accessData;
	}

	public SocialNetworkAccessData AccessData { get; private set; }
}
