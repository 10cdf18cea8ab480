/*
 * Serializable record of one renderer's baked lightmap: the texture, the slot it occupied and the
 * scale-offset that maps the renderer into it. RenderersLightmappingCache stores these records and
 * reapplies them. It finds each lightmap's current slot by texture reference.
 */
using UnityEngine;

[System.Serializable]
public sealed class RendererLightmappingInfo
{
	[SerializeField]
	private Renderer renderer;
	[SerializeField]
	private Texture2D lightmap;
    /// <summary>
    /// Packs scale in x and y and offset in z and w, the layout Renderer.lightmapScaleOffset uses.
    /// </summary>
    [SerializeField]
    private Vector4 lightmapOffsetScale;
    [SerializeField]
    private int lightmapIndex;
    
    
    public RendererLightmappingInfo(Renderer renderer, Vector4 lightmapOffsetScale, Texture2D lightmap, int lightmapIndex)
    {
        this.renderer = renderer;
        this.lightmapOffsetScale = lightmapOffsetScale;
        this.lightmap = lightmap;
        this.lightmapIndex = lightmapIndex;
    }

    public Renderer Renderer
    {
		get
		{
			return renderer;
		}
    }

    public Vector4 LightmapOffsetScale
    {
		get
		{
			return lightmapOffsetScale;
		}
    }

    public Texture2D Lightmap
    {
        get
        {
            return lightmap;
        }

        set
        {
            lightmap = value;
        }
    }

    public int LightmapIndex
    {
        get
        {
            return lightmapIndex;
        }

        set
        {
            lightmapIndex = value;
        }
    }
}
