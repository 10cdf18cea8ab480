/*
 * Login, registration and social-network connection as async operations, each with its own
 * succeeded event-args type.
 */
using Dranera.Unity.Common.Core;

public interface IAuthorizationComponent
{
    IAsyncOperation<LoginSucceededEventArgs> Login(LoginData data);

    IAsyncOperation<RegistrationSucceededEventArgs> Registration(RegistrationData data);

    IAsyncOperation<ConnectSocialNetworkEventArgs> ConnectToSocialNetwork(SocialNetworkAccessData data);
}
