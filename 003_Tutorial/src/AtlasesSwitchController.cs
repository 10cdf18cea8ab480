/*
 * On Awake, after the base singleton setup, instantiates each prefab in atlasesSwitchersPrefabs,
 * logs how many there are and asks every resulting AtlasesSwitcher to set up its atlas. In the
 * editor it skips all of this while disableInEditor is true.
 */
using System;
using UnityEngine;

public class AtlasesSwitchController : PersistentGenericSingleton<AtlasesSwitchController>
{
    public GameObject[] atlasesSwitchersPrefabs;
    public Boolean disableInEditor = true;

    protected override void Awake()
    {
        base.Awake();

        if (disableInEditor && Application.isEditor)
        {
            return;
        }

        // Every switcher is created before any SetupAtlas call runs, so each prefab must carry an
        // AtlasesSwitcher component.
        var atlasesSwitchers = new AtlasesSwitcher[atlasesSwitchersPrefabs.Length];
        for (var i = 0; i < atlasesSwitchers.Length; i++)
        {
            var asw = Instantiate(atlasesSwitchersPrefabs[i]).GetComponent<AtlasesSwitcher>();
            atlasesSwitchers[i] = asw;
        }

        Logger.Log(
            string.Format("Try switch {0} atlases.", atlasesSwitchersPrefabs.Length),
            "CONTROLLERS");
        foreach (var atlasesSwitcher in atlasesSwitchers)
        {
            atlasesSwitcher.SetupAtlas();
        }
    }
}
