/*
 * Keeps references to the current and reserve ammo clip objects. It exposes one public method per
 * show or hide, and each one only sets that object's active flag.
 */
using UnityEngine;

public class ReloadingEventsListener : MonoBehaviour
{
    [SerializeField]
    private GameObject currentAmmoClipSlot;
    [SerializeField]
    private GameObject reserveAmmoClipSlot;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor. It fills the slots
    /// from the SoldierAvatar on the same object: the "Slot_Ammo" child of the right slot, and the
    /// left slot's first child. Without a SoldierAvatar it logs a warning and leaves the fields
    /// unchanged.
    /// </summary>
    public void Reset()
    {
        var avatar = GetComponent<SoldierAvatar>();
        if (avatar == null)
        {
            Debug.LogWarning("This script must be attached to a game object with SoldierAvatar script on it.");
            return;
        }
        
        currentAmmoClipSlot = avatar.RightSlot.FindChild("Slot_Ammo").gameObject;
        reserveAmmoClipSlot = avatar.LeftSlot.GetChild(0).gameObject;
    }
    
    public void ShowReserveAmmoClip()
    {
        reserveAmmoClipSlot.SetActive(true);
    }

    public void HideReserveAmmoClip()
    {
        reserveAmmoClipSlot.SetActive(false);
    }

    public void ShowCurrentAmmoClip()
    {
        currentAmmoClipSlot.SetActive(true);
    }

    public void HideCurrentAmmoClip()
    {
        currentAmmoClipSlot.SetActive(false);
    }
}
