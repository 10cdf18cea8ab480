using UnityEngine;


/// <summary>
/// Script which resizes background of splash screen for Android platform,
/// because it is not supported by platform design and by default placed
/// in <see cref="UnityEngine.Screen"/> space.
/// </summary>
public class AndroidSplashScreenResizer : MonoBehaviour
{
    /// <summary>
    /// Height of splash screen, on which background was designed.
    /// </summary>
    [SerializeField]
    private int nativePlatformSplashHeight = 768;

    /// <summary>
    /// Width of splash screen, on which background was designed.
    /// </summary>
    [SerializeField]
    private int nativePlatformSplashWidth = 1024;


    private void Start()
    {
        var currentRatio = (float)Screen.width / Screen.height;
        var requiredRatio = (float)nativePlatformSplashWidth / nativePlatformSplashHeight;
        var resizingFactor = CalcResizeFactor(currentRatio, requiredRatio);

        ResizeSplash(resizingFactor);
    }


    private float CalcResizeFactor(float currentRatio, float requiredRatio)
    {
        // Example: a 1920x1080 screen gives 1.777 / 1.333 = 1.333, so the splash grows by a third;
        // a 4:3 screen gives 1.
        return currentRatio / requiredRatio;
    }

    private void ResizeSplash(float factor)
    {
        transform.localScale = new Vector3(factor, factor, 1);
    }
}
