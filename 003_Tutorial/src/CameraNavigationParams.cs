/*
 * Carries the pivot target of a camera move, set once in the constructor.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public sealed class CameraNavigationParams
{
    public CameraNavigationParams(PivotInfo target)
    {
        this.Target = target;
    }

    public PivotInfo Target { get; private set; }

    public void AddLookTarget(Vector3 lookTarget)
    {
    }

    public void AddFadeEffect()
    {
    }

    public void AddFovEffect()
    {
    }

    /// <summary>
    /// Builds iTween arguments for a linear tween of the camera's field of view, from its current
    /// value to fov over time.
    /// </summary>
    private Hashtable GetFovTweenHash(Camera cam, float fov, float time)
    {
        Hashtable args = new Hashtable();
        args.Add("target", cam);
        args.Add("from", cam.fieldOfView);
        args.Add("to", fov);
        args.Add("time", time);
        args.Add("easetype", iTween.EaseType.linear);
        return args;
    }
}
