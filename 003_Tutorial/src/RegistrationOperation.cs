using System;
using Dranera.Unity.Common.Networking.Rest;

/// <summary>
/// Posts registration data, converted to a DTO, without an auth token, and on success stores any
/// configs the server sent, saves the new player's auth token, logs the army name, then lets the
/// base processing build RegistrationSucceededEventArgs. Three registration-specific API error
/// codes become AuthorizationResponseErrorEventArgs on the Failed event; other codes go to the base
/// error handling. It takes no offers synchronization handler, unlike the authorized operations.
/// </summary>
public sealed class RegistrationOperation : BaseTroopersOperation<RegistrationSucceededEventArgs>
{
	#region Ctor

	public RegistrationOperation(IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, string url, RegistrationData data)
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
		return typeof(Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.RegistrationResponseDTO>);
	}

	protected override void ProcessApiError(Dranera.Troopers.Communication.ResponseError responseError)
	{
		// The message is copied for every code, but the args are raised only in the three mapped
		// cases.
		var errorEventArgs = new AuthorizationResponseErrorEventArgs { ErrorMessage = responseError.Message };

		switch (responseError.Code)
		{
			// For example InvalidRegisterRequestSignature maps to the same InvalidRequestSignature
			// reason as the login signature error, so listeners cannot tell the two operations
			// apart by reason alone.
			case Dranera.Troopers.Communication.ApiErrorCode.InvalidRegisterRequestSignature:
				errorEventArgs.FailureReason = AuthorizationFailureReason.InvalidRequestSignature;
				OnFailed(errorEventArgs);
				break;
			case Dranera.Troopers.Communication.ApiErrorCode.InvalidRegisterRequestData:
				errorEventArgs.FailureReason = AuthorizationFailureReason.InvalidRequest;
				OnFailed(errorEventArgs);
				break;
            case Dranera.Troopers.Communication.ApiErrorCode.DeviceAlreadyExist:
                errorEventArgs.FailureReason = AuthorizationFailureReason.DeviceAlreadyExist;
			    OnFailed(errorEventArgs);
			    break;
			default:
				base.ProcessApiError(responseError);
				break;
		}
	}

	protected override RegistrationSucceededEventArgs GetSucceededArgs(Dranera.Troopers.Communication.ResponseOk responseOk)
	{
		// This cast and the one in ProcessResponseOk must both match GetResponseOkObjectType.
		var responseContent = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.RegistrationResponseDTO>)responseOk).Content;
		var player = responseContent.Player.ToEntity();
		// GameConfig is passed on even when null, whereas ProcessResponseOk skips storing a null
		// one.
		return new RegistrationSucceededEventArgs(player, responseContent.GameConfig);
	}

	/// <summary>
	/// Configs, token and logging come before the base call, so anything that call triggers already
	/// sees them.
	/// </summary>
	protected override RegistrationSucceededEventArgs ProcessResponseOk(object response)
	{
		var registrationResponse = ((Dranera.Troopers.Communication.ResponseOk<Dranera.Troopers.Communication.DataTransferObjects.RegistrationResponseDTO>)response).Content;

		// A null config is skipped, keeping what GameContext already holds.
		UpdateGameConfig(registrationResponse.GameConfig);
		UpdatePvEConfig(registrationResponse.PvEConfig);
		UpdatePresentationConfig(registrationResponse.PresentationConfig);

		// A null Player would throw here, after configs were stored but before the token is set.
		AuthorizationContext.SetToken(registrationResponse.Player.AuthToken);

		Logger.Log(string.Format("Process REGISTRATION operation response. ArmyName: {0}.", registrationResponse.Player.Name), NetworkingLogTag);

		return base.ProcessResponseOk(response);
	}

	#endregion

	#region Others Methods

	private void OnFailed(AuthorizationResponseErrorEventArgs e)
	{
		// The local copy keeps the delegate from becoming null between the check and the call.
		var handler = Failed;
		if (handler != null)
		{
			handler(e);
		}
	}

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

	#endregion
}
