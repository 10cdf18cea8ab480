/*
 * Shows a shop product that is acquired through an ad and has a countdown timer. Initialize
 * validates and fills the shared parts through the base class, hands the product's timer to
 * timerView, and sets the description and picture. UpdateView switches between the timer and the
 * watch label depending on the remaining time, and it runs again whenever the countdown ends. A
 * click on an acquirable product starts a ProductAcquiringBinding with virtual finish and failure
 * callbacks, so subclasses can react after acquisition.
 */
using Dranera.Troopers.Common;
using System;
using UnityEngine;

public class AdProductView : ShopProductView
{
    [Tooltip("Reference to the sprite, showing specific picture for the product.")]
    [SerializeField]
    private UITexture productPicture;

    [Tooltip("Label, showing the information about what the player get buying this item.")]
    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField] private Transform timerRoot;
    [SerializeField] private Transform watchLabelRoot;

    [Tooltip("Script responsible for visualization of countdown of shop product's timer.")]
    [SerializeField]
    private UITimerView timerView;

    private void Awake()
    {
        // Subscribing in Awake ties the handler to this view's lifetime, so every later countdown
        // end refreshes the view.
        timerView.CountdownFinished += TimerView_CountdownFinished;
    }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        // The cast is safe because base.Initialize has already thrown ArgumentException for any
        // product that CanShow rejects.
        Initialize((AdProduct)product);
        descriptionLabel.text = ShopLocUtils.GetLocalizedDescription(product);
        productPicture.SetMaterial(ShopUtils.GetPictureMaterialPath(product));
    }

    public override void UpdateView()
    {
        base.UpdateView();

        // Zero or negative remaining time means the timer has run out, so the timer is hidden and
        // the watch label shown; otherwise the reverse.
        if (timerView.RemainingTime <= TimeSpan.Zero)
        {
            timerRoot.gameObject.SetActive(false);
            watchLabelRoot.gameObject.SetActive(true);
        }
        else
        {
            timerRoot.gameObject.SetActive(true);
            watchLabelRoot.gameObject.SetActive(false);
        }
    }


    public override bool CanShow(ShopProduct product)
    {
        return product is AdProduct;
    }


    protected override void OnAcquiringAvailable()
    {
        var acquiringBinding = new ProductAcquiringBinding(Product, OnAcquiringFinished, OnAcquiringFailed);
        acquiringBinding.Execute();
    }

    protected override void OnAcquiringUnavailable()
    {
        ShowChestNotAvailableHint();
    }

    /// <summary>
    /// A failure reported by the acquiring binding shows the rewarded-video hint, which differs
    /// from the hint shown when CanAcquire is false.
    /// </summary>
    protected virtual void OnAcquiringFailed()
    {
        ShowAdsNotAvailableHint();
    }

    protected virtual void OnAcquiringFinished()
    {
    }

    void Initialize(AdProduct advertisementProduct)
    {
        var timer = advertisementProduct.Timer;
        var drawInfo = new ProductTimerDrawInfo(timer);
        timerView.Show(drawInfo);
    }

    private void ShowChestNotAvailableHint()
    {
        string hintMessage = Loc.GetTranslation("Shop", "FreeChestNotAvailableHint");
        Singleton<UIHintController>.Instance.ShowHint(hintMessage, Constants.Colors.WHITE);
    }

    private void ShowAdsNotAvailableHint()
    {
        string hintMessage = Loc.GetTranslation("Advertisement", "RewardedVideoNotAvailableHint");
        Singleton<UIHintController>.Instance.ShowHint(hintMessage, Constants.Colors.WHITE);
    }

    void TimerView_CountdownFinished()
    {
        UpdateView();
    }
}
