/*
 * Equipment piece that hands detaching to its serialized EquipmentDetachBehaviour. It re-raises
 * that behaviour's Complete as DetachComplete, passing itself so listeners know which piece
 * finished.
 */
using System;
using UnityEngine;

public class SoldierDetachableEquipment : MonoBehaviour
{
    public event Action<SoldierDetachableEquipment> DetachComplete;

    [SerializeField]
    private EquipmentDetachBehaviour detachBehaviour;

    [SerializeField]
    private SoldierDetachableEquipmentType type;

    public SoldierDetachableEquipmentType Type
    {
        get
        {
            return type;
        }
    }

    private void Start()
    {
        // Subscribed in Start and removed in OnDestroy; a completion raised before Start is not
        // forwarded.
        detachBehaviour.Complete += DetachBehaviour_Complete;
    }

    private void OnDestroy()
    {
        detachBehaviour.Complete -= DetachBehaviour_Complete;
    }

    private void DetachBehaviour_Complete()
    {
        OnDetachComplete();
    }

    public virtual void Detach()
    {
        detachBehaviour.Detach();
    }

    private void OnDetachComplete()
    {
        var handler = DetachComplete;
        if (handler != null)
        {
            handler(this);
        }
    }
}
