/*
 * Lets the player drag a fighter sideways along the squad row to reorder the PvE fighting squad. A
 * drag starts from a slot's DragStarted event, and only when at least two fighters are shown. It
 * snapshots the occupied slots, their pivots and the x range, disarms and levitates the dragged
 * soldier, and locks the camera. Each frame, Update moves the soldier toward the pointer and
 * bubbles it into the nearest pivot's place, swapping slot views and both parallel lists. Lifting
 * the finger or pinching ends the drag. That restores the weapon, writes the new order back to the
 * squad, unlocks the camera and tweens every soldier onto its pivot.
 */
using Dranera.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class SoldierRearrangementController : MonoBehaviour
{
    /// <summary>
    /// Each frame the dragged soldier is pulled 0.25 in z from its starting position.
    /// </summary>
    private const float TROOPER_DRAG_Z_OFFSET = 0.25f;
    /// <summary>
    /// This is the per-frame lerp fraction. RepositionSoldiers also uses it as the distance above
    /// which a moving soldier jumps.
    /// </summary>
    private const float LERP_FACTOR = 0.5f;
    private const string MOVE_TO_TWEEN = "MoveTo";
    private const string ROTATE_TO_TWEEN = "RotateTo";
    private const float MOVE_SOLDIER_DURATION = 0.2f;

    private List<ControlledSoldierSlot> slots;
    /// <summary>
    /// Fighter order read from the PvE squad. SwapSoldiers swaps it with the same indices as
    /// soldiers, so both lists must stay aligned.
    /// </summary>
    private IList<IPlayerSoldier> soldiersIds = new List<IPlayerSoldier>();
    private List<FightingAnimatedSoldier> soldiers = new List<FightingAnimatedSoldier>();
    /// <summary>
    /// Pivots of the occupied slots in slot order. These are never swapped, so index i is always
    /// the same place in the row.
    /// </summary>
    private List<Transform> soldiersPositions = new List<Transform>();

    private Vector3 initialSoldierPosition;
    private FightingAnimatedSoldier activeFightingAnimatedSoldier;
    private Transform activeSoldierTransform;
    private Dranera.Troopers.Common.Simulation.WeaponName activeSoldierWeapon;
    /// <summary>
    /// The drag's x range is the smallest and largest pivot x, set in
    /// InitializeSoldiersAndPositions.
    /// </summary>
    private float leftDragLimit;
    private float rightDragLimit;

    private MilitaryBaseCameraManager CameraManager
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    private PvEFightingSquad PvEFightingSquad
    {
        get
        {
            return GameContext.Game.Player.PvEProgress.FightingSquad;
        }
    }

    public void Setup(List<ControlledSoldierSlot> slots)
    {
        // Handlers are detached from the previous slots before the list is replaced, so repeated
        // Setup calls never leave a slot subscribed twice.
        RemoveEventHandlers();
        this.slots = slots;
        // The order comes from the player's PvE squad, whatever squad the slots were filled from.
        soldiersIds = PvEFightingSquad.GetFighters();
        AddEventHandlers();
    }

    #region Unity API

    private void Update()
    {
        if (activeFightingAnimatedSoldier == null)
        {
            return;
        }

        // The overload without arguments is the per-frame move, not the start of a drag.
        StartDragActiveSoldier();

        int currentIndex = soldiers.IndexOf(activeFightingAnimatedSoldier);
        int closetPositionIndex = GetClosestPositionIndex(activeFightingAnimatedSoldier.transform.position.x);
        // The dragged soldier is moved in the lists to the pivot its x is now closest to.
        RearrangeSoldiersArray(currentIndex, closetPositionIndex);

        // A second touch cancels the drag in the same way that lifting the finger does.
        if (FingerGestures.Touches.Count > 1)
        {
            EndDragActiveSoldier();
        }
    }

    #endregion

    #region Service Methods

    private void AddEventHandlers()
    {
        if (slots != null)
        {
            foreach (ControlledSoldierSlot slot in slots)
            {
                slot.DragStarted += Slot_DragStarted;
            }
        }
    }

    private void RemoveEventHandlers()
    {
        if (slots != null)
        {
            foreach (ControlledSoldierSlot slot in slots)
            {
                slot.DragStarted -= Slot_DragStarted;
            }
        }
    }

    private void RearrangeSoldiersArray(int srcIndex, int dstIndex)
    {
        if (srcIndex == dstIndex)
        {
            return;
        }

        // Adjacent swaps carry the soldier step by step. From 0 to 2 this runs SwapSoldiers(1, 0)
        // and then SwapSoldiers(2, 1), which leaves the others shifted one place toward index 0.
        if (srcIndex < dstIndex)
        {
            for (int i = srcIndex; i < dstIndex; i++)
            {
                SwapSoldiers(i + 1, i);
            }
        }

        if (srcIndex > dstIndex)
        {
            for (int i = srcIndex; i > dstIndex; i--)
            {
                SwapSoldiers(i - 1, i);
            }
        }
    }

    private void StartDragActiveSoldier(FightingAnimatedSoldier animatedSoldier)
    {
        activeFightingAnimatedSoldier = animatedSoldier;
        activeSoldierTransform = animatedSoldier.transform;

        initialSoldierPosition = activeSoldierTransform.position;
        // The current weapon is stored so EndDragActiveSoldier can put it back.
        activeSoldierWeapon = animatedSoldier.CurrentWeapon;

        // An unarmed soldier levitates at once. An armed one levitates only after switching to
        // unarmed has finished, in AnimatedSoldier_ChangeWeaponEnded.
        if (animatedSoldier.CurrentWeapon == Dranera.Troopers.Common.Simulation.WeaponName.Unarmed)
        {
            animatedSoldier.LevitateStart();
        }
        else
        {
            animatedSoldier.ChangeWeaponEnded += AnimatedSoldier_ChangeWeaponEnded;
            animatedSoldier.ChangeWeapon(Dranera.Troopers.Common.Simulation.WeaponName.Unarmed, 0);
        }

        // These input handlers are attached only for the length of a drag and removed in
        // EndDragActiveSoldier.
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;

        LockCamera();
    }

    private void StartDragActiveSoldier()
    {
        Vector3 targetSoldierPosition = Input.mousePosition;
        // The z gap between the soldier and the camera is used as the depth, so the pointer
        // projects onto roughly the soldier's plane.
        targetSoldierPosition.z = initialSoldierPosition.z - Camera.main.transform.position.z;
        targetSoldierPosition = Camera.main.ScreenToWorldPoint(targetSoldierPosition);
        // The height stays fixed and the x is clamped to the pivot range, so the soldier only
        // slides along the row.
        targetSoldierPosition.y = initialSoldierPosition.y;
        targetSoldierPosition.z = initialSoldierPosition.z - TROOPER_DRAG_Z_OFFSET;
        targetSoldierPosition.x = Mathf.Clamp(targetSoldierPosition.x, leftDragLimit, rightDragLimit);
        // Half the remaining gap is closed each frame: 2 units away becomes 1, then 0.5.
        activeSoldierTransform.position = Vector3.Lerp(activeSoldierTransform.position, targetSoldierPosition, LERP_FACTOR);
    }

    private void EndDragActiveSoldier()
    {
        // Gesture navigation comes back only after a one-frame wait, even though UnlockCamera
        // below also requests it.
        EnableGestureNavigation();

        FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;

        if (activeFightingAnimatedSoldier != null)
        {
            activeFightingAnimatedSoldier.ChangeWeapon(activeSoldierWeapon, 0);
            activeFightingAnimatedSoldier.EndLevitate();

            // The active soldier is cleared before RepositionSoldiers, so the dragged soldier is
            // tweened back onto its pivot along with the others.
            activeFightingAnimatedSoldier = null;
        }

        // The order after the drag is saved as a position-to-passport map and then synchronized.
        PvEFightingSquad.SetFighters(GetFightersStructure());
        PvEFightingSquad.SynchronizeFightingSquad();
        UnlockCamera();

        RepositionSoldiers();
    }

    private Dictionary<int, ISoldierPassport> GetFightersStructure()
    {
        // The key is each fighter's list index and the value its passport. For instance [A, B, C]
        // becomes {0: A, 1: B, 2: C}.
        return soldiersIds.ToDictionary(soldiersId => soldiersIds.IndexOf(soldiersId), soldiersId => soldiersId.Passport);
    }

    private void InitializeSoldiersAndPositions()
    {
        soldiers.Clear();
        soldiersPositions.Clear();

        // The limits start inverted, so the first occupied pivot sets both of them.
        leftDragLimit = float.MaxValue;
        rightDragLimit = float.MinValue;

        // Only occupied slots are listed, in the order of slots, so empty slots leave no gap in
        // the indices.
        foreach (ControlledSoldierSlot slot in slots)
        {
            if (!slot.IsEmpty)
            {
                soldiers.Add((FightingAnimatedSoldier)slot.SoldierView.AnimatedSoldier);
                soldiersPositions.Add(slot.SoldierPivot);

                float position = slot.SoldierPivot.position.x;
                if (position < leftDragLimit)
                {
                    leftDragLimit = position;
                }

                if (position > rightDragLimit)
                {
                    rightDragLimit = position;
                }
            }
        }
    }

    private void RepositionSoldiers()
    {
        for (int i = 0; i < soldiers.Count; i++)
        {
            // The dragged soldier follows the pointer instead, so it is skipped here.
            if (!soldiers[i].Equals(activeFightingAnimatedSoldier))
            {
                MoveTo(soldiers[i].gameObject, soldiersPositions[i], MOVE_SOLDIER_DURATION);
                // The distance is measured as the tween starts. A soldier more than 0.5 units from
                // its pivot also plays a jump.
                if (Vector3.Distance(soldiers[i].transform.position, soldiersPositions[i].position) > LERP_FACTOR)
                {
                    soldiers[i].Jump();
                }
            }
        }
    }

    private void SwapSoldiers(int fromIndex, int toIndex)
    {
        // Looks up slots by the pivots of the occupied-only list, so gaps in the line are skipped.
        ControlledSoldierSlot from = slots.First(slot => slot.SoldierPivot == soldiersPositions[fromIndex]);
        ControlledSoldierSlot to = slots.First(slot => slot.SoldierPivot == soldiersPositions[toIndex]);

        // The from view is read first, because from.PlaceSoldier replaces it.
        var fromView = from.SoldierView;
        from.PlaceSoldier(to.SoldierView);
        to.PlaceSoldier(fromView);

        soldiersIds.Swap(fromIndex, toIndex);
        soldiers.Swap(fromIndex, toIndex);

        // Repositioning after each single swap means several swaps in one frame each restart the
        // tweens.
        RepositionSoldiers();
    }

    private void MoveTo(GameObject target, Transform position, float time)
    {
        Hashtable moveToParameters = new Hashtable()
        {
            { "name", MOVE_TO_TWEEN },
            { "position", position.position },
            { "time", time },
            { "easetype",  iTween.EaseType.easeInOutSine }
        };

        // The soldier's local rotation is tweened back to zero over the same time as the move.
        Hashtable rotateToParameters = new Hashtable()
        {
            { "name", ROTATE_TO_TWEEN },
            { "rotation", Vector3.zero },
            { "islocal", true },
            { "time", time },
            { "easetype", iTween.EaseType.easeInOutSine }
        };

        iTween.MoveTo(target, moveToParameters);
        iTween.RotateTo(target, rotateToParameters);
    }

    private int GetClosestPositionIndex(float xPosition)
    {
        float dragSoldierDistance = float.MaxValue;
        int closestPositionIndex = 0;

        for (int i = 0; i < soldiersPositions.Count; i++)
        {
            float distance = Mathf.Abs(xPosition - soldiersPositions[i].position.x);
            // Only x is compared. The strict comparison keeps the lower index on a tie. With
            // pivots at x -1, 0 and 1 and the soldier at 0.4, the result is 1.
            if (dragSoldierDistance > distance)
            {
                dragSoldierDistance = distance;
                closestPositionIndex = i;
            }
        }

        return closestPositionIndex;
    }

    private void LockCamera()
    {
        // Automatic validation, the camera controller and gestures are all turned off, so a drag
        // does not also move the camera.
        CameraManager.SetEnabledAutomaticControllerValidation(false);
        CameraManager.IsCameraControllerEnabled = false;
        CameraManager.IsGestureNavigationEnabled = false;
    }

    private void UnlockCamera()
    {
        CameraManager.SetEnabledAutomaticControllerValidation(true);
        CameraManager.IsCameraControllerEnabled = true;
        EnableGestureNavigation();
    }

    private void EnableGestureNavigation()
    {
        // Gesture navigation is switched back on one frame later, not in the same frame.
        ExecutingAction[] delayedActions =
        {
            new WaitFramesAction(1),
            new FunctionalityAction(() => CameraManager.IsGestureNavigationEnabled = true)
        };

        ExecutingAction.ExecuteSequence(delayedActions);
    }

    #endregion

    #region Slots Event Handlers

    private void Slot_DragStarted(PlayerAnimatedSoldierView soldierView)
    {
        // A second slot drag is ignored while a drag is active.
        if (activeFightingAnimatedSoldier != null)
        {
            return;
        }

        InitializeSoldiersAndPositions();

        // A lone fighter has nowhere to move, so no drag starts, although the lists have already
        // been rebuilt.
        if (soldiers.Count > 1)
        {
            StartDragActiveSoldier((FightingAnimatedSoldier)soldierView.AnimatedSoldier);
        }
    }

    #endregion

    #region Animated Soldier Event Handlers

    private void AnimatedSoldier_ChangeWeaponEnded(FightingAnimatedSoldier animatedSoldier)
    {
        // This unsubscribes from the active soldier and starts levitation only while a drag is
        // still active.
        if (activeFightingAnimatedSoldier != null)
        {
            activeFightingAnimatedSoldier.ChangeWeaponEnded -= AnimatedSoldier_ChangeWeaponEnded;
            activeFightingAnimatedSoldier.LevitateStart();
        }
    }

    #endregion

    #region Input Events Handlers

    private void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        // A pinch ends the drag at once, in the same way that lifting a finger does.
        EndDragActiveSoldier();
    }

    private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        EndDragActiveSoldier();
    }

    #endregion
}
