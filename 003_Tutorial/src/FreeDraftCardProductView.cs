/*
 * Shows a free draft card gated by a countdown timer, switching between the timer and the open
 * label as the free chest view does. A click on an acquirable product acquires it directly. Then,
 * when a military base camera manager exists, it runs a sequence that hides popups and the current
 * screen, moves the camera to the recruitment center, waits and opens recruitment. A click while
 * unavailable shows a localized hint.
 */
using Dranera.Troopers.Common;
using Dranera.Unity;
using System;
using UnityEngine;

public sealed class FreeDraftCardProductView : DraftCardProductView
{
    const Single RECRUITMENT_SHOW_DELAY = 0.3f;

    [SerializeField]
    Transform timerRoot;
    [SerializeField]
    Transform openLabelRoot;
    [SerializeField]
    UITimerView timerView;

    FreeDraftCardProduct FreeDraftCardProduct
    {
        get
        {
		    return (FreeDraftCardProduct)Product;
		}
	}

	void Awake()
	{
		timerView.CountdownFinished += TimerView_CountdownFinished;
	}

	public override void Initialize(ShopProduct product)
	{
	    base.Initialize(product);

		Initialize(FreeDraftCardProduct);
	}

    public override bool CanShow(ShopProduct product)
    {
        return product is FreeDraftCardProduct;
    }

    public override void UpdateView()
    {
        base.UpdateView();

        if (timerView.RemainingTime == TimeSpan.Zero)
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
        // Acquisition happens first, whether or not recruitment can be shown afterwards.
        Product.Acquire();

        if(IsRecruitmentAvailable())
            ShowRecruitment();
    }

    protected override void OnAcquiringUnavailable()
    {
        ShowFreeDraftCardNotAvailableHint();
    }

    bool IsRecruitmentAvailable()
    {
        var cameraManager = Singleton<MilitaryBaseCameraManager>.Instance;
        // Without a camera manager instance the recruitment sequence is skipped, since its third
        // step calls into that instance.
        return cameraManager != null;
    }

	void ShowRecruitment()
	{
	    // Steps are listed in order for ExecuteSequence: close the popups and the current screen,
	    // move the camera, wait RECRUITMENT_SHOW_DELAY (0.3), then open recruitment.
	    var popupExecutions = new ExecutingAction[]
        {
            new FunctionalityAction(PopupManager.HideActivePopups),
            new FunctionalityAction(MenuScreensController.HideCurrentScreen),
            new FunctionalityAction(() =>
			{
			    Singleton<MilitaryBaseCameraManager>.Instance.Forward(MilitaryBaseCameraAnchorId.RecruitmentCenter, null);
			}),
            new WaitForSecondsAction(RECRUITMENT_SHOW_DELAY),
            new FunctionalityAction(MenuScreensController.MilitaryBase.ShowRecruitment),
        };

        ExecutingAction.ExecuteSequence(popupExecutions);
	}

	void ShowFreeDraftCardNotAvailableHint()
	{
		string hintMessage = Loc.GetTranslation("Shop", "FreeDraftCardNotAvailableHint");
		Singleton<UIHintController>.Instance.ShowHint(hintMessage, Constants.Colors.WHITE);
	}

	void Initialize(FreeDraftCardProduct freeDraftCardProduct)
	{
		var timer = freeDraftCardProduct.Timer;
		var drawInfo = new ProductTimerDrawInfo(timer);
		timerView.Show(drawInfo);
	}

	void TimerView_CountdownFinished()
	{
		UpdateView();
	}
}
