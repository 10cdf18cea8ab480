/*
 * In Awake, sets the panel's clip width to 1536 times uiCamera's aspect, giving 2048 at 4:3 and
 * about 2731 at 16:9.
 */
using UnityEngine;

[RequireComponent(typeof (UIPanel))]
public class PanelClipResizer : MonoBehaviour
{
    public Camera uiCamera;

    protected void Awake()
    {
        UIPanel panel = GetComponent<UIPanel>();
        Vector4 clipRegion = panel.baseClipRegion;
        clipRegion.z = 2048f*uiCamera.aspect*3/4f;
        panel.baseClipRegion = clipRegion;
    }
}
