/*
 * Applies a hit at a world position and reports the end of the impact and of its visualization
 * separately.
 */
using System;
using UnityEngine;

public interface IHitImpact
{
    event Action ImpactFinished;

    event Action VisualizationFinished;

    bool IsHit { get; }

    void Apply(Vector3 target);
}
