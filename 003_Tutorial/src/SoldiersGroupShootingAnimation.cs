/*
 * Sweeps a soldier's aim across several targets during a burst. Awake creates a child focus point.
 * StartAnimation moves that point with iTween from the targets' center through each target in
 * order, taking one burst interval per target, and makes SoldierAiming follow it. The aim is
 * released when the tween completes or when StopAnimation is called.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Responsible for simulation of the group bullet launch imitating soldiers vision field.
/// </summary>
public sealed class SoldiersGroupShootingAnimation : MonoBehaviour
{
    private const string AIM_MOVEMENT_TWEEN = "FocusPointMovement";

    #region Inspector

    [Tooltip("Object which is responsible for soldier's aiming at specified point.")]
    [SerializeField]
    private SoldierAiming aiming = null;

    #endregion

    private Transform focusPoint;

    private void Awake()
    {
        var gameObj = new GameObject("AimingTarget");
        focusPoint = gameObj.transform;
        focusPoint.parent = transform;
    }

    #region Public

    /// <summary>
    /// Starts animation to group shot. Takes into account shots count and weapon rate of fire and uses them to simulate soldiers vision field.
    /// </summary>
    /// <param name="orderedTargets">Should be the same sequence as with the targets queue in shots factory.</param>
    public void StartAnimation(IList<Transform> orderedTargets, float burstShotInterval)
    {
        AssertUtils.NotNull(orderedTargets, "Ordered targets");
        int targetsCount = orderedTargets.Count;
        // A single target needs no sweep, so aiming is not taken at all.
        if(targetsCount == 1)
            return;
        var targets = GetTargets(orderedTargets);
        Vector3[] path = GetFocusPointPath(targets);
        // Example: three targets with a 0.1-second interval give a four-point path (the center
        // plus three targets), covered in 0.3 seconds.
        StartFocusPointMovement(path, targetsCount * burstShotInterval);
        aiming.TakeAim(focusPoint);
    }

    public void StopAnimation()
    {
        // The tween is stopped by name, so only this movement is halted.
        iTween.StopByName(focusPoint.gameObject, AIM_MOVEMENT_TWEEN);
        aiming.StopAiming();
    }

    #endregion

    #region Private

    private IList<Vector3> GetTargets(IList<Transform> orderedTargets)
    {
        var targets = new Vector3[orderedTargets.Count];
        for (int i = 0; i < orderedTargets.Count; i++)
        {
            Transform target = orderedTargets[i];
            targets[i] = target.position;
        }
        return targets;
    }

    private Vector3[] GetFocusPointPath(IList<Vector3> targets)
    {
        Vector3 targetsCenter = GetTargetsCenter(targets);
        var path = new List<Vector3>(targets.Count);
        path.Add(targetsCenter);
        path.AddRange(targets);
        return path.ToArray();
    }

    private Vector3 GetTargetsCenter(IList<Vector3> targets)
    {
        Vector3 targetsCenter = Vector3.zero;
        foreach (Vector3 target in targets)
        {
            targetsCenter += target;
        }
        return targetsCenter/targets.Count;
    }

    private void StartFocusPointMovement(Vector3[] path, float duration)
    {
        // Placing the focus point at the first point of the path keeps the aim from starting
        // wherever the previous sweep ended.
        focusPoint.position = path[0];
        var args = new Hashtable();
        args.Add("name", AIM_MOVEMENT_TWEEN);
        args.Add("path", path);
        args.Add("time", duration);
        args.Add("oncompletetarget", gameObject);
        // iTween calls this method by name on the given object when the tween ends, so renaming
        // OnAnimationFocusPointComplete breaks the call.
        args.Add("oncomplete", "OnAnimationFocusPointComplete");
        args.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(focusPoint.gameObject, args);
    }

    private void OnAnimationFocusPointComplete()
    {
        aiming.StopAiming();
    }
    #endregion
}
