/*
 * Exposes the Unity Camera that an object is linked to.
 */
using UnityEngine;

public interface ICameraLinker
{
    Camera Camera { get; }
}
