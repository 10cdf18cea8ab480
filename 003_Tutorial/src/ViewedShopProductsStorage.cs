/*
 * Keeps the identities of shop products the player has viewed. It loads them lazily from player
 * prefs on first access and writes them back on pause, quit and every scene load. A lookup matches
 * by IsIdentical, so one stored identity can cover several product identities. Recording a view
 * first drops stored identities that report being newer than the new one, then appends it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

public sealed class ViewedShopProductsStorage : LazyPersistentSingleton<ViewedShopProductsStorage>
{
	private const string STORAGE_KEY = "ShopNewArrivals";
	private List<ShopNewArrivalIdentity> viewedProductIdentities;
	private readonly IDataSerializer serializer = new TroopersSerializer();

	private List<ShopNewArrivalIdentity> ViewedProductIdentities
	{
		get
		{
			if (this.viewedProductIdentities == null)
			{
				// Loaded only once; after that the in-memory list is what gets read and stored.
				this.viewedProductIdentities = this.LoadViewedProductIdentities();
			}

			return this.viewedProductIdentities;
		}
	}

	public bool IsViewed(ShopNewArrivalIdentity identity)
	{
		AssertUtils.NotNull(identity, "ShopNewArrivalIdentity");
		return this.ViewedProductIdentities.Exists(id => id.IsIdentical(identity));
	}

	public void SetViewed(ShopNewArrivalIdentity identity)
	{
		AssertUtils.NotNull(identity, "ShopNewArrivalIdentity");
		// Removal runs before Add, so an equipment entry with a lower supplied count is replaced
		// rather than kept alongside the new one.
		this.RemoveReplacedViewedIdentities(identity);
		this.ViewedProductIdentities.Add(identity);
	}

	private void RemoveReplacedViewedIdentities(ShopNewArrivalIdentity identity)
	{
		// Matches are collected first and removed afterwards, because a List cannot be changed
		// while it is being enumerated.
		List<ShopNewArrivalIdentity> identitiesToRemove = new List<ShopNewArrivalIdentity>(this.ViewedProductIdentities.Count);

		foreach (ShopNewArrivalIdentity viewedProductIdentity in this.ViewedProductIdentities)
		{
			if (viewedProductIdentity.IsNewerThan(identity))
			{
				identitiesToRemove.Add(viewedProductIdentity);
			}
		}

		foreach (ShopNewArrivalIdentity toRemove in identitiesToRemove)
		{
			this.ViewedProductIdentities.Remove(toRemove);
		}
	}

	private List<ShopNewArrivalIdentity> LoadViewedProductIdentities()
	{
		IList<ShopNewArrivalIdentity> list = AuthorizedPlayerPrefs.GetPlayerPrefsList<ShopNewArrivalIdentity>(STORAGE_KEY, this.serializer);
		return new List<ShopNewArrivalIdentity>(list);
	}

	private void StoreViewedProductIdentities()
	{
		AuthorizedPlayerPrefs.SetPlayerPrefsList(STORAGE_KEY, this.ViewedProductIdentities, this.serializer);
		PlayerPrefs.Save();
	}

	[UsedImplicitly]
	private void Awake()
	{
		// Saves on every scene load in addition to pause and quit.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += this.SceneManager_SceneLoaded;
	}

	private void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			this.StoreViewedProductIdentities();
		}
	}

	protected override void OnApplicationQuit()
	{
		base.OnApplicationQuit();
		this.StoreViewedProductIdentities();
	}

	private void SceneManager_SceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadSceneMode)
	{
		this.StoreViewedProductIdentities();
	}
}
