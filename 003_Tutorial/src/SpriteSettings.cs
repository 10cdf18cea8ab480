/// <summary>
/// Holds a sprite name and a dimension scale, both fixed by the constructor.
/// </summary>
public sealed class SpriteSettings
{
	public SpriteSettings(string name, float dimensionsScale)
	{
		Name = name;
		DimensionsScale = dimensionsScale;
	}

	public string Name { get; private set; }

	public float DimensionsScale { get; private set; }
}
