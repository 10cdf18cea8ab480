/*
 * Registry of communication components looked up by interface. Registration checks that the
 * instance implements the given interface and stores it under the interface's Name, optionally
 * combined with a key. The explicit IComponentContainer.GetComponent methods rebuild the same
 * string to fetch and cast the component. Unkeyed and keyed entries use different strings, so one
 * interface can be registered both ways at once.
 */
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking;
using System;
using System.Collections.Generic;

public class ServerCommunication : ICommunication, IComponentContainer
{
    /// <summary>
    /// Format for keyed entries, e.g. interface IShopComponent with key "b" gives
    /// "IShopComponent+b".
    /// </summary>
    const string KEY_MASK = "{0}+{1}";

    private readonly Dictionary<string, object> components = new Dictionary<string, object>();
    
    public ServerCommunication()
    {
    }

    public event Action<ConnectionStateChangedArgs> ConnectionStateChanged;

    public void RegisterComponent(object component, Type componentInterface)
    {
        AssertUtils.NotNull(component, "component");
        AssertUtils.NotNull(componentInterface, "componentInterface");
        if (!componentInterface.IsInstanceOfType(component))
        {
            throw new InvalidComponentException(string.Format("Provided instance of component does not implement '{0}' interface.", componentInterface));
        }

        // Registering under the same interface name again replaces the earlier component rather
        // than throwing.
        components[componentInterface.Name] = component;
    }

    public void RegisterComponent(object component, Type componentInterface, string key)
    {
        AssertUtils.NotNull(component, "component");
        AssertUtils.NotNull(componentInterface, "componentInterface");
        if (!componentInterface.IsInstanceOfType(component))
        {
            throw new InvalidComponentException(string.Format("Provided instance of component does not implement '{0}' interface.", componentInterface));
        }

        components[string.Format(KEY_MASK, componentInterface.Name, key)] = component;
    }

    T IComponentContainer.GetComponent<T>()
    {
        // A missing registration throws InvalidComponentException instead of returning null or a
        // default.
        if (!components.ContainsKey(typeof(T).Name))
        {
            throw new InvalidComponentException(string.Format("Component interface {0} was not registered.", typeof(T)));
        }
        return (T)components[typeof(T).Name];
    }

    T IComponentContainer.GetComponent<T>(string key)
    {
        string componentKey = string.Format(KEY_MASK, typeof(T).Name, key);
        if (!components.ContainsKey(componentKey))
        {
            throw new InvalidComponentException(string.Format("Component interface {0} with key {1} was not registered.", typeof(T), key));
        }
        return (T)components[componentKey];
    }
}
