/*
 * Hosts a fixed set of arena tiles and re-raises their four button events as its own, so a
 * presenter subscribes once to the list instead of once per tile. Setup fills tiles in order and
 * hides those beyond the arena count. Arenas beyond the tile count are not shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class PvpArenaListView : MonoBehaviour
{
	[SerializeField] private PvpArenaTileView[] tiles;
	[SerializeField] private UILayout layout;

	public event Action<IArena> BuyPassButtonClick;
	public event Action<IArena> ArenaButtonClick;
	public event Action<IArena> RewardsButtonClick;
	public event Action<IArena> RanksButtonClick;

	private void Awake()
	{
		foreach (var tile in tiles)
		{
			tile.BuyPassButtonClick += OnBuyPassButtonClick;
			tile.ArenaButtonClick += OnArenaButtonClick;
			tile.RewardsButtonClick += OnRewardsButtonClick;
			tile.RanksButtonClick += OnRanksButtonClick;
		}
	}

	public void Setup(IList<IArena> arenas)
	{
		for (var i = 0; i < tiles.Length; i++)
		{
			if (i < arenas.Count)
			{
				tiles[i].gameObject.SetActive(true);
				tiles[i].SetupView(arenas[i]);
			}
			else
			{
				tiles[i].gameObject.SetActive(false);
			}
		}
	}

	public void Layout()
	{
		// Repositions after Setup has changed tile visibility; the presenter calls it right after
		// Setup.
		layout.Reposition();
	}

	private void OnBuyPassButtonClick(IArena arena)
	{
		if (BuyPassButtonClick != null)
		{
			BuyPassButtonClick(arena);
		}
	}

	private void OnArenaButtonClick(IArena arena)
	{
		if (ArenaButtonClick != null)
		{
			ArenaButtonClick(arena);
		}
	}

	private void OnRewardsButtonClick(IArena arena)
	{
		if (RewardsButtonClick != null)
		{
			RewardsButtonClick(arena);
		}
	}

	private void OnRanksButtonClick(IArena arena)
	{
		if (RanksButtonClick != null)
		{
			RanksButtonClick(arena);
		}
	}
}
