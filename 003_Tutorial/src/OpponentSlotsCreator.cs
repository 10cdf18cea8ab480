/*
 * Keeps a growing pool of opponent soldier slots, instantiated from a prefab under a parent
 * transform. SetSoldiers empties every slot and creates only as many new slots as the list needs
 * beyond the pool. It then assigns soldiers by index and moves each filled slot onto the named
 * layer. Slots are never destroyed, so surplus ones stay empty and GetFilledSlots leaves them out.
 * Show and Hide toggle every pooled slot, empty ones included.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Opponent army soldier slot creator.
/// </summary>
public class OpponentSlotsCreator : MonoBehaviour
{
    [SerializeField]
    private Transform slotsParent;

    [SerializeField]
    private GameObject slotPrefab;

    [SerializeField]
    private Camera interactionCamera;

    private List<OpponentSoldierSlot> slots = new List<OpponentSoldierSlot>();

    /// <summary>
    /// Set template soldier to opponent soldier slots.
    /// Create slot if neccessary.
    /// </summary>
    public void SetSoldiers(IList<ISoldier> soldiers, string layer)
    {
        ClearSlots();

        // A negative difference adds nothing. With 5 pooled slots and 3 soldiers, slots 0 to 2 are
        // filled and slots 3 and 4 stay empty.
        AddSlots(soldiers.Count - slots.Count);

        for (var i = 0; i < soldiers.Count; i++)
        {
            var slot = slots[i];
            slot.SetSoldier(soldiers[i]);
            slot.transform.SetLayerRecursively(LayerMask.NameToLayer(layer));
        }
    }

    /// <summary>
    /// Gets the filled soldier slots.
    /// </summary>
    public IList<OpponentSoldierSlot> GetFilledSlots()
    {
        return slots.FindAll(slot => slot.IsTaken);
    }

    /// <summary>
    /// Clear all slots.
    /// </summary>
    public void ClearSlots()
    {
        for (var i = 0; i < slots.Count; i++)
        {
            if (slots[i].IsTaken)
            {
                slots[i].RemoveSoldier();
            }
        }
    }

    /// <summary>
    /// Show slots with soldier.
    /// </summary>
    public void Show()
    {
        for (var i = 0; i < slots.Count; i++)
        {
            slots[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hide slots.
    /// </summary>
    public void Hide()
    {
        for (var i = 0; i < slots.Count; i++)
        {
            slots[i].gameObject.SetActive(false);
        }
    }

    private void AddSlots(int slotsCount)
    {
        for (; slotsCount > 0; slotsCount--)
        {
            var slotIndex = slots.Count;
            var slot = CreateSlot(slotIndex);
            slots.Add(slot);
        }
    }

    private OpponentSoldierSlot CreateSlot(int index)
    {
        var slotGameObject = Instantiate(slotPrefab) as GameObject;
        // The prefab must carry both a HardCameraLinker and an OpponentSoldierSlot. Each new slot
        // gets the shared interaction camera, and its index becomes the object name, so the sixth
        // slot is named "5".
        var linker = slotGameObject.GetComponent<HardCameraLinker>();
        var slot = slotGameObject.GetComponent<OpponentSoldierSlot>();

        linker.SetInteractionCamera(interactionCamera);
        slot.transform.parent = slotsParent.transform;
        slot.transform.Reset();
        slotGameObject.name = string.Format("{0}", index);

        return slot;
    }
}
