/*
 * Shows one sprite from an NGUI atlas on a MeshRenderer quad. It sets the material's texture
 * offset and scale to the sprite's rectangle and sizes the transform to the sprite's aspect ratio.
 * Awake records the shared material's original tiling, Start applies the serialized sprite, and
 * later SetSprite calls repeat the setup. The Color and Alpha setters only mark a change; Update
 * then writes the color into every mesh vertex once per change.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteMesh : MonoBehaviour
{
    /// <summary>
    /// Converts spriteSize to local scale: size 1 on a 64x32 sprite gives 0.15 by 0.075.
    /// </summary>
    private const float QUAD_SCALE_COEFF = 0.075f;

    [SerializeField]
    private UIAtlas atlas;

    [SerializeField]
    private string spriteName;

    [SerializeField]
    private float spriteSize = 1f;

    [SerializeField]
    private Color color = Color.white;

    private MeshRenderer meshRenderer;
    /// <summary>
    /// Set by the Color and Alpha setters and cleared in Update, so vertex colors are rewritten at
    /// most once per frame.
    /// </summary>
    private bool changed;
    /// <summary>
    /// Tiling of the shared material taken in Awake; sprite UVs are scaled by it and shifted by
    /// mainOffset.
    /// </summary>
    private Vector2 mainScale;
    private Vector2 mainOffset;

    public Color Color
    {
        get
        {
            return this.color;
        }
        set
        {
            this.color = value;
            this.changed = true;
        }
    }

    public float Alpha
    {
        get
        {
            return this.color.a;
        }
        set
        {
            this.color.a = value;
            this.changed = true;
        }
    }

    #region Unity methods

    private void Awake()
    {
        Initialize();
    }
    private void Start()
    {
        SetSprite(spriteName, spriteSize);
    }

    private void Update()
    {
        if (changed)
        {
            changed = false;
            SetColor(color);
        }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Stores the name and size even when the sprite is missing; then only a warning is logged and
    /// the current look stays.
    /// </summary>
    public void SetSprite(string spriteName, float size)
    {
        this.spriteName = spriteName;
        this.spriteSize = size;
        var sprite = this.atlas.GetSprite(spriteName);
        if (sprite != null)
        {
            this.SetupSprite(sprite, size);
        }
        else
        {
            Logger.LogWarning(string.Format("Sprite {0} not found", spriteName), "UI");
        }
    }

    public void SetSprite(string spriteName)
    {
        this.SetSprite(spriteName, this.spriteSize);
    }
    #endregion

    #region Private methods

    private void Initialize()
    {
        this.meshRenderer = GetComponent<MeshRenderer>();

        // Read from sharedMaterial, before SetupSprite switches to the per-renderer copy, so later
        // sprite changes don't compound on their own results.
        this.mainScale = this.meshRenderer.sharedMaterial.GetTextureScale("_MainTex");
        this.mainOffset = this.meshRenderer.sharedMaterial.GetTextureOffset("_MainTex");
    }

    private void SetupSprite(UISpriteData spriteData, float size)
    {
        // NGUI sprite y counts down from the atlas top while UVs count up, hence the flip. A
        // 32-high sprite at y 0 in a 256-high atlas gets a v offset of 1 - 32/256 = 0.875.
        var uvOffset = new Vector2(
            (float)spriteData.x / this.atlas.texture.width,
            1.0f - (float)(spriteData.y + spriteData.height) / this.atlas.texture.height);

        var uvScale = new Vector2(
            (float)spriteData.width / this.atlas.texture.width,
            (float)spriteData.height / this.atlas.texture.height);

        // Accessing material gives this renderer its own copy, so other objects sharing the
        // material keep their tiling.
        this.meshRenderer.material.SetTextureOffset("_MainTex", Vector2.Scale(this.mainScale, uvOffset) + this.mainOffset);
        this.meshRenderer.material.SetTextureScale("_MainTex", Vector2.Scale(this.mainScale, uvScale));

        float aspectRatio = (float)spriteData.width / spriteData.height;
        this.transform.localScale = new Vector3(
            size * aspectRatio, size, 1f) * QUAD_SCALE_COEFF;
    }

    private void SetColor(Color color)
    {
        MeshFilter meshFilter = this.meshRenderer.GetComponent<MeshFilter>();

        // The colors array is a copy and must be assigned back to take effect; mesh here is this
        // object's own mesh instance.
        Color[] colors = meshFilter.mesh.colors;
        for (int ii = 0; ii < colors.Length; ii++)
        {
            colors[ii] = color;
        }

        meshFilter.mesh.colors = colors;
    }
    #endregion
}
