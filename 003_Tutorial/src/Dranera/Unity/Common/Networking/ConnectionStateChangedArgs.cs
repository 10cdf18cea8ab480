namespace Dranera.Unity.Common.Networking
{
    /// <summary>
    /// Arguments of ICommunication.ConnectionStateChanged.
    /// </summary>
    public sealed class ConnectionStateChangedArgs
    {
    }
}
