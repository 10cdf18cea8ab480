/*
 * Forwards Show and Hide to every configured attachment in array order, letting a slot treat a
 * group of attachments as one.
 */
using UnityEngine;

public class SoldierSlotAttachments : MonoBehaviour
{

    [Tooltip("Array of soldier slot attachments.")]
    [SerializeField]
    private SoldierSlotAttachment[] soldierSlotAttachments;

    public void Show(SoldierSlot soldierSlot)
    {
        foreach (var slotAttachment in soldierSlotAttachments)
        {
            slotAttachment.Show(soldierSlot);
        }
    }

    public void Hide()
    {
        foreach (var slotAttachment in soldierSlotAttachments)
        {
            slotAttachment.Hide();
        }
    }
}
