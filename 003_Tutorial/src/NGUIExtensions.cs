/*
 * Extension helpers for NGUI widgets: resizing, recoloring, detaching anchors, reparenting,
 * loading a material and assigning sprites by name. Sprite assignment looks in the sprite's own
 * atlas first. It then asks the SpriteManager singleton to search its atlases, and finally falls
 * back to a placeholder sprite from the manager with a warning. The return value reports only
 * whether the requested name itself was found.
 */
using UnityEngine;

public static class NGUIExtensions
{
    private const string DUMMY_SPRITE_NAME = "IconNotReady";

    private static SpriteManager SpriteManager
    {
        get { return PersistentGenericSingleton<SpriteManager>.Instance; }
    }

    /// <summary>
    /// Scales from the widget's pixel-perfect size, not its current size, so repeated calls don't
    /// compound. A 100x40 sprite at scale 1.5 becomes 150x60 every time; fractions are truncated by
    /// the int casts.
    /// </summary>
    public static void SetWidgetScale(this UIWidget widget, float scale)
    {
        widget.MakePixelPerfect();
        Vector2 originalSize = widget.localSize;

        int newWidth = (int)(originalSize.x * scale);
        int newHeight = (int)(originalSize.y * scale);

        widget.SetDimensions(newWidth, newHeight);
    }

    /// <summary>
    /// Replaces only alpha, keeping the widget's current RGB.
    /// </summary>
    public static void SetTransparency(this UIWidget widget, float value)
    {
        Color targetColor = new Color(widget.color.r, widget.color.g, widget.color.b, value);
        widget.color = targetColor;
    }

    /// <summary>
    /// The reverse of SetTransparency: RGB comes from value, alpha stays the widget's own.
    /// </summary>
    public static void SetColorAndSaveAlpha(this UIWidget widget, Color value)
    {
        Color targetColor = new Color(value.r, value.g, value.b, widget.alpha);
        widget.color = targetColor;
    }

    /// <summary>
    /// Updates anchors once so the rect takes its anchored placement, then clears all four targets
    /// so it keeps that placement without further anchoring.
    /// </summary>
    public static void RemoveAnchors(this UIRect rect)
    {
        rect.UpdateAnchors();
        rect.leftAnchor.target = null;
        rect.rightAnchor.target = null;
        rect.topAnchor.target = null;
        rect.bottomAnchor.target = null;
    }

    public static bool TrySetSpritePicture(this UISprite sprite, string spriteName, bool makePixelPerfect = true)
    {
        bool result = false;
        // A null sprite or atlas returns false at once, without trying the manager or the
        // placeholder.
        if (sprite == null || sprite.atlas == null)
        {
            return false;
        }

        UISpriteData spriteData = sprite.atlas.GetSprite(spriteName);
        if (spriteData != null)
        {
            sprite.spriteName = spriteName;
            result = true;
        }
        else
        {
            // The manager searches its own atlases; on a match the sprite is moved to that atlas.
            if (SpriteManager != null)
            {
                SpriteInfo spriteInfo = SpriteManager.GetSpriteInfo(spriteName);
                if (spriteInfo != null)
                {
                    sprite.atlas = spriteInfo.Atlas;
                    sprite.spriteName = spriteInfo.SpriteName;

                    result = true;
                }
            }
        }

        // This happens before the placeholder below is assigned, so when no sprite is found the
        // size still matches the previously set sprite.
        if (makePixelPerfect)
        {
            sprite.MakePixelPerfect();
        }

        // The placeholder keeps something visible, but result stays false so callers can tell the
        // name was not found.
        if (!result)
        {
            Logger.LogWarning(string.Format("Sprite with name {0} can not found in atlases. Trying to load dummy sprite.", spriteName), "UNGROUPED");

            if (SpriteManager != null)
            {
                SpriteInfo spriteInfo = SpriteManager.GetSpriteInfo(DUMMY_SPRITE_NAME);
                if (spriteInfo != null)
                {
                    sprite.atlas = spriteInfo.Atlas;
                    sprite.spriteName = spriteInfo.SpriteName;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Aspect locking is turned off while MakePixelPerfect restores the native size. The requested
    /// mode is then set and one side forced to maxSideSizeValue, letting NGUI derive the other side
    /// from the locked ratio.
    /// </summary>
    public static void SetSpriteSize(this UISprite sprite, UIWidget.AspectRatioSource aspectRatioSource, int maxSideSizeValue)
    {
        sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        sprite.MakePixelPerfect();
        sprite.keepAspectRatio = aspectRatioSource;

        SetSpriteSizeBasedOn(sprite, aspectRatioSource, maxSideSizeValue);
    }

    public static void SetWidgetParent(this GameObject target, GameObject parent)
    {
        target.transform.SetParent(parent.transform);
        // Tells the NGUI widgets under target that their parent changed so they can find their new
        // panel.
        NGUITools.MarkParentAsChanged(target);
    }

    /// <summary>
    /// Loads the material through a new ResourcesHelper on each call; nothing changes when the
    /// material or the texture is null.
    /// </summary>
    public static void SetMaterial(this UITexture texture, string materialResourse)
    {
        IResourceHelper resourceHelper = new ResourcesHelper(false, false);
        Material material = resourceHelper.LoadMaterial(materialResourse);

        if (material != null && texture != null)
        {
            texture.material = material;
            texture.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Recolors the object's own UIWidget and those on its active descendants; a null parent is
    /// ignored.
    /// </summary>
    public static void SetWidgetsColor(this GameObject widgetsParent, Color color)
    {
        if (widgetsParent == null)
        {
            return;
        }

        UIWidget[] widgets = widgetsParent.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets)
        {
            widget.color = color;
        }
    }

    /// <summary>
    /// BasedOnHeight sets only height and BasedOnWidth only width; any other mode, such as Free,
    /// sets both sides to the value, giving a square.
    /// </summary>
    private static void SetSpriteSizeBasedOn(UISprite sprite, UIWidget.AspectRatioSource aspectRatioSource, int maxSideSizeValue)
    {
        switch (aspectRatioSource)
        {
            case UIWidget.AspectRatioSource.BasedOnHeight:
                sprite.height = maxSideSizeValue;
                break;
            case UIWidget.AspectRatioSource.BasedOnWidth:
                sprite.width = maxSideSizeValue;
                break;
            default:
                sprite.width = maxSideSizeValue;
                sprite.height = maxSideSizeValue;
                break;
        }
    }
}
