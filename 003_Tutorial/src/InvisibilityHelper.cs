/*
 * Makes the renderers under a root transform invisible by filling each material slot with one
 * material loaded through ResourcesHelper, and later restores the original arrays. BecomeInvisible
 * walks the hierarchy, stores each renderer's material array, then overwrites it. BecomeVisible
 * writes the stored arrays back and empties both collections. While the invisible flag is set,
 * further BecomeInvisible calls return at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvisibilityHelper
{
    private const string INVISIBILITY_MATERIAL_PATH = "Materials/InvisibleMaterial";
    private ResourcesHelper resources;
    private Material invisibleMaterial;
    private List<Renderer> allRenderers;
    private Dictionary<Renderer, Material[]> backupMaterials;
    private Transform root;
    private bool invisible;

    public InvisibilityHelper(Transform root)
    {
        this.root = root;
        resources = new ResourcesHelper();
        invisibleMaterial = resources.LoadMaterial(INVISIBILITY_MATERIAL_PATH);
        allRenderers = new List<Renderer>();
        backupMaterials = new Dictionary<Renderer, Material[]>();
    }

    public void BecomeInvisible()
    {
        if (invisible)
        {
            return;
        }

        invisible = true;
        allRenderers.Clear();
        CollectRenderers(root);
        // Backups must be taken before the swap; in the other order the stored arrays would
        // already hold the invisible material.
        BackupMaterials();
        AssignInvisibleMaterial();
    }

    public void BecomeVisible()
    {
        invisible = false;
        RestoreMaterials();
        Reset();
    }

    private void Reset()
    {
        allRenderers.Clear();
        backupMaterials.Clear();
    }

    private void AssignInvisibleMaterial()
    {
        foreach (var rend in allRenderers)
        {
            // The replacement keeps the renderer's slot count: a renderer with 3 materials gets an
            // array of 3 references to the invisible material.
            var backupMaterialArray = new Material[rend.materials.Length];
            for (var i = 0; i < backupMaterialArray.Length; i++)
            {
                backupMaterialArray[i] = invisibleMaterial;
            }

            rend.materials = backupMaterialArray;
        }
    }

    private void BackupMaterials()
    {
        foreach (var rend in allRenderers)
        {
            // The first backup stored for a renderer is kept, so a second pass cannot overwrite it
            // before Reset clears the dictionary.
            if (!backupMaterials.ContainsKey(rend))
            {
                backupMaterials.Add(rend, rend.materials);
            }
        }
    }

    private void RestoreMaterials()
    {
        foreach (var rend in allRenderers)
        {
            // A renderer destroyed while invisible compares equal to null in Unity and is skipped.
            if (rend != null && backupMaterials.ContainsKey(rend))
            {
                rend.materials = backupMaterials[rend];
            }
        }
    }

    private void CollectRenderers(Transform root)
    {
        // Returning here also prunes the whole subtree, so no renderers below a shadow, particle
        // or line object are touched.
        if (ShouldSkipTransform(root))
        {
            return;
        }

        var renderer = root.GetComponent<Renderer>();
        if (renderer != null && !allRenderers.Contains(renderer))
        {
            allRenderers.Add(renderer);
        }

        if (root.childCount > 0)
        {
            foreach (Transform child in root)
            {
                CollectRenderers(child);
            }
        }
    }

    private bool ShouldSkipTransform(Transform obj)
    {
        var result = false;
        result |= obj.name == "Shadow";
        result |= obj.GetComponent<ParticlesVfx>() != null;
        result |= obj.GetComponent<LineRenderer>() != null;
        result |= obj.GetComponent<ParticleSystem>() != null;
        return result;
    }
}
