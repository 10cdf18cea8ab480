/*
 * Shows a free chest gated by a countdown timer. Initialize fills in the chest parts through
 * ChestProductView and then shows the product's timer. UpdateView swaps between the timer and the
 * open label, and a finished countdown triggers that swap. A click on an acquirable product runs a
 * ProductAcquiringBinding with only a finish callback, which opens the workbench screen; otherwise
 * a localized hint says the free chest isn't available.
 */
using Dranera.Troopers.Common;
using Dranera.Unity;
using System;
using UnityEngine;

public sealed class FreeChestProductView : ChestProductView
{
    const Single WORKBENCH_SCREEN_SHOW_DELAY = 0.3f;

    [Tooltip("Script responsible for visualization of countdown of shop product's timer.")]
    [SerializeField]
    private Transform timerRoot;

    [Tooltip("Script responsible for visualization of countdown of shop product's timer.")]
    [SerializeField]
    private Transform openLabelRoot;

    [Tooltip("Script responsible for visualization of countdown of shop product's timer.")]
    [SerializeField]
    private UITimerView timerView;

    private void Awake()
    {
        // Subscribed once per instance, so each countdown end reruns UpdateView.
        timerView.CountdownFinished += TimerView_CountdownFinished;
    }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        // Reads the stored Product, which base.Initialize set and validated against CanShow before
        // this line.
        Initialize((FreeChestProduct)Product);
    }

    public override bool CanShow(ShopProduct product)
    {
        return product is FreeChestProduct;
    }

    public override void UpdateView()
    {
        base.UpdateView();

        // The open label appears once the remaining time reaches zero or below; while time
        // remains, the timer shows.
        if (timerView.RemainingTime <= TimeSpan.Zero)
        {
            timerRoot.gameObject.SetActive(false);
            openLabelRoot.gameObject.SetActive(true);
        }
        else
        {
            timerRoot.gameObject.SetActive(true);
            openLabelRoot.gameObject.SetActive(false);
        }
    }

    protected override void OnAcquiringAvailable()
    {
        var acquiringBinding = new ProductAcquiringBinding(Product, OnAcquiringFinished);
        acquiringBinding.Execute();
    }

    void Initialize(FreeChestProduct freeChestProduct)
    {
        var timer = freeChestProduct.Timer;
        var drawInfo = new ProductTimerDrawInfo(timer);
        timerView.Show(drawInfo);
    }

    protected override void OnAcquiringUnavailable()
    {
        ShowFreeChestNotAvailableHint();
    }

    private static void ShowFreeChestNotAvailableHint()
    {
        string hintMessage = HintLocUtils.GetFreeChestNotAvailableHint();
        Singleton<UIHintController>.Instance.ShowHint(hintMessage, Constants.Colors.WHITE);
    }

    void TimerView_CountdownFinished()
    {
        UpdateView();
    }

    void OnAcquiringFinished()
    {
        ShowWorkbenchAction action = new ShowWorkbenchAction();
        action.Execute();
    }
}
