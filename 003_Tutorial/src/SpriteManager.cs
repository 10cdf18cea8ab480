/*
 * Persistent singleton that searches its serialized atlases in order for a sprite with exactly the
 * given name. It returns the first atlas that holds it, or null when no atlas does.
 */
using System.Linq;

public sealed class SpriteManager : PersistentGenericSingleton<SpriteManager>
{
    [UnityEngine.SerializeField]
    private UIAtlas[] atlases;

    public SpriteInfo GetSpriteInfo(string spriteName)
    {
        foreach (UIAtlas atlas in atlases)
        {
            UISpriteData spriteData = atlas.spriteList.FirstOrDefault(spriteData1 => spriteData1.name == spriteName);
            if (spriteData != null)
            {
                return new SpriteInfo(atlas, spriteName);
            }
        }

        return null;
    }
}
