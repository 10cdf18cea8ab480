using System;
using System.Collections;

using UnityEngine;

/// <summary>
/// Class representing game object shaker, influencing its local position using iTween library.
/// </summary>
public sealed class StaticPositionShaker : GameObjectShaker
{
    /// <summary>
    /// The shake tween name.
    /// </summary>
    private const string SHAKE_TWEEN_NAME = "ShakeObject";
    
    /// <summary>
    /// The game object's transform initial state.
    /// </summary>
    private PivotInfo initialPivot;
    
    /// <summary>
    /// The default magnitude of the shake. Magnitude is a value to which the game object can be moved
    /// when performing shake.
    /// </summary>
    [SerializeField]
    private Vector3 defaultShakeMagnitude = new Vector3(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// The default duration of the shake. Duration is a time required to peroform shake from one edge
    /// to another.
    /// </summary>
    [SerializeField]
    private float defaultShakeDuration = 2f;

    /// <summary>
    /// Occurs when shaking is finished.
    /// </summary>
    public event Action ShakeFinihsed;

    /// <summary>
    /// Starts the shake with the specified strength.
    /// </summary>
    /// <param name="strength">The strength.</param>
    public override void StartShake(float strength = 1f)
    {
        StartShake(strength, defaultShakeDuration);
    }

    /// <summary>
    /// Starts the shake with the specified strength and duration.
    /// </summary>
    /// <param name="strength">The strength.</param>
    /// <param name="duration">The duration.</param>
    public override void StartShake(float strength, float duration)
    {
        // The pose is captured before the tween moves the object, because OnShakeTweenFinished
        // puts position and rotation back from it.
        if (!IsShaking)
        {
            initialPivot = new PivotInfo(gameObject.transform, false);
        }
        var shakeTweenHashtable = GetShakeTweenHashtable(duration, defaultShakeMagnitude * strength);
        iTween.ShakePosition(gameObject, shakeTweenHashtable);
        IsShaking = true;
    }

    /// <summary>
    /// Stops the shake.
    /// </summary>
    public override void StopShake()
    {
        if (IsShaking)
        {
            IsShaking = false;
            // The restore is called directly, so the pose and the event still happen when the
            // tween is cut short.
            iTween.StopByName(gameObject, SHAKE_TWEEN_NAME);
            OnShakeTweenFinished();
        }
    }

    /// <summary>
    /// Tests the shake.
    /// </summary>
    [ContextMenu("ShackeTwoSecond")]
    private void Shake()
    {
        StartShake(1f, 2f);
    }

    /// <summary>
    /// Formes the hash table with shake parameters.
    /// </summary>
    /// <param name="time">The shake time.</param>
    /// <param name="magnitude">The shake magnitude.</param>
    /// <returns>Shake hash table.</returns>
    private Hashtable GetShakeTweenHashtable(float time, Vector3 magnitude)
    {
        var shakeTween = new Hashtable();
        // Must match the name passed to iTween.StopByName, or StopShake cannot cancel the tween.
        shakeTween.Add("name", SHAKE_TWEEN_NAME);
        shakeTween.Add("amount", magnitude);
        shakeTween.Add("time", time);
        // iTween calls this method by its name on oncompletetarget, so renaming it breaks the
        // callback with no compile error.
        shakeTween.Add("oncomplete", "OnShakeTweenFinished");
        shakeTween.Add("oncompletetarget", gameObject);
        // The shake runs on unscaled time, so it keeps going while Time.timeScale is zero.
        shakeTween.Add("ignoretimescale", true);
        return shakeTween;
    }
    
    /// <summary>
    /// Called when shake tween is finished.
    /// </summary>
    private void OnShakeTweenFinished()
    {
        IsShaking = false;
        var gameObjectTransform = gameObject.transform;
        gameObjectTransform.position = initialPivot.Position;
        gameObjectTransform.rotation = initialPivot.Rotation;
        OnShakeFinihsed();
    }

    /// <summary>
    /// Called when shaking is finished.
    /// </summary>
    private void OnShakeFinihsed()
    {
        // Copying to a local keeps the delegate from turning null between the check and the call.
        var tmp = ShakeFinihsed;
        if (tmp != null)
        {
            tmp();
        }
    }
}
