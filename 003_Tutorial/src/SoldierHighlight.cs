/*
 * Turns a button click into a HighlightTap event that carries the soldier identity given to
 * Initialize. The click is hooked in Awake, so a click before Initialize reports the field's unset
 * value.
 */
using System;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class SoldierHighlight : MonoBehaviour
{
    [SerializeField]
    private UIEventButton button;
    private SoldierIdentity targetSoldierIdentity;

    public event Action<SoldierIdentity> HighlightTap;

    private void Awake()
    {
        button.Click += Button_Click;
    }

    public void Initialize(SoldierIdentity soldierIdentity)
    {
        targetSoldierIdentity = soldierIdentity;
    }

    private void Button_Click()
    {
        OnHighlightTap(targetSoldierIdentity);
    }

    private void OnHighlightTap(SoldierIdentity e)
    {
        var handler = HighlightTap;
        if (handler != null)
        {
            handler(e);
        }
    }
}
