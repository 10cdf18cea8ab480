/*
 * Slides a target transform between two pivot transforms: dismissPosition is the lower (hidden)
 * bound and bringInPosition the upper (shown) bound. The base iterative transition reads the
 * bounds when a transition starts, then calls GetInterpolatedValue and SetAnimatedValue each
 * frame. animateLocal switches every read and write between local and world coordinates together.
 */
using System;
using UnityEngine;


/// <summary>
/// Object responsible for showing and hiding the animated object.
/// </summary>
public sealed class SlidingObject : GenericIterativeTransition<Vector3>
{
    #region Constants

    /// <summary>
    /// Distance, in the same units as the positions, within which the target counts as sitting on a
    /// pivot.
    /// </summary>
    private const float EPSILON = 0.01f;

    #endregion


    #region Fields

    [Tooltip("Pivot of the target, where it is considered to be dismissed.")]
    [SerializeField]
    private Transform dismissPosition;

    [Tooltip("Pivot of the target, where it is considered to be brought in.")]
    [SerializeField]
    private Transform bringInPosition;

    [Tooltip("Transform to apply transition for.")]
    [SerializeField]
    private Transform target;

    [Tooltip("Value indicating whether the sliding animation is processed using local reference system of a target.")]
    [SerializeField]
    private bool animateLocal;

    #endregion

    #region Properties

    /// <summary>
    /// Gets a value indicating whether target is visible on the screen.
    /// </summary>
    /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
    public override bool IsVisible
    {
        // The target counts as visible as soon as it is more than 0.01 from the dismiss pivot, so
        // a target that has only just started moving in already reports visible.
        get
        {
            if (animateLocal)
            {
                return (target.localPosition - dismissPosition.localPosition).magnitude > EPSILON;
            }
            return (target.position - dismissPosition.position).magnitude > EPSILON;
        }
    }

    /// <summary>
    /// The base Show skips the animation and shows instantly when this returns true.
    /// </summary>
    protected override bool IsCompletelyVisible
    {
        get
        {
            if (animateLocal)
            {
                return (target.localPosition - bringInPosition.localPosition).magnitude < EPSILON;
            }
            return (target.position - bringInPosition.position).magnitude < EPSILON;            
        }
    }

    #endregion

    #region GenericIterativeTransition implementation

    /// <summary>
    /// The pivot is read again each time, so moving a pivot between transitions changes where the
    /// next transition ends.
    /// </summary>
    protected override Vector3 UpperBound
    {
        get
        {
            if (animateLocal)
            {
                return bringInPosition.localPosition;
            }
            return bringInPosition.position;
        }
    }

    protected override Vector3 LowerBound
    {
        get
        {
            if (animateLocal) {
                return dismissPosition.localPosition;
            }
            return dismissPosition.position;
        }
    }

    protected override void SetAnimatedValue(Vector3 value)
    {
        if (animateLocal) {
            target.localPosition = value;
        }
        else
        {
            target.position = value;            
        }
    }

    /// <summary>
    /// Linear blend. From (0,0,0) to (10,0,0) at 0.25 this gives (2.5,0,0); values past 1 or below
    /// 0 extrapolate beyond the pivots.
    /// </summary>
    protected override Vector3 GetInterpolatedValue(Vector3 @from, Vector3 to, float processNormalizedValue)
    {
        return @from * (1 - processNormalizedValue) + to * processNormalizedValue;
    }

    #endregion
}
