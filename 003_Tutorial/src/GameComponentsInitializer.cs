/*
 * Drives startup of every init component under this object. Start builds an action sequence. If
 * the app configuration file cannot be found, the sequence first requests write access to external
 * storage. It then collects the IGameInitComponent behaviours on this object and its children and
 * calls Initialize on each. IsInitialized stays false until that list exists, then is true only
 * while all of them report done.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dranera.Unity;
using Dranera.Unity.Common.Core;
using UnityEngine;
using ExecutingAction = Dranera.Unity.ExecutingAction;

public class GameComponentsInitializer : MonoBehaviour
{
    private IEnumerable<IGameInitComponent> initComponents;

    public bool IsInitialized
    {
        get
        {
            if (initComponents == null)
            {
                return false;
            }
            // With no components found, All over the empty list returns true.
            return initComponents.All(component => component.IsInitialized);
        }
    }

    private void Start()
    {
        var initActions = new List<ExecutingAction>();
        try
        {
            // Read only to learn whether the configuration file exists; the value itself is not
            // used.
            AppConfiguration configuration = ConfigurationManager<AppConfiguration>.Configuration;
        }
        catch (FileNotFoundException)
        {
            initActions.Add(new PermissionGrantAction(PermissionGranter.AndroidPermission.WRITE_EXTERNAL_STORAGE, true));
        }

        initActions.Add(new FunctionalityAction(InitializeComponents));
        var resultAction = ExecutingAction.CreateSequence(initActions);
        resultAction.Execute();
    }

    private void InitializeComponents()
    {
        initComponents = GetInitComponents();
        foreach (IGameInitComponent initComponent in initComponents)
        {
            initComponent.Initialize();
        }
    }

    private IEnumerable<IGameInitComponent> GetInitComponents()
    {
        // Includes this object's own components and, by Unity's default, only active ones.
        var components = GetComponentsInChildren<MonoBehaviour>();

        var result = new List<IGameInitComponent>();
        foreach (var component in components)
        {
            if (component is IGameInitComponent)
            {
                result.Add((IGameInitComponent)component);
            }
        }

        return result;
    }
}
