/*
 * Fades the materials of the given renderers toward a target alpha while BeTransparent keeps being
 * called each frame, and fades them back to fully opaque once the calls stop, writing the value to
 * each material's "_Alpha" float.
 */
using System.Collections.Generic;

using UnityEngine;

public class AutoTransparent : MonoBehaviour
{
    [SerializeField]
    private Renderer[] renderers;

    private List<Material> materials;

    private float m_Transparency = 1f;

    /// <summary>
    /// Cleared at the end of every Update, so one BeTransparent call lasts for a single frame.
    /// </summary>
    private bool shouldBeTransparent = true;

    public float TargetTransparency { get; set; }

    public float FadeInTimeout { get; set; }

    public float FadeOutTimeout { get; set; }

    public void BeTransparent()
    {
        shouldBeTransparent = true;
    }

    private void Start()
    {
        // Resets the fade settings to 1, which makes both fade rates zero; a caller must assign
        // them after Start, as ClearSight does each frame.
        m_Transparency = 1f;
        TargetTransparency = 1f;
        FadeInTimeout = 1f;
        FadeOutTimeout = 1f;

        if (materials == null)
        {
            materials = new List<Material>();
            foreach (Renderer renderer in renderers)
            {
                materials.AddRange(renderer.GetComponent<Renderer>().materials);
            }
        }
    }

    private void Update()
    {
        if (shouldBeTransparent)
        {
            if (m_Transparency > TargetTransparency)
            {
                // The rate covers the full fade span per timeout: target 0.3 and timeout 0.2 give
                // 0.7 / 0.2 = 3.5 alpha per second, reaching 0.3 from 1 in 0.2 s.
                m_Transparency -= (1 - TargetTransparency) * Time.deltaTime / FadeOutTimeout;
            }
        }
        else
        {
            m_Transparency += (1 - TargetTransparency) * Time.deltaTime / FadeInTimeout;
        }

        m_Transparency = Mathf.Clamp01(m_Transparency);
        foreach (Material material in materials)
        {
            material.SetFloat("_Alpha", m_Transparency);
        }

        shouldBeTransparent = false;
    }

    private void OnDestroy()
    {
        foreach (Material material in materials)
        {
            material.SetFloat("_Alpha", 1);
        }
    }
}
