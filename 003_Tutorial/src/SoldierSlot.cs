/*
 * Holds one soldier view in the base scene, parents it under the soldier pivot and exposes camera
 * and soldier pivots for selection. Taps on the linked interactive object raise Selected.
 * Tappability follows occupancy, because the SoldierView setter turns the tap object on when a
 * view is present and off when the slot is empty. PlaceSoldier and RemoveSoldier raise
 * SoldierPlaced and SoldierRemoved after the state change, and subclasses override those two to
 * add per-slot behavior.
 */
using Dranera.Utils.Unity;
using Dranera.Utils.Unity.Editor;
using System;
using UnityEngine;

public class SoldierSlot : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Slot settings.")]
    private SlotSettings slotSettings;

    [SerializeField]
    [Tooltip("Reference to the object which handles interaction with the slot.")]
    private TapInteractiveObject interactiveObject;

    [SerializeField]
    [Tooltip("Pivot for the environment camera, when slot is selected.")]
    private Transform camPivot;

    [SerializeField]
    [Tooltip("Pivot for the soldier placed in the slot.")]
    private Transform soldierPivot;

    [Tooltip("Object providing functionality to define if the slot must be considered locked.")]
    [OptionalProperty]
    [SerializeField]
    private SoldierSlotLock slotLock;

    private PlayerAnimatedSoldierView soldierView;

    public event Action<SoldierSlot> Selected;

    public event Action SoldierPlaced;

    public event Action SoldierRemoved;

    public SlotSettings SlotSettings
    {
        get
        {
            return slotSettings;
        }
    }

    public PivotInfo CameraPivot
    {
        get
        {
            // A new PivotInfo is built from the transform on each read, so it follows the
            // transform's current placement.
            return new PivotInfo(camPivot);
        }
    }

    public Transform SoldierPivot
    {
        get
        {
            return soldierPivot;
        }
    }

    public PlayerAnimatedSoldierView SoldierView
    {
        get
        {
            return soldierView;
        }

        private set
        {
            soldierView = value;
            // Tying interactivity to this setter means every path that changes the view also
            // updates whether the slot can be tapped.
            SetInteractive(!IsEmpty);
        }
    }

    public bool IsEmpty
    {
        get
        {
            return SoldierView == null;
        }
    }

    public bool IsLocked
    {
        get
        {
            // A missing lock component counts as unlocked.
            return slotLock && slotLock.IsLocked;
        }
    }

    public SoldierDispositionInfo DispositionInfo
    {
        get
        {
            // Empty slots still supply both pivots, with a null soldier passport.
            if (IsEmpty)
            {
                return new SoldierDispositionInfo(null, new PivotInfo(soldierPivot), CameraPivot);
            }
            return new SoldierDispositionInfo(SoldierView.Soldier, new PivotInfo(soldierPivot), CameraPivot);
        }
    }

    protected virtual void Start()
    {
        interactiveObject.Tap += InteractiveObject_Tap;
        // Sets the initial tappable state, since the setter may not have run before Start.
        SetInteractive(!IsEmpty);
    }

    public virtual void PlaceSoldier(PlayerAnimatedSoldierView soldierView)
    {
        SoldierView = soldierView;
        // Parenting comes after the view is stored because SetupSoldierTransform reads the field.
        SetupSoldierTransform();

        OnSoldierPlaced();
    }

    public virtual void RemoveSoldier()
    {
        if (SoldierView != null)
        {
            // Removing destroys the soldier's GameObject, so the slot owns the placed view;
            // SoldierRemoved is raised even when the slot was already empty.
            Destroy(SoldierView.gameObject);
            SoldierView = null;
        }

        OnSoldierRemoved();
    }

    public void SetInteractive(bool isInteractive)
    {
        interactiveObject.IsInteractive = isInteractive;
    }

    private void SetupSoldierTransform()
    {
        soldierView.transform.SetParent(soldierPivot);
        soldierView.transform.Reset(true);
    }

    private void InteractiveObject_Tap(ObjectInteractionEventArgs e)
    {
        OnSelected();
    }

    private void OnSelected()
    {
        Action<SoldierSlot> handler = Selected;
        if (handler != null) handler(this);
    }

    private void OnSoldierPlaced()
    {
        Action handler = SoldierPlaced;
        if (handler != null) handler();
    }

    private void OnSoldierRemoved()
    {
        Action handler = SoldierRemoved;
        if (handler != null) handler();
    }
}
