/*
 * Implements the social network contract over Google Play Games. StartInitialization decides
 * availability from configuration for the device's country code and OS, and silently restores an
 * existing session. LogIn runs platform authentication; on success it fills Player and raises
 * LoginSucceed with GooglePlayAccessData. When no login token is stored for the user, a server
 * auth code is requested first, guarded by a timeout. Authentication and auth code failures are
 * reported through ErrorOccurred; invite and group calls throw, and help notification does
 * nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Dranera.Unity;

public sealed class GooglePlaySocialNetwork : ISocialNetwork
{
	/// <summary>
	/// Seconds to wait for the server auth code before reporting a timeout error.
	/// </summary>
	private const int TOKEN_FETCHING_DELAY = 10; //seconds
	
	private MonoBehaviour contextBehaviour;
	/// <summary>
	/// Set only by StartInitialization; while false, IsLoggedIn stays false whatever the platform
	/// reports.
	/// </summary>
	private bool isGooglePlayAvailableForAndroid;
	private readonly SocialLoginTokenProvider loginTokenProvider = new SocialLoginTokenProvider();
	
	public event Action<SocialNetworkAccessData> LoginSucceed;
	public event Action<SocialNetworkErrorEventArgs> ErrorOccurred;
	
	#region Public Properties

	public SocialNetworkUser Player { get; private set; }
	
	public bool IsLoggedIn
	{
		// All three must hold: availability from configuration, platform authentication, and a
		// Player filled by a login or a session wake-up.
		get { return isGooglePlayAvailableForAndroid && this.IsPlayerLoggedInOnDevice && this.Player != null; }
	}

	public bool IsAppInstalled
	{
		get { return false; }
	}

	private bool IsPlayerLoggedInOnDevice
	{
		get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
	}
	
	#endregion
	
	public void LogIn()
	{
		Logger.Log("Google Play ### Login Started", "SOCIAL");
		PlayGamesPlatform.Instance.Authenticate(AuthorizationCompleted, false);
	}

	public void LogOut()
	{
		if (this.IsLoggedIn)
		{
			// Token deletion reads Player.Id, so it must happen before ClearCache sets Player to
			// null.
			this.loginTokenProvider.DeleteToken(this.Player.Id);
			PlayGamesPlatform.Instance.SignOut();
			ClearCache();
		}
	}

	public void Invite(string userId, string message)
	{
		throw new InvalidOperationException("Invites are not supported by Google Play Games Services");
	}
	
	public void ShowNativeInvitePopup(string title, string message)
	{
		throw new InvalidOperationException("Invites are not supported by Google Play Games Services");
	}

	public void NotifyUserAboutHelp(string userId, string message) { }

	public void CheckGroupMembership(string groupId)
	{
		throw new InvalidOperationException("Groups are not supported by Google Play Games Services");
	}

	public void JoinGroup(string groupId)
	{
		throw new InvalidOperationException("Groups are not supported by Google Play Games Services");
	}
	
	public void StartInitialization()
	{
		var gameConfigProvider = new GameConfigProvider();
		var locale = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
		var os = SystemInfo.operatingSystem;
		isGooglePlayAvailableForAndroid = gameConfigProvider.IsSocialNetworkAvailable(SocialNetworkName.GooglePlay, locale, os);
		
		if (isGooglePlayAvailableForAndroid)
		{
			if (Application.isEditor && Application.isPlaying)
			{
				// In the editor during play mode Player gets a fixed id, so IsLoggedIn can become
				// true once the platform reports authentication.
				this.Player = new SocialNetworkUser("editorUserId");
			}
			
			/*Do not log in automatically*/
			if (PlayGamesPlatform.Instance.IsAuthenticated())
			{
				// Restores Player from an already authenticated platform session without raising
				// LoginSucceed or requesting an auth code.
				SessionWokeUp(true);
			}
		}
	}
	
	private void AuthorizationCompleted(bool isAuthentificated)
	{
		if (isAuthentificated)
		{
			Logger.Log("Google Play ### Authenticated", "SOCIAL");
			var user = (PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser;
			this.Player = new SocialNetworkUser(user.id)
			{
				FirstName = user.userName,
				AvatarURL = user.AvatarURL
			};
			
			// With a stored token, login succeeds at once and GooglePlayAccessData carries a null
			// auth code; only an empty or missing token triggers the server auth code request.
			var loginToken = this.loginTokenProvider.GetToken(user.id);
			
			if (String.IsNullOrEmpty(loginToken))
			{
				GetServerAuthCode(LoginSucceeded);
			}
			else
			{
				LoginSucceeded(null);
			}
		}
		else
		{
			OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.AccessTokenReceiveFailed,
				"Authentication Failed"));
		}
	}

	private void LoginSucceeded(string serverAuthCode)
	{
		Logger.Log("Google Play ### Login Succeeded.", "SOCIAL");
		var credentials = new GooglePlayAccessData(serverAuthCode, this.Player.Id);
		OnLoginSucceed(credentials);
	}

	private void SessionWokeUp(bool isAuthentificated)
	{
		Logger.Log(String.Format("Google Play ### Trying to wake up session. Result: {0}", isAuthentificated), "SOCIAL");
		if (isAuthentificated)
		{
			var user = (PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser;
			this.Player = new SocialNetworkUser(user.id)
			{
				FirstName = user.userName,
				AvatarURL = user.AvatarURL
			};
		}
	}
	
	private void ClearCache()
	{
		this.Player = null;
	}
	
	private void GetServerAuthCode(Action<string> serverCodeGrandedCallback)
	{
		// Shared by the three steps: set true when the request starts, cleared by its callback,
		// and checked after the delay. Example: no reply within 10 seconds raises
		// AccessTokenReceiveFailed with the timeout message.
		var codeFetching = false;
		var actions = new ExecutingAction[]
		{
			new FunctionalityAction(() => {codeFetching = true; PlayGamesPlatform.Instance.GetServerAuthCode(
				(CommonStatusCodes status, string code) => {codeFetching = false; Logger.Log(string.Format("Google Play ### ServerAuthCode Received with Status {0}.", status), "SOCIAL");
				// Both a fresh and a cached code count as success; any other status raises
				// ServerAccessCodeReceiveFailed instead of calling back.
				switch (status)
				{
					case CommonStatusCodes.Success:
					case CommonStatusCodes.SuccessCached:
						serverCodeGrandedCallback.Invoke(code);
						break;
					
					default:
						OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.ServerAccessCodeReceiveFailed, String.Format("Server access code receive error: {0}", status)));
						break;
				}}); }),
			new WaitForSecondsAction(TOKEN_FETCHING_DELAY),
			new FunctionalityAction(() => {if (codeFetching){OnErrorOccurred(new SocialNetworkErrorEventArgs(SocialNetworkErrorType.AccessTokenReceiveFailed,
				"Get server code timeout"));}})
		};
		
		ExecutingAction.ExecuteSequence(actions);
	}
	
	#region Events invokers
	
	private void OnLoginSucceed(SocialNetworkAccessData data)
	{
		if (this.LoginSucceed != null)
		{
			this.LoginSucceed(data);
		}
	}
	
	private void OnErrorOccurred(SocialNetworkErrorEventArgs e)
	{
		if (this.ErrorOccurred != null)
		{
			this.ErrorOccurred(e);
		}
	}
	#endregion
	
}
