namespace Dranera.Troopers.Communication
{
    // These codes are used in the server for sending chat event result in custom event.
    // The fact is, that standard chat event result codes have collisions (because they are from different scopes).
    // To solve this, we need our own codes.
    public enum PhotonChatResultCode
    {
        /// <summary>
        /// The values go from 0 upward in order, so members may only be added at the end.
        /// </summary>
        Ok = 0,
        RequestNotAuthenticated,
        InvalidRequestData,
        ChannelDoesNotExist
    }
}
