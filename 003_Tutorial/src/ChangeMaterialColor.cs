/*
 * Tints every assigned renderer by writing the given colour into its material's "_TintColor"
 * property.
 */
using UnityEngine;

public class ChangeMaterialColor : MonoBehaviour 
{
    [SerializeField]
    private Renderer[] renderers;

    public void SetTintColor(Color tintColor)
    {
        foreach (Renderer renderer in renderers)
        {
            renderer.material.SetColor("_TintColor", tintColor);
        }
    }
}
