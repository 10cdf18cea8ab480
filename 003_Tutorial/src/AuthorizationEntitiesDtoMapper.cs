/*
 * Builds the request objects that the authorization operations send for registration, login and
 * social network connection. Registration and login first build a typed request in a private
 * helper, then store a signature computed by SecurityHelper.SignData from the request's Data.
 * Social connection picks a request subtype from the runtime type of the access data and is not
 * signed. Login and connection requests differ by platform subtype (Google Play or Game Center),
 * while device, bundle, version and store fields come straight from the input data.
 */
using System;
using Dranera.Troopers.Communication.DataTransferObjects;

/// <summary>
/// Represents a mapper for authorization entities.
/// </summary>
public static class AuthorizationEntitiesDtoMapper
{
    #region Public methods

    /// <summary>
    /// Maps <see cref="RegistrationData"/> instance to dto.
    /// </summary>
    /// <param name="registrationData">Data used for player registration.</param>
    /// <returns>Dto object.</returns>
    public static object ToDto(this RegistrationData registrationData)
    {
        // Null input fails here, before the helper repeats the same check under its own parameter
        // name.
        AssertUtils.NotNull(registrationData, "registrationData");

        var dto = GetRegisterRequestDto(registrationData);

        // The signature is set on the finished request, after all fields have been copied by the
        // helper.
        dto.Signature = SecurityHelper.SignData(dto.Data);

        return dto;
    }

    /// <summary>
    /// Maps <see cref="LoginData"/> instance to dto.
    /// </summary>
    /// <param name="loginData">Data used to login.</param>
    /// <returns>Dto object.</returns>
    public static object ToDto(this LoginData loginData)
    {
        AssertUtils.NotNull(loginData, "loginData");

        var dto = GetLoginRequestDto(loginData);

        dto.Signature = SecurityHelper.SignData(dto.Data);

        return dto;
    }

    /// <summary>
    /// Maps <see cref="SocialNetworkAccessData"/> instance to dto.
    /// </summary>
    /// <param name="data">Data used to login.</param>
    /// <returns>Dto object.</returns>
    public static object ToDto(this SocialNetworkAccessData data)
    {
        AssertUtils.NotNull(data, "data");

        // Every branch below either assigns a request or throws, so dto is never null when
        // SocialId is set.
        SocialConnectRequestDTO dto = null;

        // The runtime type decides the request subtype; any other SocialNetworkAccessData subclass
        // reaches the throw.
        if(data is GooglePlayAccessData)
        {
            dto = new GoogleConnectRequestDTO
            {
                AuthCode = ((GooglePlayAccessData)data).ServerAuthCode
            };
        }
        else if(data is GameCenterAccessData)
        {
            var gameCenterAccessData = (GameCenterAccessData)data;

            dto = new GameCenterConnectRequestDTO
            {
                GameCenterSignature = gameCenterAccessData.GameCenterSignature,
                SignatureTimestamp = gameCenterAccessData.SignatureTimestamp,
                PublicKeyUrl = gameCenterAccessData.PublicKeyUrl,
                Salt = gameCenterAccessData.Salt,
            };
        }
        else
        {
            throw new NotSupportedException("Login does not implemented for current access data");
        }

        // SocialId is shared by both subtypes, so it is set once after the branch.
        dto.SocialId = data.UserId;

        return dto;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Maps <see cref="RegistrationData"/> instance to dto RegisterRequestDTO type.
    /// </summary>
    /// <param name="data">Data used for player registration.</param>
    /// <returns>Dto object.</returns>
    private static RegisterRequestDTO GetRegisterRequestDto(RegistrationData data)
    {
        AssertUtils.NotNull(data, "data");

        // StoreIdentity is sent as ApplicationStore, the same mapping the login request uses.
        var basicRequestDTO = new RegisterRequestDTO
        {
            Name = data.Name,
            Country = data.Country,
            DeviceId = data.DeviceId,
            BundleId = data.BundleId,
            ClientVersion = data.ClientVersion,
            GameConfigVersion = data.GameConfigVersion,
            PvEConfigVersion = data.PvEConfigVersion,
            PresentationConfigVersion = data.PresentationConfigVersion,
            PushWooshHardwareId = data.PushWooshHardwareId,
            ApplicationStore = data.StoreIdentity
        };

        return basicRequestDTO;
    }

    /// <summary>
    /// Maps <see cref="LoginData"/> instance to dto LoginRequestDTO type.
    /// </summary>
    /// <param name="data">Data used to login.</param>
    /// <returns>Dto object.</returns>
    private static LoginRequestDTO GetLoginRequestDto(LoginData data)
    {
        AssertUtils.NotNull(data, "data");

        // This plain request is kept when the data is neither Google Play nor Game Center login
        // data; it then carries only the shared fields set at the end.
        var basicRequestDTO = new LoginRequestDTO();

        if(data is GooglePlayLoginData)
        {
            var googlePlayLoginData = (GooglePlayLoginData)data;
            // A null or empty LoginToken selects the first-login form with AuthCode; otherwise the
            // stored token is sent instead of the auth code.
            if(string.IsNullOrEmpty(googlePlayLoginData.LoginToken))
            {
                basicRequestDTO = new GoogleLoginRequestDTO
                {
                    SocialId = googlePlayLoginData.SocialNetworkPlayerId,
                    AuthCode = googlePlayLoginData.AuthCode,
                };
            }
            else
            {
                basicRequestDTO = new GoogleLoginRequestDTO
                {
                    SocialId = googlePlayLoginData.SocialNetworkPlayerId,
                    LoginToken = googlePlayLoginData.LoginToken,
                };
            }
        }
        else if(data is GameCenterLoginData)
        {
            var gameCenterLoginData = (GameCenterLoginData)data;
            // As for Google Play, a missing token selects the form with the Game Center signature,
            // public key URL, salt and timestamp, and a present token replaces all four.
            if(string.IsNullOrEmpty(gameCenterLoginData.LoginToken))
            {
                basicRequestDTO = new GameCenterLoginRequestDTO
                {
                    SocialId = gameCenterLoginData.SocialNetworkPlayerId,
                    GameCenterSignature = gameCenterLoginData.GameCenterSignature,
                    PublicKeyUrl = gameCenterLoginData.PublicKeyUrl,
                    Salt = gameCenterLoginData.Salt,
                    SignatureTimestamp = gameCenterLoginData.SignatureTimestamp,
                };
            }
            else
            {
                basicRequestDTO = new GameCenterLoginRequestDTO
                {
                    SocialId = gameCenterLoginData.SocialNetworkPlayerId,
                    LoginToken = gameCenterLoginData.LoginToken,
                };
            }
        }

        // The shared fields are copied for every login type, including the plain request, after
        // the subtype has been chosen.
        basicRequestDTO.DeviceId = data.DeviceId;
        basicRequestDTO.BundleId = data.BundleId;
        basicRequestDTO.ClientVersion = data.ClientVersion;
        basicRequestDTO.GameConfigVersion = data.GameConfigVersion;
        basicRequestDTO.PvEConfigVersion = data.PvEConfigVersion;
        basicRequestDTO.PresentationConfigVersion = data.PresentationConfigVersion;
        basicRequestDTO.PushWooshHardwareId = data.PushWooshHardwareId;
        basicRequestDTO.ApplicationStore = data.StoreIdentity;

        return basicRequestDTO;
    }

    #endregion
}
