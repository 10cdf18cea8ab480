using System;

namespace Dranera.Unity.Common.Networking
{
    /// <summary>
    /// A channel to the server that tells when its connection state changes.
    /// </summary>
    public interface ICommunication
    {
        event Action<ConnectionStateChangedArgs> ConnectionStateChanged;
    }
}
