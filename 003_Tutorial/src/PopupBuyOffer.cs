/*
 * Displays a timed shop offer with its picture, localized texts, price button and reward preview,
 * and lets the player buy it. Setup must run before the popup is shown or hidden: it stores the
 * offer and subscribes to its expiry and purchase-finished events, and OnStartHide unsubscribes
 * from the same stored offer. Confirming the price starts the purchase. A successful result plays
 * the collect effect, applies the reward and hides the popup. If the offer expires first, a notice
 * replaces it, and closing that notice also hides this popup.
 */
using Dranera.Troopers.Common;
using Dranera.Unity;
using Dranera.Unity.Configuration;
using UnityEngine;

public sealed class PopupBuyOffer : Popup
{
	private const int PICTURE_SIZE = 700;
	private const float FX_NORM_DURATION = 0.5f;
	private const float REWARD_SHOW_DELAY = 0.3f;

	[Tooltip("View showing the price offer's price.")]
	[SerializeField] private UIPriceConsumeConfirmation buyButton;

	[Tooltip("View showing the information about offer content reward.")]
	[SerializeField] private RewardView rewardView;

	[Tooltip("Label, showing the information about what the player get buying this item.")]
	[SerializeField] private UILabel descriptionLabel;

	[SerializeField] private UILabel valueLabel;

	[Tooltip("Reference to the sprite, showing specific picture for the product.")]
	[SerializeField] private UITexture productPicture;

	[Tooltip("Script responsible for visualization of countdown of shop product's timer.")]
	[SerializeField] private UITimerView timerView;

	private OfferProduct offerProduct;

	private void Start()
	{
		buyButton.PriceConsumeConfirmed += BuyButton_PriceConsumeConfirmed;
	}

	/// <summary>
	/// Each call subscribes the handlers again, so every Setup should be paired with exactly one
	/// hide.
	/// </summary>
	public void Setup(OfferProduct offerProduct)
	{
		this.offerProduct = offerProduct;

		buyButton.Show(offerProduct.Price, true);
		SetupLabels();
		SetupPicture();
		SetupTimer();
		AddEventHandlers(offerProduct);
	}

	protected override void OnStartShow()
	{
		base.OnStartShow();
		// The preview is built at show time from the offer's current reward value and revealed
		// after REWARD_SHOW_DELAY.
		var reward = new VisualizableReward(offerProduct.OfferReward.Value);
		rewardView.Show(reward, false, REWARD_SHOW_DELAY);
	}

	protected override void OnStartHide()
	{
		base.OnStartHide();
		RemoveEventHandlers(offerProduct);
	}

	private void AddEventHandlers(IProductAcquiring shopProductAcquiring)
	{
		offerProduct.Offer.Expire += Offer_Expire;
		shopProductAcquiring.AcquireFinished += ShopProductAcquiring_AcquireFinished;
	}

	private void RemoveEventHandlers(IProductAcquiring shopProductAcquiring)
	{
		offerProduct.Offer.Expire -= Offer_Expire;
		shopProductAcquiring.AcquireFinished -= ShopProductAcquiring_AcquireFinished;
	}

	private void VisualizeRewardCollect()
	{
		// The effect starts at the buy button's position, and Apply runs only after the
		// FX_NORM_DURATION wait of 0.5, so the effect plays out before the reward is applied.
		var visualizationSettings = new RewardCollectVisualizationSettings(offerProduct.OfferReward.Value, buyButton.transform.position, FX_NORM_DURATION);
        
		var executingActions = new ExecutingAction[]
		{
			new FunctionalityAction(() => LazyPersistentSingleton<CommonRewardCollectVisualization>.Instance.VisualizeCollect(offerProduct.OfferReward.Value, visualizationSettings)),
			new WaitForSecondsAction(FX_NORM_DURATION),
			new FunctionalityAction(() => offerProduct.OfferReward.Apply())
		};

		ExecutingAction.ExecuteSequence(executingActions);
	}

	private void SetupLabels()
	{
		SetCaption(ShopLocUtils.GetLocalizedName(offerProduct));

		// Keys are built from the offer's configuration id, so id 7 reads HeaderDescription_7 and
		// BodyDescription_7 from the PopupBuyOffer table.
		var descriptionKey = string.Format("HeaderDescription_{0}", offerProduct.OffetConfigurationId);
		var valueKey = string.Format("BodyDescription_{0}", offerProduct.OffetConfigurationId);

		descriptionLabel.text = Loc.GetFormatedTranslation("PopupBuyOffer", descriptionKey);
		valueLabel.text = Loc.GetFormatedTranslation("PopupBuyOffer", valueKey);
	}

	private void SetupPicture()
	{
		productPicture.SetMaterial(ShopUtils.GetPictureMaterialPath(offerProduct));
		// The picture is forced to a 700 by 700 square, whatever size the material has.
		productPicture.SetDimensions(PICTURE_SIZE, PICTURE_SIZE);
	}

	private void SetupTimer()
	{
		var timer = offerProduct.Timer;
		var templateText = Loc.GetTranslation("Shop", "OfferExpireTimerFormat");
		var timerDrawInfo = new TimerDrawInfo(timer, TimeSpanStringFormat.ShortCoupleTimeComponentTrimmed, templateText);
		timerView.Show(timerDrawInfo);
	}

	private void Offer_Expire(Offer offer)
	{
		var title = Loc.GetTranslation("PopupBuyOffer", "OfferExpiredTitle");
		var message = Loc.GetTranslation("PopupBuyOffer", "OfferExpiredMessage");
		// Hide is passed as the notice's close callback, so dismissing the expiry notice also
		// closes this offer.
		PopupManager.ShowActionConfirmationDialog(title, message, Hide);
	}

	private void BuyButton_PriceConsumeConfirmed()
	{
		offerProduct.Acquire();
	}

	private void ShopProductAcquiring_AcquireFinished(ProductAcquiringFinishedEventArgs e)
	{
		// A failed purchase leaves the popup open with its handlers still attached.
		if (e.IsSucceeded)
		{
			VisualizeRewardCollect();
			Hide();
		}
	}
}
