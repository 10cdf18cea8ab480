// Stand-in for NGUI: UISpriteData, one sprite's rectangle in an atlas.
using System;

/// <summary>
/// A sprite of an atlas: its name, its rectangle on the atlas texture in pixels.
/// </summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x;
    public int y;
    public int width;
    public int height;
}
