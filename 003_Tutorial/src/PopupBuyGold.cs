/*
 * Accept hides the active popups other than PopupShop and opens the shop on its gold contents.
 */
using UnityEngine;

public sealed class PopupBuyGold : Popup
{
	[SerializeField]
	private UIEventButton acceptButton;

	private void Start()
	{
		this.acceptButton.Click += AcceptButton_Click;
	}

	private void AcceptButton_Click()
	{
		PopupManager.HideActivePopupsBut<PopupShop>();
		PopupManager.ShowShop(ShopProductContents.Gold);
	}
}
