/*
 * Binds one inventory stack of draft cards to an icon view that also shows the stack count. A
 * button click raises Selected with the card stored by Setup.
 */
using System;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class DraftCardsStackView : MonoBehaviour
{
    [Tooltip("Object visualizing single draft card.")]
	[SerializeField]
    private DraftCardIconView view;

    [Tooltip("Button tracking input on the item.")]
    [SerializeField]
    private UIEventButton itemButton;

    private DraftCard item;

    public event Action<DraftCard> Selected;

    private void Awake()
    {
        this.itemButton.Click += ItemButton_Click;
    }

    public void Setup(InventoryItemStack<DraftCard> draftCardsStack)
    {
		// The count goes to the icon view, which hides its label when the count is zero.
		view.Setup(draftCardsStack.Item.Identity.Name, draftCardsStack.Count);

        item = draftCardsStack.Item;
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
			handler(item);
		}
	}
}
