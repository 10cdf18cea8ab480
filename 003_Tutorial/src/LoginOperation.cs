using System;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Posts login data, converted to a DTO, without an auth token, and on success stores whatever
/// configs the server sent, saves the player's auth token, logs the player's name, then lets the
/// base processing build LoginSucceededEventArgs from the same response. Four login-specific API
/// error codes become AuthorizationResponseErrorEventArgs on the Failed event; all other codes go
/// to the base error handling. It derives from BaseTroopersOperation and takes no offers
/// synchronization handler, unlike the authorized operations.
/// </summary>
public sealed class LoginOperation : BaseTroopersOperation<LoginSucceededEventArgs>
{
	#region Ctor

	public LoginOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, LoginData data, string url)
		: base(webClient, operationsFailureHandler, url)
	{
		SetRequestContent(data.ToDto());
		RestRequestType = RequestType.Post;
	}

	#endregion

	#region Event Publishing

	/// <summary>
	/// Carries the server's error message and a mapped FailureReason; with no subscribers the
	/// failure is dropped silently.
	/// </summary>
	public event Action<AuthorizationResponseErrorEventArgs> Failed;

	#endregion

	#region Overridings/Methods

	protected override Type GetResponseOkObjectType()
	{
		return typeof(Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.LoginResponseDTO>);
	}

	protected override LoginSucceededEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		// The response is cast again here, so this cast and the one in ProcessResponseOk must both
		// match GetResponseOkObjectType.
		var responseContent = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.LoginResponseDTO>)responseOk).Content;
		// The player DTO is mapped to an entity, while IsAccountChanged is passed on as the server
		// sent it.
		var player = responseContent.Player.ToEntity();
		return new LoginSucceededEventArgs(player, responseContent.IsAccountChanged);
	}

	/// <summary>
	/// Side effects come first, configs then token then logging, and only then the base result, so
	/// anything the base call triggers already sees the new configs and token.
	/// </summary>
	protected override LoginSucceededEventArgs ProcessResponseOk(object response)
	{
		var loginResponse = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.LoginResponseDTO>)response).Content;

		// Each update skips a null config, leaving the config already held in GameContext
		// unchanged.
		UpdateGameConfig(loginResponse.GameConfig);
		UpdatePvEConfig(loginResponse.PvEConfig);
		UpdatePresentationConfig(loginResponse.PresentationConfig);

		// A null Player in the response would throw here, after the configs were already applied
		// but before any token is stored.
		AuthorizationContext.SetToken(loginResponse.Player.AuthToken);

		Logger.Log(string.Format("Process LOGIN operation response. Player's Name: {0}.", loginResponse.Player.Name), NetworkingLogTag);

		return base.ProcessResponseOk(response);
	}

	protected override void ProcessApiError(Dranera.Troopers.Communication.ResponseError responseError)
	{
		// The message is copied for every code, but the args are raised only in the four mapped
		// cases.
		var errorEventArgs = new AuthorizationResponseErrorEventArgs { ErrorMessage = responseError.Message };

		switch (responseError.Code)
		{
			// Each mapped code gets its own FailureReason; for example InvalidLoginRequestData
			// becomes the general InvalidRequest.
			case Dranera.Troopers.Communication.ApiErrorCode.PlayerNotFound:
				errorEventArgs.FailureReason = AuthorizationFailureReason.PlayerNotFound;
				OnFailed(errorEventArgs);
				break;
			case Dranera.Troopers.Communication.ApiErrorCode.InvalidLoginRequestSignature:
				errorEventArgs.FailureReason = AuthorizationFailureReason.InvalidRequestSignature;
				OnFailed(errorEventArgs);
				break;
			case Dranera.Troopers.Communication.ApiErrorCode.InvalidSocialLoginToken:
				errorEventArgs.FailureReason = AuthorizationFailureReason.InvalidSocialLoginToken;
				OnFailed(errorEventArgs);
				break;
			case Dranera.Troopers.Communication.ApiErrorCode.InvalidLoginRequestData:
				errorEventArgs.FailureReason = AuthorizationFailureReason.InvalidRequest;
				OnFailed(errorEventArgs);
				break;
			default:
				base.ProcessApiError(responseError);
				break;
		}
	}

	#endregion

	#region Others Methods

	private void UpdateGameConfig(Dranera.Troopers.Common.Configuration.Data.ClientGameConfig config)
	{
		if (config != null)
		{
			GameContext.SetGameConfig(config);
		}
	}

	private void UpdatePvEConfig(Dranera.Troopers.Common.Configuration.Data.ClientPvEConfig config)
	{
		if (config != null)
		{
			GameContext.SetPvEConfig(config);
		}
	}

	private void UpdatePresentationConfig(Dranera.Troopers.Common.Configuration.Data.ClientPresentationConfig config)
	{
		if (config != null)
		{
			GameContext.SetPresentationConfig(config);
		}
	}

	/// <summary>
	/// The local copy keeps the delegate from becoming null between the check and the call.
	/// </summary>
	private void OnFailed(AuthorizationResponseErrorEventArgs e)
	{
		var handler = Failed;
		if (handler != null)
		{
			handler(e);
		}
	}

	#endregion
}
