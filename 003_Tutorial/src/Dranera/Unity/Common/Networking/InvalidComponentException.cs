using System;

namespace Dranera.Unity.Common.Networking
{
    /// <summary>
    /// Thrown when a component is registered under an interface it does not implement, or asked
    /// for and not registered.
    /// </summary>
    public sealed class InvalidComponentException : Exception
    {
        public InvalidComponentException(string message)
            : base(message)
        {
        }
    }
}
