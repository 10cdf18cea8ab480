/*
 * Shows rarity names and colors on a fixed set of item slots. Slots are filled in order and the
 * rest are hidden; rarities beyond the slot count are not shown. The layout is repositioned after
 * every setup, once visibility has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;

public class RaritiesListView : MonoBehaviour
{
	[SerializeField] private RarityItemView[] rarityItems;
	[SerializeField] private UILayout layout;
	[SerializeField] private GameColorsSettings colors;

	public void Setup(IList<Rarity> rarities)
	{
		for (var i = 0; i < rarityItems.Length; i++)
		{
			if (i < rarities.Count)
			{
				var rarityName = RarityLocUtils.GetLocalizedName(rarities[i]);
				var rarityColor = colors.Rarity.GetColor(rarities[i]);
				rarityItems[i].Setup(rarityName, rarityColor);
				rarityItems[i].Enable();
			}
			else
			{
				rarityItems[i].Disable();
			}
		}

		layout.Reposition();
	}

	/// <summary>
	/// Plain serializable class, so each slot's fields are set inline as array entries in the
	/// inspector. Enable and Disable toggle its root object.
	/// </summary>
	[Serializable]
	private class RarityItemView
	{
		[SerializeField] private GameObject root;
		[SerializeField] private UISprite backgroundSprite;
		[SerializeField] private UILabel rarityLabel;

		public void Setup(string rarityName, Color rarityColor)
		{
			backgroundSprite.color = rarityColor;
			rarityLabel.text = rarityName;
		}

		public void Enable()
		{
			root.SetActive(true);
		}

		public void Disable()
		{
			root.SetActive(false);
		}
	}
}
