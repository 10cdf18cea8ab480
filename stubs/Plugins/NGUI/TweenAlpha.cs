// Stand-in for NGUI: TweenAlpha, tweens the alpha of a widget or panel (or a renderer's material).
using UnityEngine;

/// <summary>
/// Tweens the alpha of the object's UIRect (widget or panel), or of its renderer's material colour.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;

    public float to = 1f;

    private UIRect mRect;
    private Renderer mRenderer;
    private bool mCached;

    private float value
    {
        get
        {
            Cache();
            if (mRect != null)
            {
                return mRect.alpha;
            }
            return mRenderer != null ? mRenderer.material.color.a : 1f;
        }
        set
        {
            Cache();
            if (mRect != null)
            {
                mRect.alpha = value;
            }
            else if (mRenderer != null)
            {
                Color color = mRenderer.material.color;
                color.a = value;
                mRenderer.material.color = color;
            }
        }
    }

    /// <summary>Fades the object from its alpha now to the given one over the duration.</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    private void Cache()
    {
        if (!mCached)
        {
            mCached = true;
            mRect = GetComponent<UIRect>();
            if (mRect == null)
            {
                mRenderer = GetComponent<Renderer>();
            }
        }
    }
}
