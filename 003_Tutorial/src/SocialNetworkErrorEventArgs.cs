/// <summary>
/// Error report from a social network that carries an error category and a message, both fixed at
/// construction.
/// </summary>
public class SocialNetworkErrorEventArgs
{
  public SocialNetworkErrorEventArgs(SocialNetworkErrorType errorType, string errorMessage)
  {
    ErrorType = errorType;
    ErrorMessage = errorMessage;
  }

  public SocialNetworkErrorType ErrorType { get; private set; }

  public string ErrorMessage { get; private set; }
}
