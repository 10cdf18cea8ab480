/*
 * Applies a linear fog configuration to the global render settings, either at once or by tweening
 * the start and end distances. The animated path runs two iTween value tweens on this GameObject.
 * Their update callbacks write each frame's value into RenderSettings, and their completion
 * callback writes the configured values once more.
 */
using UnityEngine;

public sealed class LinearFogSettings : MonoBehaviour
{
    private const string CAM_FOG_TWEEN_NAME = "CAM_FOG_TO";
    /// <summary>
    /// Duration in seconds of both distance tweens.
    /// </summary>
    private const float CAM_FOG_TWEEN_TIME = 0.4f;

    [SerializeField]
    private Color fogColor;
    [SerializeField]
    private float fogStart = 30f;
    [SerializeField]
    private float fogEnd = 40f;
    [SerializeField]
    private iTween.EaseType tweenType = iTween.EaseType.easeInOutExpo;

    /// <summary>
    /// Colour is always applied at once; distances change only when at least one differs from the
    /// current render settings, compared exactly as floats.
    /// </summary>
    public void Apply(bool isAnimated)
    {
        RenderSettings.fogColor = fogColor;
        if (RenderSettings.fogEndDistance != fogEnd || RenderSettings.fogStartDistance != fogStart) {
            if (isAnimated) {
                TweenFog(fogStart, fogEnd);
            } else {
                SetFog(fogStart, fogEnd);
            }
        }
    }

    private void SetFog(float start, float end)
    {
        RenderSettings.fogStartDistance = fogStart;
        RenderSettings.fogEndDistance = fogEnd;
    }

    /// <summary>
    /// Each tween starts from the current render-settings distance, so a change made mid-tween
    /// continues from wherever the fog is at that moment.
    /// </summary>
    private void TweenFog(float start, float end)
    {
        var startDistanceTweenHash = GetTweenFogHashtable(RenderSettings.fogStartDistance, start, "OnFogStartDistanceUpdate");
        iTween.ValueTo(gameObject, startDistanceTweenHash);

        var endDistanceTweenHash = GetTweenFogHashtable(RenderSettings.fogEndDistance, end, "OnFogEndDistanceUpdate");
        iTween.ValueTo(gameObject, endDistanceTweenHash);
    }

    private System.Collections.Hashtable GetTweenFogHashtable(float from, float to, string updateMethodName)
    {
        System.Collections.Hashtable ht = new System.Collections.Hashtable();
        ht.Add("name", CAM_FOG_TWEEN_NAME);
        ht.Add("from", from);
        ht.Add("easetype", tweenType);
        ht.Add("to", to);
        ht.Add("time", CAM_FOG_TWEEN_TIME);
        // iTween sends onupdate and oncomplete to the GameObject passed to ValueTo, here this
        // component's own, where the private callbacks below receive them.
        ht.Add("onupdate", updateMethodName);
        ht.Add("oncomplete", "OnTweenFogComplete");
        return ht;
    }

    #region Callback methods.
    private void OnFogStartDistanceUpdate(float value)
    {
        RenderSettings.fogStartDistance = value;
    }

    private void OnFogEndDistanceUpdate(float value)
    {
        RenderSettings.fogEndDistance = value;
    }

    /// <summary>
    /// Runs once per tween, so twice per animated Apply, and sets the configured distances exactly
    /// each time.
    /// </summary>
    private void OnTweenFogComplete()
    {
        SetFog(fogStart, fogEnd);
    }
    #endregion
}
