/*
 * Checks every frame for offers waiting for a notification. When the player is on the base
 * overview screen, no tutorial screen or popup is active and purchases are initialised, it starts
 * one coroutine that waits 0.6 seconds and then opens the buy popup for the first such offer. The
 * stored coroutine also serves as a busy flag, so only one notification is pending at a time. It
 * is cleared when the delay ends and stopped if the controller is destroyed.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class OfferNotificationsController : MonoBehaviour
{
	private const float DelayBeforeOfferPopupIsShown = 0.6f;
	private Coroutine notificationCoroutine;

	private OfferProgress OfferProgress { get { return GameContext.Game.Player.OfferProgress; } }
	private Shop Shop { get { return GameContext.Game.Shop; } }

	void Update()
	{
		if (OfferProgress.HasOffersRequireNotification && CanNotificationBeShown())
		{
			var offer = OfferProgress.OffersRequireNotification.First();
			notificationCoroutine = StartCoroutine(ShowNotificationAfterDelayCoroutine(offer, DelayBeforeOfferPopupIsShown));
		}
	}

	void OnDestroy()
	{
		if (notificationCoroutine != null)
		{
			StopCoroutine(notificationCoroutine);
		}
	}

	private bool CanNotificationBeShown()
	{
		return notificationCoroutine == null
			&& MenuScreensController.IsCurrentScreen<BaseOverviewScreen>()
			&& !PersistentGenericSingleton<Tutorial.TutorialManager>.Instance.IsScreenActive
			&& !PopupManager.IsActiveAtLeastOne
			&& !PersistentGenericSingleton<CommonPopupManager>.Instance.IsActiveAtLeastOne()
			&& Shop.ArePurchasesInitialized;
	}

	private IEnumerator ShowNotificationAfterDelayCoroutine(Offer offer, float delay)
	{
		yield return new WaitForSeconds(delay);

		// Cleared before the popup check so the next Update can schedule again. If a popup opened
		// during the delay, the offer's notified flag stays unset.
		notificationCoroutine = null;
		if (!PopupManager.IsActiveAtLeastOne)
		{
			offer.IsPlayerNotifiedAboutOffer = true;
			var offerProduct = GetOfferProduct(offer);
			if (offerProduct != null)
			{
				PopupManager.ShowOfferBuyPopup(offerProduct);
			}
		}
	}

	private OfferProduct GetOfferProduct(Offer offer)
	{
		// Products are matched by offer configuration id; if several match, the first one the shop
		// returns is used.
		var shopProducts = Shop.GetShopProducts(p => ((p is OfferProduct) && ((OfferProduct)p).OffetConfigurationId == offer.ConfigurationId));
		if (!shopProducts.Any())
		{
			Logger.LogWarning(string.Format("Can't find offer shop product with configuration id: {0}", offer.ConfigurationId));
			return null;
		}

		return (OfferProduct)shopProducts.First();
	}
}
