/*
 * Social network login, logout and initialization, with the current user, a login flag, and
 * success and error events.
 */
using System;

public interface ISocialNetwork {
	event Action<SocialNetworkAccessData> LoginSucceed;
	event Action<SocialNetworkErrorEventArgs> ErrorOccurred;

	SocialNetworkUser Player { get; }
	bool IsLoggedIn { get; }

	void LogIn();
	void LogOut();
	void StartInitialization();
}
