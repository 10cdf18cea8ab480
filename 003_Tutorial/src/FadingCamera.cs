/*
 * Dims a camera by tinting a renderer with dimColor, with the requested level scaled by
 * MaxDimmingAmount.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public sealed class FadingCamera : FadingCameraBase
{
  [SerializeField]
  private Renderer dimObjectRenderer;

  [SerializeField]
  private Color dimColor = Color.black;

  public override void SetTransparencyLevel(float alpha)
  {
    // An alpha of 0.5 with MaxDimmingAmount 0.6 gives 0.3. A level of 0 or below hides the
    // renderer rather than drawing it transparent. The enable check uses the unclamped level, and
    // clamping comes afterwards.
    CurrentTransparencyLevel = alpha * MaxDimmingAmount;

    if (CurrentTransparencyLevel <= 0)
    {
      dimObjectRenderer.enabled = false;
    }
    else if (!dimObjectRenderer.enabled)
    {
      dimObjectRenderer.enabled = true;
    }

    CurrentTransparencyLevel = Mathf.Clamp01(CurrentTransparencyLevel);
    dimObjectRenderer.material.color = new Color(dimColor.r, dimColor.g, dimColor.b, CurrentTransparencyLevel);
  }
}
