/*
 * Loads prefabs, textures and materials from Resources, either at once or through a coroutine run
 * on the RunBehaviour singleton. Results can go into a dictionary cache that all instances share.
 * Paths carry an extension, which is stripped before loading. Cache keys are the full paths as
 * passed. Each load result is passed to AssertUtils.ResourceLoaded together with the
 * throwExceptionIfNotFound flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public sealed class ResourcesHelper : IResourceHelper
{
    /// <summary>
    /// Static, so it is shared by all instances. Entries stay until ClearResourcesCache runs, even
    /// for instances that have useCache off.
    /// </summary>
    private static readonly Dictionary<string, UnityEngine.Object> ResourceCache = new Dictionary<string, UnityEngine.Object>();
    private readonly bool useCache;
    private readonly bool throwExceptionIfNotFound;

    /// <summary>
    /// By default there is no caching and throwExceptionIfNotFound is true.
    /// </summary>
    public ResourcesHelper()
    {
        this.useCache = false;
        this.throwExceptionIfNotFound = true;
    }

    public ResourcesHelper(bool useCache, bool throwExceptionIfNotFound)
    {
        this.useCache = useCache;
        this.throwExceptionIfNotFound = throwExceptionIfNotFound;
    }

    public GameObject LoadPrefab(string path)
    {
        GameObject go = this.Load<GameObject>(path + ".prefab");
        return go;
    }

    public void LoadPrefabAsync(string path, Action<GameObject> completeCallback)
    {
        this.LoadAsync(path + ".prefab", completeCallback);
    }

    public Texture LoadTexture(string path)
    {
        // No extension is appended here, unlike for prefabs, and the path is loaded as given apart
        // from any extension it already has.
        Texture texture = this.Load<Texture>(path);
        return texture;
    }

    public void LoadTextureAsync(string path, Action<Texture> completeCallback)
    {
        this.LoadAsync(path, completeCallback);
    }

    public Material LoadMaterial(string path)
    {
        Material material = this.Load<Material>(path);
        return material;
    }

    public void LoadMaterialAsync(string path, Action<Material> completeCallback)
    {
        this.LoadAsync(path + ".mat", completeCallback);
    }

    public void ClearResourcesCache()
    {
        Logger.Log("Clearing resources cache.");
        ResourceCache.Clear();
    }

    public void UnloadAsset(UnityEngine.Object asset)
    {
        Resources.UnloadAsset(asset);
    }

    private T Load<T>(string path) where T : UnityEngine.Object
    {
        // A cache hit skips both Resources.Load and the assertion.
        if (useCache && ResourceCache.ContainsKey(path))
        {
            return (T)ResourceCache[path];
        }

        // Drops the final extension, so for example Units/Tank.prefab loads Units/Tank.
        string pathWithoutFileExt = Path.GetDirectoryName(path) + "/" + Path.GetFileNameWithoutExtension(path);
        var asset = Resources.Load<T>(pathWithoutFileExt);
        AssertUtils.ResourceLoaded(asset, path, throwExceptionIfNotFound);
        // Null results are not cached, so a later call tries the load again.
        if (useCache && asset != null)
        {
            ResourceCache[path] = asset;
        }

        return asset;
    }

    private void LoadAsync<T>(string path, Action<T> completeCallback) where T : UnityEngine.Object
    {
        if (this.useCache && ResourceCache.ContainsKey(path))
        {
            // On a cache hit, the callback runs before LoadAsync returns. On a miss, it runs in a
            // later frame from the coroutine.
            completeCallback((T)ResourceCache[path]);
            return;
        }

        PersistentGenericSingleton<RunBehaviour>.Instance.StartCoroutine(this.LoadResourceCoroutine(path, completeCallback));
    }

    private IEnumerator LoadResourceCoroutine<T>(string path, Action<T> completeCallback)
        where T : UnityEngine.Object
    {
        string pathWithoutFileExt = Path.GetDirectoryName(path) + "/" + Path.GetFileNameWithoutExtension(path);
        ResourceRequest request = Resources.LoadAsync<T>(pathWithoutFileExt);
        // Yielding the ResourceRequest resumes the coroutine once loading has finished.
        yield return request;

        AssertUtils.ResourceLoaded(request.asset, path, throwExceptionIfNotFound);
        if (useCache && request.asset != null)
        {
            ResourceCache[path] = request.asset;
        }

        // request.asset may be null if nothing was found, and then the callback receives null.
        completeCallback((T)request.asset);
    }
}
