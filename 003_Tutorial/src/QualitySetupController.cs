/*
 * On Start, reads the tier chosen by QualityManager and removes content for lower tiers. Tier 1
 * disables the high-quality objects. Tier 2 also disables the mid-quality objects and every active
 * particle system. Each tier caps maximumLOD on the listed shaders, so those shaders fall back to
 * cheaper subshaders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QualitySetupController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] hightQualityObjects;
    [SerializeField]
    private GameObject[] midQualityObjects;
    [SerializeField]
    private string[] shadersWithLods;
    
    [SerializeField]
    private int hightQualityShaderLOD = int.MaxValue;
    [SerializeField]
    private int midQualityShaderLOD = 500;
    [SerializeField]
    private int lowQualityShaderLOD = 200;


    private void Start()
    {

        // Relies on QualityManager.SetQualityLevel having run earlier. Otherwise QualityLevel is
        // still 0 and the high tier applies.
        switch (QualityManager.QualityLevel)
        {
            case 0:
                SetShadersMaxLOD(hightQualityShaderLOD);
                break;

            case 1:
                DisableObjects(hightQualityObjects);
                SetShadersMaxLOD(midQualityShaderLOD);
                break;

            case 2:
                DisableParticles();
                DisableObjects(midQualityObjects);
                DisableObjects(hightQualityObjects);
                SetShadersMaxLOD(lowQualityShaderLOD);
                break;
        }
    }

    private void DisableParticles()
    {
        Object[] objects = FindObjectsOfType(typeof(ParticleSystem));
        foreach (ParticleSystem obj in objects)
        {
            obj.gameObject.SetActive(false);
        }
    }

    private void DisableObjects(IEnumerable<GameObject> objects)
    {
        foreach (GameObject obj in objects)
        {
            obj.SetActive(false);
        }
    }

    private void SetShadersMaxLOD(int lod)
    {
        foreach (string shader in shadersWithLods)
        {
            // Each entry must be a shader name that Shader.Find resolves.
            Shader.Find(shader).maximumLOD = lod;
        }
    }
}
