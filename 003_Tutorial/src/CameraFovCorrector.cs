/*
 * Widens the camera's field of view and shrinks a plane when the screen is narrower than the
 * reference aspect, so content authored for that aspect still fits; Awake records the authored
 * values and Start scales them once.
 */
using UnityEngine;

public class CameraFovCorrector : MonoBehaviour
{
    [SerializeField]
    private Camera renderCamera;

    [SerializeField]
    private Transform plane;

    [Tooltip("Width in UIRoot")]
    [SerializeField]
    private int referenceWidth = 2570;

    [Tooltip("Height in UIRoot")]
    [SerializeField]
    private int referenceHeight = 1500;
    
    private float initialFov = 30;
    private Vector3 initialPlaneScale;

    private void Awake()
    {
        initialFov = renderCamera.fieldOfView;
        initialPlaneScale = plane.localScale;
    }

    private void Start()
    {
        // If the screen is as wide as the reference or wider, coeff is 1 and nothing changes.
        float coeff = CalculateFovCoeff();

        renderCamera.fieldOfView = initialFov / coeff;
        plane.localScale = initialPlaneScale / coeff;
    }

    private float CalculateFovCoeff()
    {
        Vector2 screenSize = NGUITools.screenSize;
        var screenAspect = screenSize.x / screenSize.y;
        var targetAspect = (float)referenceWidth / (float)referenceHeight;

        // Example: the reference is 2570/1500 ≈ 1.713. A 1024x768 screen has aspect 1.333, so
        // coeff ≈ 0.778 and a 30° FOV becomes about 38.6°.
        return (targetAspect > screenAspect) ? screenAspect / targetAspect : 1.0f;
    }
}
