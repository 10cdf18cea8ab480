/*
 * Keeps a game object that is either assigned in the inspector or instantiated from a loaded
 * prefab under a pivot. StartEnabling activates it, instantiating it first when needed, and then
 * runs a callback. Disable deactivates it and can also destroy it and unload unused assets.
 * IsInstantiated, based on the loadedGameObject field, decides which path each call takes.
 */
using UnityEngine;

/// <summary>
/// LightWeightGameObject provides functionality for instantiating underlying
/// game object on demand with actual loading and destroying it on hide.
/// </summary>
public sealed class LightWeightGameObject : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Pivot for the game object to instantiate.")]
    private Transform pivot = null;

    [SerializeField]
    [Tooltip("Reference to the actually loaded game object.")]
    private GameObject loadedGameObject = null;

    [SerializeField]
    [Tooltip("Value indicating if the underlying object must be destroyed after hiding.")]
    private bool isDestroyOnHide = false;

    public GameObject GameObject
    {
        get { return loadedGameObject; }
    }

    private bool IsInstantiated
    {
        get { return GameObject != null; }
    }

    private IResourceHelper ResourceHelper
    {
        // Creates a new helper on every access.
        get { return new ResourcesHelper(); }
    }

    public void StartEnabling(System.Action onEnableFinished = null)
    {
        // When nothing is loaded, the callback runs only from the instantiation path, so it is
        // skipped if no prefab gets instantiated.
        if (!IsInstantiated)
        {
            StartGameObjectInstantiation(() => 
            {
                FinishEnabling(onEnableFinished);
            });
        }
        else
        {
            FinishEnabling(onEnableFinished);
        }
    }

    public void Disable()
    {
        if (IsInstantiated)
        {
            GameObject.SetActive(false);
            
            // Once the destroy takes effect, loadedGameObject compares equal to null, so the next
            // StartEnabling loads the object again.
            if (isDestroyOnHide)
            {
                CleanUp();
            }
        }
    }

    private void FinishEnabling(System.Action onEnableFinished = null)
    {   
        if (IsInstantiated)
        {
            GameObject.SetActive(true);
        }

        if (onEnableFinished != null)
        {
            onEnableFinished();
        }
    }

    private string GetResourcePath()
    {
        return string.Empty;
    }

    private void StartGameObjectInstantiation(System.Action onInstantiated = null)
    {
        string pathToInstantiated = GetResourcePath();
        // A null or empty path loads nothing, and onInstantiated is then never called.
        if (!string.IsNullOrEmpty(pathToInstantiated))
        {
            GameObject goToInstantiate = ResourceHelper.LoadPrefab(pathToInstantiated);
            Instantiate(goToInstantiate, onInstantiated);
        }
    }

    private void Instantiate(GameObject go, System.Action onInstantiated = null)
    {
        if (go)
        {
            loadedGameObject = GameObject.Instantiate(go) as GameObject;
            // Falls back to this component's transform when no pivot is assigned.
            SetPivot(pivot ? pivot : transform);
            
            if (onInstantiated != null)
            {
                onInstantiated();
            }
        }
    }

    private void SetPivot(Transform pivot)
    {
        if (IsInstantiated)
        {
            GameObject.transform.parent = pivot;
            GameObject.transform.Reset(true);
        }
    }

    private void CleanUp()
    {
        Destroy(GameObject);
        // Asks Unity to unload assets that are no longer referenced, such as ones used only by the
        // destroyed object.
        Resources.UnloadUnusedAssets();
    }
}
