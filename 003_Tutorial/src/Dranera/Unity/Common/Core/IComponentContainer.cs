namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// Hands out the components registered under an interface, and optionally a key.
    /// </summary>
    public interface IComponentContainer
    {
        T GetComponent<T>();

        T GetComponent<T>(string key);
    }
}
