/*
 * Switches global fog on or off for this camera alone. The shared setting is saved before render
 * and restored after.
 */
using UnityEngine;

[AddComponentMenu("Dranera/CameraFog")]
[RequireComponent(typeof(Camera))]
public class CameraFogActivator : MonoBehaviour
{
    public bool isFogOn = true;

    private bool revertFogState;

    protected void OnPreRender()
    {
        this.revertFogState = RenderSettings.fog;
        RenderSettings.fog = this.isFogOn;
    }

    protected void OnPostRender()
    {
        RenderSettings.fog = this.revertFogState;
    }
}
