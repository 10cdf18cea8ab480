// Stand-in for NGUI: UITexture, a widget showing a whole texture (texture and material kept).
using UnityEngine;

/// <summary>
/// A texture widget: keeps its texture and material; pixel-perfect sizing takes the texture's size.
/// </summary>
public class UITexture : UIBasicSprite
{
    [SerializeField]
    private Texture mTexture;

    [SerializeField]
    private Material mMaterial;

    public Texture mainTexture
    {
        get { return mTexture != null ? mTexture : mMaterial != null ? mMaterial.mainTexture : null; }
        set { mTexture = value; }
    }

    public Material material
    {
        get { return mMaterial; }
        set { mMaterial = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture texture = mainTexture;
        if (texture != null && (mType == Type.Simple || mType == Type.Filled))
        {
            AspectRatioSource keep = keepAspectRatio;
            keepAspectRatio = AspectRatioSource.Free;
            width = texture.width;
            height = texture.height;
            keepAspectRatio = keep;
            aspectRatio = (float)width / height;
        }
    }
}
