/*
 * Writes _WaveOffset and _WaveScale4 to the renderer's shared material every frame, so all objects
 * that use that material animate together.
 */
using System;
using UnityEngine;

public sealed class WaveScroller : MonoBehaviour
{
    [SerializeField]
    private Vector4 waveScale = new Vector4(1f, 1, 1, 1);
    [SerializeField]
    private Vector4 waveSpeed = new Vector4(1f, 0f, 1f, 0f);

    private Renderer myRenderer;

    void Awake ()
    {
        this.myRenderer = GetComponent<Renderer>();
    }

    void Update ()
    {
        if (!GetComponent<Renderer>()) return;
        var sharedMaterial = this.myRenderer.sharedMaterial;

        if (!sharedMaterial) return;

        // Game time is slowed by a factor of 20 and computed in double.
        var time = Time.timeSinceLevelLoad / 20d;

        var tx = waveSpeed.x * (waveScale.x * time);
        var ty = waveSpeed.y * (waveScale.y * time);
        var tz = waveSpeed.z * (waveScale.z * time);
        var tw = waveSpeed.w * (waveScale.w * time);

        // IEEERemainder wraps each component to the range -0.5..0.5. For example, 1.3 becomes 0.3
        // and 1.7 becomes -0.3.
        var wave = new Vector4((float)Math.IEEERemainder(tx, 1.0),
            (float)Math.IEEERemainder(ty, 1.0),
            (float)Math.IEEERemainder(tz, 1.0),
            (float)Math.IEEERemainder(tw, 1.0));
        
        sharedMaterial.SetVector("_WaveOffset", wave);
        sharedMaterial.SetVector("_WaveScale4", waveScale);
    }

}
