/*
 * Binds one inventory stack of draft card parts to an icon view, a count label and a button. A
 * click raises Selected with the part stored by the most recent Setup.
 */
using System;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class DraftCardPartsStackView : MonoBehaviour
{
    [Tooltip("Object visualizing single draft card part.")]
	[SerializeField]
    private DraftCardPartIconView view;

    [Tooltip("Button tracking input on the item.")]
    [SerializeField]
    private UIEventButton itemButton;

    [Tooltip("Label showing the quantity of the inventory item.")]
    [SerializeField]
    private UILabel countLabel;
		
	private DraftCardPart item;
	
	public event Action<DraftCardPart> Selected;

    private void Awake()
    {
        this.itemButton.Click += ItemButton_Click;
    }
	
	public void Setup(InventoryItemStack<DraftCardPart> draftCardPartsStack)
    {
		item = draftCardPartsStack.Item;
		view.Setup(draftCardPartsStack.Item.Identity.Name);
        
        SetCount(draftCardPartsStack.Count);
    }
	
	private void SetCount(int quantity)
    {
        // countLabel may be left unassigned, and Unity's bool test on the object then skips the
        // text update.
        if (countLabel)
        {
            countLabel.text = InventoryLocUtils.GetItemsCountFormatted(quantity);
        }
    }
	
	private void ItemButton_Click()
	{
		OnSelected();
	}
	
	private void OnSelected()
	{
		// The delegate is copied first so a handler removed between the null check and the call
		// cannot make the call fail.
		var handler = Selected;
		
		if (handler != null)
		{
			handler(item);
		}
	}
}
