/*
 * Gives this camera its own linear fog end distance. A normalized value picks a point between a
 * minimum and a maximum. When enabled, that distance replaces RenderSettings.fogEndDistance before
 * render, and the scene value is put back after.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFogDistanceSmoothSetup : MonoBehaviour
{
    [SerializeField]
    private float minLinearFogEnd;
    [SerializeField]
    private float maxLinearFogEnd = float.MaxValue;

    [SerializeField]
    private bool isEnabled = false;

    private float fogDefaultDistanceValue;
    /// <summary>
    /// Stays 0 until FogDistanceNormalizedValue is first set.
    /// </summary>
    private float fogDistanceValueForCamera;

    private float normalizedFogDistance;

    public bool IsEnabled
    {
        get
        {
            return this.isEnabled;
        }

        set
        {
            this.isEnabled = value;
        }
    }

    public float FogDistanceNormalizedValue
    {
        get
        {
            return this.normalizedFogDistance;
        }

        set
        {
            this.SetFogMaxDistanceValue(value);
        }
    }

    private void SetFogMaxDistanceValue(float normValue)
    {
        this.normalizedFogDistance = normValue;
        // Mathf.Lerp clamps the value to 0..1. For example, a minimum of 10, a maximum of 110 and
        // a value of 0.5 give 60.
        this.fogDistanceValueForCamera = Mathf.Lerp(this.minLinearFogEnd, this.maxLinearFogEnd, this.normalizedFogDistance);
    }

    protected void OnPreRender()
    {
        if (this.IsEnabled)
        {
            // The scene value is saved every frame, so other cameras still render with it.
            this.fogDefaultDistanceValue = RenderSettings.fogEndDistance;
            RenderSettings.fogEndDistance = this.fogDistanceValueForCamera;
        }
    }

    protected void OnPostRender()
    {
        if (this.IsEnabled)
        {
            RenderSettings.fogEndDistance = this.fogDefaultDistanceValue;
        }
    }
}
