/*
 * Fades by setting a UI sprite's alpha to the level times MaxDimmingAmount, clamped to 0..1.
 */
using UnityEngine;

public sealed class FadingUICamera : FadingCameraBase
{
  [SerializeField]
  private UISprite fadingSprite = null;

  public override void SetTransparencyLevel(float alpha)
  {
    CurrentTransparencyLevel = Mathf.Clamp01(alpha * MaxDimmingAmount);
    fadingSprite.alpha = CurrentTransparencyLevel;
  }
}
