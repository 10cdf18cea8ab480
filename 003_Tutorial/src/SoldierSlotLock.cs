/*
 * Base for components that decide whether a soldier slot counts as locked.
 */
using UnityEngine;

public abstract class SoldierSlotLock : MonoBehaviour
{

    public abstract bool IsLocked { get; }
}
