namespace Dranera.Troopers.Communication
{
    // These codes are used in the server for sending chat login result in custom event.
    // The fact is, that standard chat login result codes have collisions (because they are from different scopes).
    // To solve this, we need our own codes.
    public enum PhotonChatLoginResultCode
    {
        /// <summary>
        /// The values go from 0 upward in order, so members may only be added at the end.
        /// </summary>
        AuthenticationIncomplete = 0,
        Success,
        InvalidCredentials,
        InvalidParameters
    }
}
