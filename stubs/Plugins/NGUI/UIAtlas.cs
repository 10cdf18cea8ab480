// Stand-in for NGUI: UIAtlas, a list of named sprites on one texture (or a reference to another atlas).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An atlas: its sprites by name and its texture; an atlas with a replacement answers for it.
/// </summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField]
    private List<UISpriteData> mSprites = new List<UISpriteData>();

    [SerializeField]
    private Material material;

    private UIAtlas mReplacement;

    public List<UISpriteData> spriteList
    {
        get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
    }

    public Texture texture
    {
        get
        {
            if (mReplacement != null)
            {
                return mReplacement.texture;
            }
            return material != null ? material.mainTexture : null;
        }
    }

    public UIAtlas replacement
    {
        get { return mReplacement; }
        set { mReplacement = value != this ? value : null; }
    }

    public UISpriteData GetSprite(string name)
    {
        if (mReplacement != null)
        {
            return mReplacement.GetSprite(name);
        }
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (UISpriteData sprite in mSprites)
        {
            if (sprite != null && sprite.name == name)
            {
                return sprite;
            }
        }
        return null;
    }
}
