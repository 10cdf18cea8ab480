/*
 * Shows an object together with a soldier slot and, when configured, hangs it on one of the slot
 * soldier's bones. Show stores the slot, attaches, then activates the root; Hide deactivates the
 * root, returns it under this component's transform and forgets the slot. Attach reads the slot's
 * soldier view, so when a bone is chosen, Show must be called while the slot holds a soldier.
 */
using UnityEngine;

public class SoldierSlotAttachment : MonoBehaviour
{
    private enum AttachmentPoint
    {
        None,
        LeftSlotTrooperBone,
        RightSlotTrooperBone,
        HeadSlotTrooperBone,
    }

    [Tooltip("Enumeration of available attachment points. By default attachment point equals NONE wich means that attachment stay in place.")]
    [SerializeField]
    private AttachmentPoint attachTo;

    [Tooltip("Object that should be attached to attachment point.")]
    [SerializeField]
    private GameObject attachmentRoot;

    private SoldierSlot soldierSlot;

    public void Show(SoldierSlot soldierSlot)
    {
        this.soldierSlot = soldierSlot;

        Attach();
        // The root is activated only after it has been moved, so it first appears in its final
        // place.
        attachmentRoot.SetActive(true);
    }

    public void Hide()
    {
        attachmentRoot.SetActive(false);

        Detach();
        soldierSlot = null;
    }

    protected virtual void Attach()
    {
        if (attachTo != AttachmentPoint.None)
        {
            // The root's local position and rotation are zeroed so it sits exactly at the bone's
            // origin and orientation.
            Transform targetBone = GetAttachmentTransform();

            attachmentRoot.transform.parent = targetBone;
            attachmentRoot.transform.localPosition = Vector3.zero;
            attachmentRoot.transform.localRotation = Quaternion.identity;
        }
    }

    protected virtual void Detach()
    {
        // Detach reparents to this object whatever attachTo is, restoring a known rest position
        // before the slot reference is cleared.
        attachmentRoot.transform.parent = transform;
        attachmentRoot.transform.localPosition = Vector3.zero;
        attachmentRoot.transform.localRotation = Quaternion.identity;
    }

    private Transform GetAttachmentTransform()
    {
        switch (attachTo)
        {
            case AttachmentPoint.LeftSlotTrooperBone:
                return soldierSlot.SoldierView.AnimatedSoldier.Avatar.LeftSlot;

            case AttachmentPoint.RightSlotTrooperBone:
                return soldierSlot.SoldierView.AnimatedSoldier.Avatar.RightSlot;

            case AttachmentPoint.HeadSlotTrooperBone:
                return soldierSlot.SoldierView.AnimatedSoldier.Avatar.HeadBone;
        }

        // Any other value, including None, resolves to this object's own transform.
        return transform;
    }
}
