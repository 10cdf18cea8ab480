using System;

namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// An operation that is started by Send and tells of its success through Succeeded.
    /// </summary>
    public interface IAsyncOperation<T>
    {
        event Action<T> Succeeded;

        void Send();
    }
}
