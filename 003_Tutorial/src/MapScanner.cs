/*
 * Runs the map scan effect as a singleton. StartScan stops any running coroutine, rewinds the scan
 * animation and plays it again. A coroutine then shows the scan plane and checks every frame until
 * the animation stops playing. While that runs, IsScanning is true; afterwards the plane is hidden
 * and ScanFinished is raised. Awake hides the plane and sets the normalized speed on every
 * animation state once.
 */
using System;
using System.Collections;

using UnityEngine;

/// <summary>
/// Visualization of the map scan.
/// </summary>
public sealed class MapScanner : Singleton<MapScanner>
{
    private const float SCAN_NORM_SPEED = 1.15f;

    [SerializeField]
    private Animation scanAnimation;

    [SerializeField]
    private Renderer scanPlaneRenderer;

    /// <summary>
    /// Occurs when scan finished.
    /// </summary>
    public event Action ScanFinished;

    /// <summary>
    /// Gets a value indicating whether base map is in scan now.
    /// </summary>
    public bool IsScanning { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        scanPlaneRenderer.enabled = false;
        SetAnimationNormalizedSpeed();
    }

    /// <summary>
    /// Starts the scan.
    /// </summary>
    public void StartScan()
    {
        ResetScanning();
        Scan();
    }

    private void ResetScanning()
    {
        // Stopping coroutines first means a restarted scan leaves no older coroutine that could
        // hide the plane or raise ScanFinished early. IsScanning is not cleared here; the new
        // coroutine sets it again.
        StopAllCoroutines();
        scanAnimation.Rewind();
    }

    private void Scan()
    {
        scanAnimation.Play();
        StartCoroutine(ScanningCoroutine());
    }

    private void SetAnimationNormalizedSpeed()
    {
        foreach (AnimationState state in scanAnimation)
        {
            state.normalizedSpeed = SCAN_NORM_SPEED;
        }
    }

    private IEnumerator ScanningCoroutine()
    {
        IsScanning = true;
        scanPlaneRenderer.enabled = true;

        yield return null;

        while (scanAnimation.isPlaying)
        {
            yield return null;
        }

        IsScanning = false;
        scanPlaneRenderer.enabled = false;

        OnScanFinished();
    }

    private void OnScanFinished()
    {
        var handler = ScanFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
