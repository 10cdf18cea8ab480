// Stand-in for NGUI: TweenColor, tweens the colour of a widget (or a renderer's material).
using UnityEngine;

/// <summary>
/// Tweens the colour of the object's widget, or of its renderer's material.
/// </summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;

    public Color to = Color.white;

    private UIWidget mWidget;
    private Renderer mRenderer;
    private bool mCached;

    public Color value
    {
        get
        {
            Cache();
            if (mWidget != null)
            {
                return mWidget.color;
            }
            return mRenderer != null ? mRenderer.material.color : Color.black;
        }
        set
        {
            Cache();
            if (mWidget != null)
            {
                mWidget.color = value;
            }
            else if (mRenderer != null)
            {
                mRenderer.material.color = value;
            }
        }
    }

    /// <summary>Tweens the object from its colour now to the given one over the duration.</summary>
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.FinishIfInstant();
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    private void Cache()
    {
        if (!mCached)
        {
            mCached = true;
            mWidget = GetComponent<UIWidget>();
            if (mWidget == null)
            {
                mRenderer = GetComponent<Renderer>();
            }
        }
    }
}
