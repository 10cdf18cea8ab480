// Stand-in for NGUI: UISprite, a widget showing one sprite of an atlas (atlas and sprite name kept).
using UnityEngine;

/// <summary>
/// A sprite widget: keeps its atlas and sprite name; pixel-perfect sizing takes the sprite's size in
/// the atlas.
/// </summary>
public class UISprite : UIBasicSprite
{
    [SerializeField]
    private UIAtlas mAtlas;

    [SerializeField]
    private string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    /// <summary>The sprite's data in the atlas, or null when the atlas has no sprite of that name.</summary>
    private UISpriteData GetAtlasSprite()
    {
        return mAtlas != null && !string.IsNullOrEmpty(mSpriteName) ? mAtlas.GetSprite(mSpriteName) : null;
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sprite = GetAtlasSprite();
        if (sprite != null && (mType == Type.Simple || mType == Type.Filled))
        {
            AspectRatioSource keep = keepAspectRatio;
            keepAspectRatio = AspectRatioSource.Free;
            width = sprite.width;
            height = sprite.height;
            keepAspectRatio = keep;
            aspectRatio = (float)width / height;
        }
    }
}
