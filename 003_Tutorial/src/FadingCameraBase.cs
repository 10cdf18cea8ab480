/*
 * Shared base for fading cameras. It holds a dimming cap, clamped to 0..1 only when set through
 * the property, and the last level a subclass applied.
 */
using UnityEngine;

public abstract class FadingCameraBase : MonoBehaviour
{
  [SerializeField]
  private float maxDimmingAmount = 1f;

  public abstract void SetTransparencyLevel(float alpha);

  public Camera Camera
  {
    get
    {
      return GetComponent<Camera>();
    }
  }

  public float MaxDimmingAmount
  {
    get
    {
      return maxDimmingAmount;
    }
    set
    {
      maxDimmingAmount = Mathf.Clamp01(value);
    }
  }

  public float CurrentTransparencyLevel
  {
    get;
    protected set;
  }
}
