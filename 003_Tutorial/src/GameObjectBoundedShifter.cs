/*
 * Eases this object's local position towards its starting local position plus an offset reported
 * by the first supported shift provider, within per-axis bounds. Awake records the reference
 * position and picks the provider, Update blends towards the target each frame, and SetEnabled
 * switches shifting on or off and activates or deactivates the provider to match. Shifting starts
 * off, so nothing moves away from the reference until SetEnabled(true) is called. While enabled,
 * an optional on-screen panel lets the smoothness and bounds be tuned at run time.
 */
using System;
using System.Globalization;

using UnityEngine;

/// <summary>
/// Class providing shifting feature between supportive providers.
/// </summary>
public sealed class GameObjectBoundedShifter : MonoBehaviour
{
    /// <summary>
    /// Array of shift providers, sorted by priority.
    /// </summary>
    [Tooltip("Array of shift providers, sorted by priority. First supported will be used.")]
    [SerializeField]
    private GameObjectShiftProvider[] shiftProviders;

    /// <summary>
    /// Maximal allowed shifting offset.
    /// </summary>
    [Tooltip("Vector defining the maximal shifting offset for each axis.")]
    [SerializeField]
    private Vector2 maxShiftAmount = new Vector2(0.1f, 0.08f);

    /// <summary>
    /// Factor to apply onto the acceleration data.
    /// </summary>
    [Tooltip("Factor of the acceleration output delta apply, defining the smoothness of shifting.")]
    [Range(1f, 10f)]
    [SerializeField]
    private float smoothnessFactor = 6f;

    /// <summary>
    /// Value indicating whether the debug is enabled.
    /// </summary>
    [Tooltip("Value indicating whether the debug is enabled.")]
    [SerializeField]
    private bool isDebugEnabled = true;

    /// <summary>
    /// The shift provider.
    /// </summary>
    private GameObjectShiftProvider shiftProvider;

    /// <summary>
    /// The gameobject's reference local position.
    /// </summary>
    private Vector3 referencePoint;

    /// <summary>
    /// Value indicating whether the shifting is enabled.
    /// </summary>
    private bool isEnabled;

    private void Awake()
    {
        // The bounds are used as symmetric magnitudes, so negative inspector values are turned
        // positive.
        maxShiftAmount = new Vector2(Mathf.Abs(maxShiftAmount.x), Mathf.Abs(maxShiftAmount.y));

        referencePoint = transform.localPosition;

        // Order in the array is the priority; if no provider is supported, shiftProvider stays
        // null and Update only eases back to the reference point.
        foreach (var provider in shiftProviders)
        {
            if (provider.IsSupported)
            {
                shiftProvider = provider;
                break;
            }
        }
    }

    private void Update()
    {
        var shift = Vector3.zero;
        // When disabled or without a provider the target is the reference point itself, so the
        // object drifts back to rest.
        if (isEnabled && shiftProvider)
        {
            // The Vector2 result widens to a Vector3 with z of zero, so depth is never shifted.
            shift = shiftProvider.GetShiftAmount(maxShiftAmount);
        }

        // Each frame covers a fraction of the remaining distance, for example 0.0166 s times 6
        // gives about 10 percent at 60 fps; Lerp clamps the fraction to 1.
        transform.localPosition = Vector3.Lerp(
            transform.localPosition,
            referencePoint + shift,
            Time.deltaTime * smoothnessFactor);
    }

    private void OnGUI()
    {
        if (isEnabled && isDebugEnabled)
        {
            GUI.BeginGroup(new Rect(0, Screen.height / 2 - 100, 600, 240));
            smoothnessFactor = DrawSlider(new Rect(0, 0, 600, 80), "Smoothness:", smoothnessFactor, 1f, 10f);
            var maxX = DrawSlider(new Rect(0, 80, 600, 80), "X:", maxShiftAmount.x, 0.05f, 0.2f);
            var maxY = DrawSlider(new Rect(0, 160, 600, 80), "Y:", maxShiftAmount.y, 0.05f, 0.2f);
            GUI.EndGroup();

            // Writes the slider values back so the next GetShiftAmount call uses the edited
            // bounds.
            maxShiftAmount = new Vector3(maxX, maxY);
        }
    }

    /// <summary>
    /// The provider is told about every change, including repeated calls with the same value.
    /// </summary>
    public void SetEnabled(bool isEnabled)
    {
        this.isEnabled = isEnabled;
        if (shiftProvider)
        {
            if (isEnabled)
            {
                shiftProvider.Activate();
            }
            else
            {
                shiftProvider.Deactivate();
            }
        }
    }

    /// <summary>
    /// Draws a label, a slider and the current value in one row and returns the possibly changed
    /// value; the value text uses invariant culture.
    /// </summary>
    private float DrawSlider(Rect groupRect, string name, float value, float min, float max)
    {
        GUI.BeginGroup(groupRect);
        GUI.Label(new Rect(0, 0, 70, groupRect.height), name);
        value = GUI.HorizontalSlider(new Rect(70, 0, 450, groupRect.height), value, min, max);
        GUI.Label(new Rect(520, 0, 80, groupRect.height), value.ToString(CultureInfo.InvariantCulture));
        GUI.EndGroup();

        return value;
    }
}
