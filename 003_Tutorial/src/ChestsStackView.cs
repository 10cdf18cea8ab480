/*
 * Shows one inventory stack of chests as an icon with a count, and raises Selected with that chest
 * when its button is clicked. Setup must run before a click matters, because the chest passed to
 * Selected is only assigned there.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Extensions;
using Dranera.Troopers.Common.Utils;
using UnityEngine;

public sealed class ChestsStackView : MonoBehaviour
{
	private const int VIEW_HEIGHT = 190;

	[Tooltip("Label giving information about number of chest of the same quality in player's inventory.")]
	[SerializeField]
	private UISlicedCounter count;

	[Tooltip("Button tracking input on the item.")]
	[SerializeField]
	private UIEventButton itemButton;

	[Tooltip("Sprite visualizing the chest.")]
	[SerializeField]
	private UISprite itemIcon;

	private Chest chest;

	public event System.Action<Chest> Selected;

	private void Awake()
	{
		itemButton.Click += ItemButton_Click;
	}

    public void Setup(InventoryItemStack<Chest> chestsStack, string countFormat)
	{
		chest = chestsStack.Item;
		SetIcon();
		count.Show(chestsStack.Count);
	}

    public void Setup(InventoryItemStack<Chest> chestsStack)
    {
        chest = chestsStack.Item;
        SetIcon();
        count.Show(chestsStack.Count);
    }

	private void SetIcon()
	{
		itemIcon.TrySetSpritePicture(InventoryUtils.GetSpriteName(chest));
		// Only the height of 190 is fixed; the width follows the sprite's aspect ratio.
		itemIcon.SetSpriteSize(UIWidget.AspectRatioSource.BasedOnHeight, VIEW_HEIGHT);
	}

	private void ItemButton_Click()
	{
		OnSelected();
	}

	private void OnSelected()
	{
		var handler = Selected;

		if (handler != null)
		{
			handler(chest);
		}
	}
}
