/// <summary>
/// Immutable pair of an NGUI atlas and a sprite name within it, returned by SpriteManager.
/// </summary>
public class SpriteInfo
{
  public SpriteInfo(UIAtlas atlas, string spriteName)
  {
    this.Atlas = atlas;
    this.SpriteName = spriteName;
  }

  public UIAtlas Atlas { get; private set; }

  public string SpriteName { get; private set; }
}
