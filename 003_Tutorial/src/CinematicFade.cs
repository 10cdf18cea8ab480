using System;
using UnityEngine;

/// <summary>
/// Controls cinematic transitions (like screen fade).
/// </summary>
public sealed class CinematicFade : MonoBehaviour
{
    [Tooltip("UI Control which handles skip action of user.")]
    [SerializeField]
    private CinematicSkipControl skipControl;
    [Tooltip("Camera which fades the cutscene skip.")]
    [SerializeField]
    private FadingCameraBase fadingCamera;
    /// <summary>
    /// Set once on skip and never reset, so every later fade completion also raises Skipped.
    /// </summary>
    private bool isSkipped;
    [Tooltip("Duration of fade animation when skipping cinematic.")]
    [SerializeField]
    private float skipFadeDuration = 0.8f;

    private CamerasFadeController FadeController
    {
        get { return LazySingleton<CamerasFadeController>.Instance; }
    }

    private void Awake()
    {
        // Subscribed in Awake so a skip is caught even before Start has run.
        this.skipControl.Skipped += this.SkipControl_Skipped;
    }

    private void Start()
    {
        // The fade controller is a shared singleton, so this handler also runs for fades started
        // by other objects.
        this.FadeController.FadeFinished += this.FadeController_FadeFinished;

        if (this.fadingCamera)
        {
            this.SetFadingCamera(this.fadingCamera);
        }
    }

    /// <summary>
    /// Sets the fading camera that will be used for fade transitions.
    /// </summary>
    /// <param name="fadingCamera">Fading camera.</param>
    public void SetFadingCamera(FadingCameraBase fadingCamera)
    {
        this.fadingCamera = fadingCamera;
    }

    /// <summary>
    /// Fades the screen in.
    /// </summary>
    public void FadeIn()
    {
        // The camera list is set on every fade because the shared controller may have been given
        // other cameras since.
        this.FadeController.SetCameras(new FadingCameraBase[] { this.fadingCamera });
        this.FadeController.FadeIn();
        this.OnFadeStarted();
    }

    /// <summary>
    /// Fades the screen in.
    /// </summary>
    /// <param name="fadeTime">Fade duration in seconds.</param>
    public void FadeIn(float fadeTime)
    {
        // The duration stays on the shared controller and applies to later fades that do not set
        // their own.
        this.FadeController.FadeTime = fadeTime;
        this.FadeIn();
    }

    private void FadeOut()
    {
        this.FadeController.SetCameras(new FadingCameraBase[] { this.fadingCamera });
        this.FadeController.FadeOut();
        this.OnFadeStarted();
    }

    /// <summary>
    /// Fades the screen to black.
    /// </summary>
    /// <param name="fadeTime">Fade duration in seconds.</param>
    private void FadeOut(float fadeTime)
    {
        this.FadeController.FadeTime = fadeTime;
        this.FadeOut();
    }

    /// <summary>
    /// Occurs when user skips a cinematic.
    /// </summary>
    private void SkipControl_Skipped()
    {
        // The control is turned off first so a second hold cannot start another skip fade.
        this.skipControl.gameObject.SetActive(false);
        this.isSkipped = true;
        this.FadeOut(this.skipFadeDuration);
    }

    /// <summary>
    /// Occurs when fade finished.
    /// </summary>
    private void FadeController_FadeFinished()
    {
        // FadeFinished is raised before Skipped, so listeners see the fade end first.
        this.OnFadeFinished();

        if (this.isSkipped)
        {
            this.OnSkipped();
        }
    }

    #region Events

    /// <summary>
    /// Occurs when the fade transition starts.
    /// </summary>
    public event Action FadeStarted;

    /// <summary>
    /// Occurs after the fade transition finishes.
    /// </summary>
    public event Action FadeFinished;

    /// <summary>
    /// Occurs after a fade transition has finished because user has decided to skip cutscene.
    /// </summary>
    public event Action Skipped;

    /// <summary>
    /// Raised before the screen fade starts.
    /// </summary>
    private void OnFadeStarted()
    {
        var handler = this.FadeStarted;

        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Raised after the screen fade transition has finished.
    /// </summary>
    private void OnFadeFinished()
    {
        var handler = this.FadeFinished;

        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Raised when user skips the cinematic.
    /// </summary>
    private void OnSkipped()
    {
        var handler = this.Skipped;

        if (handler != null)
        {
            handler();
        }
    }

    #endregion
}
