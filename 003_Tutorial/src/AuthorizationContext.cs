/// <summary>
/// Represents a context within which authorized operations are performed.
/// </summary>
public class AuthorizationContext
{
    /// <summary>
    /// Gets the auth token.
    /// </summary>
    public static string AuthToken { get; private set; }

    /// <summary>
    /// Sets the authentication token.
    /// </summary>
    /// <param name="token">The token.</param>
    public static void SetToken(string token)
    {
        // Empty and null tokens are refused here; ResetToken is the only way to clear the token.
        AssertUtils.NotEmpty(token, "token");

        AuthToken = token;
    }

    /// <summary>
    /// Resets the authentication token.
    /// </summary>
    public static void ResetToken()
    {
        // After this, AuthToken is null until SetToken is called again.
        AuthToken = null;
    }
}
