/*
 * Sizes NGUI sprites. Resize applies the configured aspect source and size. Shrink restores the
 * native size, then caps height and width at shrinkBounds while keeping the sprite's proportions.
 */
using UnityEngine;

public class UISpriteResizer : MonoBehaviour
{
    [SerializeField]
    private UIWidget.AspectRatioSource aspectRatioSource;

    [SerializeField]
    private int aspectRatioSourceBasedSize;

    [SerializeField]
    private int shrinkBounds;

    public void Resize(UISprite sprite)
    {
        sprite.SetSpriteSize(aspectRatioSource, aspectRatioSourceBasedSize);
    }

    public void Shrink(UISprite sprite)
    {
        sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        sprite.MakePixelPerfect();

        // With bounds 150, a 100x300 sprite becomes 50x150 and a 200x100 sprite becomes 150x75.
        if (sprite.height > shrinkBounds)
        {
            sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            sprite.height = shrinkBounds;
        }

        if (sprite.width > shrinkBounds)
        {
            sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            sprite.width = shrinkBounds;
        }
    }
}
