/*
 * Loads prefabs, textures and materials by path, either returning them directly or handing them to
 * a completion callback. It also clears the resource cache or unloads a single asset.
 */
using System;
using UnityEngine;

public interface IResourceHelper {
	GameObject	LoadPrefab(string path);
	void		LoadPrefabAsync(string path, Action<GameObject> completeCallback);

	Texture		LoadTexture(string path);
	void		LoadTextureAsync(string path, Action<Texture> completeCallback);

	Material	LoadMaterial(string path);
	void		LoadMaterialAsync(string path, Action<Material> completeCallback);

	void		ClearResourcesCache();
	void		UnloadAsset(UnityEngine.Object asset);
}
