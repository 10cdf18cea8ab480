/*
 * Fades a set of cameras between transparency levels 0 and 1 over time. Update advances one tween
 * per frame and pushes the interpolated level to every camera. When the tween finishes, it applies
 * the end value, stops the tween and raises FadeFinished. FadeIn and FadeOut either start the
 * tween or reverse one already running; with a FadeTime of zero or less they jump straight to 1 or
 * 0. SetCameras replaces the targets, so it must come before the fade it is meant for.
 */
using System;
using UnityEngine;

public sealed class CamerasFadeController : LazySingleton<CamerasFadeController>
{
  [SerializeField]
  private FadingCameraBase[] cameras;

  [SerializeField]
  private float fadeTime = 0.5f;

  private IterativeProcess<float> alphaTweenProcess = new IterativeProcess<float>();

  public event Action FadeFinished;

  public float FadeTime
  {
    get
    {
      return alphaTweenProcess.Duration;
    }
    set
    {
      alphaTweenProcess.SetDuration(value);
    }
  }

  public bool IsFading
  {
    get
    {
      return alphaTweenProcess.IsRunning;
    }
  }

  private void Awake()
  {
    alphaTweenProcess.SetDuration(fadeTime);
  }

  private void Update()
  {
    if (alphaTweenProcess.IsRunning)
    {
      float progress = alphaTweenProcess.EvaluateNext(Time.deltaTime);

      if (alphaTweenProcess.IsFinished)
      {
        FinishTween(alphaTweenProcess.To);
      }
      else
      {
        // This is a linear blend of the endpoints: with From 1, To 0 and progress 0.25 the level
        // is 0.75.
        float curValue = alphaTweenProcess.From * (1.0f - progress)
                       + alphaTweenProcess.To * progress;
        SetCamerasAlpha(curValue);
      }
    }
  }

  public void FadeInOverlay(float duration)
  {
    SetCameras(UICamerasQueue.OverlayFadingCamera);

    FadeIn(duration);
  }

  public void FadeOutOverlay(float duration)
  {
    SetCameras(UICamerasQueue.OverlayFadingCamera);

    FadeOut(duration);
  }

  public void SetCameras(params FadingCameraBase[] cameras)
  {
    this.cameras = cameras;
  }

  public void FadeIn()
  {
    // With no cameras nothing happens and FadeFinished is not raised.
    if (cameras.Length > 0)
    {
      if (FadeTime > 0)
      {
        TryStartTransition(false);
      }
      else
      {
        FadeInImmediately();
      }
    }
  }

  public void FadeIn(float duration)
  {
    FadeTime = duration;
    FadeIn();
  }

  public void FadeOut()
  {
    if (cameras.Length > 0)
    {
      if (FadeTime > 0)
      {
        TryStartTransition(true);
      }
      else
      {
        FadeOutImmediately();
      }
    }
  }

  public void FadeOut(float duration)
  {
    FadeTime = duration;
    FadeOut();
  }

  private void FadeInImmediately()
  {
    FinishTween(1.0f);
  }

  private void FadeOutImmediately()
  {
    FinishTween(0.0f);
  }

  private void FinishTween(float finalAlpha)
  {
    SetCamerasAlpha(finalAlpha);

    alphaTweenProcess.Stop();
    
    OnFadeFinished();
  }

  private void TryStartTransition(bool isForward)
  {
    // A running fade is never restarted. A request in the same direction is ignored, and a request
    // in the other direction reverses it.
    if (alphaTweenProcess.IsRunning)
    {
      TryReverseFade(isForward);
    }
    else
    {
      StartTransition(isForward);
    }
  }

  private void TryReverseFade(bool isForward)
  {
    if (isForward != alphaTweenProcess.IsForward)
    {
      alphaTweenProcess.Reverse();
    }
  }

  private void StartTransition(bool isForward)
  {
    if (isForward)
    {
      alphaTweenProcess.StartForward(1.0f, 0.0f, FadeTime, EasingUtils.GetEasing(Easing.Linear));
    }
    else
    {
      alphaTweenProcess.StartBackward(1.0f, 0.0f, FadeTime, EasingUtils.GetEasing(Easing.Linear));
    }
  }

  private void SetCamerasAlpha(float alpha)
  {
    foreach (FadingCameraBase camera in cameras)
    {
      camera.SetTransparencyLevel(Mathf.Clamp01(alpha));
    }
  }

  private void OnFadeFinished()
  {
    // The local copy keeps the null check and the call on the same delegate list.
    Action localEvent = FadeFinished;
    if (localEvent != null)
    {
      localEvent();
    }
  }
}
