/*
 * Carries the target pivot, an optional look target, an animation flag and a set of effects for a
 * camera anchor change. Effects are kept at most one per type, and GetEffect falls back to a fresh
 * effect of the requested type, so callers never receive null from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraAnchorChangeParams
{

    private readonly Vector3 lookTarget;

    private readonly List<CameraAnchorChangeEffect> effects = new List<CameraAnchorChangeEffect>();

    public CameraAnchorChangeParams(PivotInfo target, Vector3 lookTarget, bool isAnimated)
        : this(target, isAnimated)
    {
        this.lookTarget = lookTarget;
        HasLookTarget = true;
    }

    public CameraAnchorChangeParams(PivotInfo target, bool isAnimated)
    {
        TargetCameraPivot = target;
        IsAnimatedAnchorChange = isAnimated;
    }

    public PivotInfo TargetCameraPivot { get; private set; }

    public bool HasLookTarget { get; private set; }

    public bool IsAnimatedAnchorChange { get; private set; }

    public CameraAnchorChangeEffect GetEffect(CameraAnchorChangeEffectType type)
    {
        foreach (CameraAnchorChangeEffect item in effects)
        {
            if (item.Type == type)
            {
                return item;
            }
        }

        // A new instance is returned on each miss and is not stored, so changes to it do not
        // affect later lookups.
        return new CameraAnchorChangeEffect(type);
    }

    public Vector3 GetLookTarget()
    {
        if (HasLookTarget)
        {
            return lookTarget;
        }
        else
        {
            // Callers should check HasLookTarget first; the two-argument constructor leaves it
            // false.
            throw new InvalidOperationException("Camera has no look target.");
        }
    }

    protected void AddEffect(CameraAnchorChangeEffect effect)
    {
        // Removing same-type entries before adding keeps one effect per type, with the newest one
        // winning.
        effects.RemoveAll(eff => eff.Type == effect.Type);
        effects.Add(effect);
    }
}
