// Stand-in for NGUI: UIBasicSprite, the base of sprites and textures (draw type, flip, fill amount).
using UnityEngine;

/// <summary>
/// A widget drawn from an image: keeps how it is drawn (simple or filled), its flip and the filled part
/// (0 to 1).
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Filled,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
    }

    [SerializeField]
    protected Type mType = Type.Simple;

    [SerializeField]
    protected Flip mFlip = Flip.Nothing;

    [SerializeField]
    protected float mFillAmount = 1f;

    public Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
