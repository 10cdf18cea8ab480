/*
 * Picks between the referenced SD atlas and an HD replacement. When the screen is taller than
 * HDResolutionCutOff on iPhone, it loads the prefab named HDAtlasName and sets its UIAtlas as
 * ReferenceAtlas.replacement. Shorter screens keep the SD atlas.
 */
using UnityEngine;

public class AtlasesSwitcher : MonoBehaviour
{
    public bool disabled = false;
    public UIAtlas ReferenceAtlas;
    public string SDAtlasName;
    public string HDAtlasName;
    public int HDResolutionCutOff = 768;

    public void SetupAtlas()
    {
        if (disabled)
        {
            return;
        }

        // The comparison is strict: with the default 768, a screen exactly 768 pixels high stays
        // on SD.
        if (Screen.height > HDResolutionCutOff)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Debug.Log(string.Format("Screen height is more than {0}. Setting atlas {1} to HD",
                    HDResolutionCutOff, ReferenceAtlas.name));
                IResourceHelper helper = new ResourcesHelper();
                var go = helper.LoadPrefab(HDAtlasName);
                ReferenceAtlas.replacement = go.GetComponent<UIAtlas>();
            }
        }
        else
        {
            Debug.Log(string.Format("Continue with {0} SD atlas.", ReferenceAtlas.name));
        }
    }
}
