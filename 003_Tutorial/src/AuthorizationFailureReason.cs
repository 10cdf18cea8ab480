/// <summary>
/// Failure codes for authorization: the first four are numbered 0 to 3 implicitly, and the rest
/// explicitly 5 to 7.
/// </summary>
public enum AuthorizationFailureReason
{
    NotSpecified,
    PlayerNotFound,
    InvalidRequestSignature,
    InvalidSocialCredentials,
    DeviceAlreadyExist = 5,
    InvalidRequest = 6,
    InvalidSocialLoginToken = 7,
}
