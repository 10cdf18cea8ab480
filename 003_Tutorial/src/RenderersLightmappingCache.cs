/*
 * Reapplies stored lightmap bindings to renderers on Awake, in edit mode as well as in play. Awake
 * merges any cached lightmap textures missing from LightmapSettings.lightmaps into that array. It
 * then points each renderer at its texture's index in the array and restores the renderer's
 * scale-offset. The context-menu methods refresh the stored textures or indexes from the current
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public sealed class RenderersLightmappingCache : MonoBehaviour
{ 
    [SerializeField]
    private RendererLightmappingInfo[] renderersLightmappingInfo;

    
    private void Awake()
    {
        if (renderersLightmappingInfo != null && renderersLightmappingInfo.Length > 0)
        {
            UpdateRenderersLightmappingSettings();
        }
    }

    public void SetLightmappingInfo(RendererLightmappingInfo[] lightmappingInfos)
    {
        renderersLightmappingInfo = lightmappingInfos;
    }

    [ContextMenu("Update Lightmapping Info Lightmap Texture")]
    public void UpdateLightmappingInfo()
    {
        // Assumes each stored LightmapIndex is valid for the current LightmapSettings.lightmaps;
        // an out-of-range index throws.
        foreach (var info in renderersLightmappingInfo)
        {
            info.Lightmap = LightmapSettings.lightmaps[info.LightmapIndex].lightmapLight;
        }
    }

    [ContextMenu("Restore Lightmap Index")]
    private void UpdateLightmapIndex()
    {
        foreach (var info in renderersLightmappingInfo)
        {
            info.LightmapIndex = info.Renderer.lightmapIndex;
        }
    }

    [ContextMenu("Update Lightmaps")]
    private void UpdateRenderersLightmappingSettings()
    {
        TryUpdateSceneLightmapsData();

        for (int i = 0; i < renderersLightmappingInfo.Length; i++)
        {
            var renderersLightmappingInfo = this.renderersLightmappingInfo[i];
            UpdateRendererLightmappingSettings(renderersLightmappingInfo);
        }
    }

    private void TryUpdateSceneLightmapsData()
    {
        var lightmaps = GetUpdatedLightmaps();

        // Assigns only when the count changed. The merged list starts from the current array, so a
        // different count means textures were appended.
        if (LightmapSettings.lightmaps.Length != lightmaps.Count)
        {
            LightmapSettings.lightmaps = lightmaps.ToArray();
        }
    }

    private void UpdateRendererLightmappingSettings(RendererLightmappingInfo rendererLightmappingInfo)
    {
        var renderer = rendererLightmappingInfo.Renderer;
		// The index is resolved by texture reference rather than by the stored LightmapIndex. A
		// texture not found in the array yields -1, which leaves the renderer without a lightmap.
		renderer.lightmapIndex = GetLightmapIndex(rendererLightmappingInfo.Lightmap);
        renderer.lightmapScaleOffset = rendererLightmappingInfo.LightmapOffsetScale; 
    }

    private List<LightmapData> GetUpdatedLightmaps()
    {
        List<LightmapData> result = new List<LightmapData>(LightmapSettings.lightmaps);

        foreach (var lightmapInfo in renderersLightmappingInfo)
        {
            if (lightmapInfo.Lightmap != null)
            {
                var cachedLightmap = lightmapInfo.Lightmap;
                // Compares by reference, so a texture already in the list is not added twice. For
                // example, two renderers sharing one lightmap add it only once.
                bool isLightmapUnique = !result.Exists((data)=> ReferenceEquals(data.lightmapLight, cachedLightmap));
				if (isLightmapUnique)
				{
					var currentLightmap = new LightmapData
					{
						lightmapLight = cachedLightmap
					};
					result.Add(currentLightmap);
				}     
			}     
        }
        return result;
    }

    private int GetLightmapIndex(Texture2D lightmap)
    {
        LightmapData[] lightmaps = LightmapSettings.lightmaps;
        for(int i = 0; i < lightmaps.Length; i++)
        {
            if(ReferenceEquals(lightmaps[i].lightmapLight ,lightmap))
            {
                return i;
            }
        }

        return -1;

    }
}
