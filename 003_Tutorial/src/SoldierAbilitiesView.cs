/*
 * Shows a list of soldier abilities using a pool of views that grows on demand. Every Setup hides
 * all pooled views, then fills and shows one view per ability, instantiating the prefab under
 * viewsPivot when the pool is too short.
 */
using Dranera.Troopers.Common;

using System.Collections.Generic;

using UnityEngine;

public sealed class SoldierAbilitiesView : MonoBehaviour
{
    [Tooltip("Array of views visualizing soldier ability.")]
    [SerializeField]
    private List<SoldierAbilityView> abilityViews;

    [Tooltip("Parent game object for all ability views.")]
    [SerializeField]
    private GameObject viewsPivot;

    [Tooltip("Prefab of the view visualizing soldier's ability.")]
    [SerializeField]
    private GameObject abilityViewPrefab;

    public void Setup(IList<SoldierAbility> abilities)
    {
        HideAllViews();

        for (int i = 0; i < abilities.Count; i++)
        {
            SoldierAbilityView soldierAbilityView = GetAbiltiyView(i);
            soldierAbilityView.Setup(abilities[i]);
            soldierAbilityView.gameObject.SetActive(true);
        }
    }

    private void HideAllViews()
    {
        foreach (var soldierAbilityView in abilityViews)
        {
            soldierAbilityView.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Views created here are added to abilityViews, so the pool only grows. With 2 pooled views
    /// and 3 abilities a third view is created, and a later Setup with 1 ability hides all three
    /// and shows the first.
    /// </summary>
    private SoldierAbilityView GetAbiltiyView(int index)
    {
        if (index < abilityViews.Count)
        {
            return abilityViews[index];
        }

        return CreateAbilityView();
    }

    private SoldierAbilityView CreateAbilityView()
    {
        var abilityViewGameObject = NGUITools.AddChild(viewsPivot, abilityViewPrefab);
        var abilityView = abilityViewGameObject.GetComponent<SoldierAbilityView>();

        abilityViewGameObject.transform.Reset(true);
        abilityViews.Add(abilityView);

        return abilityView;
    }
}
