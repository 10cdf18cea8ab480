/*
 * Menu screen that holds the story, event and raid PvE pages and the PvP page inside a sliding
 * pages control. The pages are set up on the first Setup call and set up again after the current
 * PvE campaign expires, because expiry clears the initialized flag. Leaving through Back or the
 * back button marks the PvE pages to replay their campaign animation on the next Show, and Hide
 * finishes any animation still running. The back button is hidden while the sliding control is
 * locked to a page.
 */
using UnityEngine;

public sealed class MissionSelectionScreen : MenuScreen
{
    [SerializeField]
    private UISlidingPagesControl pagesSlidingControl;

    [SerializeField]
    private UIEventButton backButton;

    [SerializeField]
    private UIPveMissionSelectionPage pveStoryMissionsPage;

    [SerializeField]
    private UIPveMissionSelectionPage pveEventMissionsPage;

    [SerializeField]
    private UIPvpMissionSelectionPage pvpMissionSelectionPage;

    [SerializeField]
    private UIPveMissionSelectionPage pveRaidMissionsPage;

    private bool isInitialized;
    private bool needToAnimate;

    private IMilitaryBaseCameraNavigation CameraNavigation { get { return Singleton<MilitaryBaseCameraManager>.Instance; } }

    protected override void Awake()
    {
        base.Awake();

        backButton.Click += BackButton_Click;
        pagesSlidingControl.LockToPageChanged += PagesSlidingControl_LockToPageChanged;
    }

    private void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so the progress object stops calling this
        // screen once it is destroyed.
        GameContext.Game.Player.PvEProgress.CurrentCampaignExpired += PveProgress_CurrentCampaignExpired;
    }

    private void OnDestroy()
    {
        GameContext.Game.Player.PvEProgress.CurrentCampaignExpired -= PveProgress_CurrentCampaignExpired;
    }

    public void SetupForCampaignSelection()
    {
        Initialize();
    }

    public void SetupForArenaSelection()
    {
        Initialize();
        pagesSlidingControl.SelectPage(2, true);
    }

    public override void Show()
    {
        base.Show();

        if (needToAnimate)
        {
            pveStoryMissionsPage.Animate();
            pveEventMissionsPage.Animate();
            pveRaidMissionsPage.Animate();
            needToAnimate = false;
        }
    }


    public override void Hide()
    {
        base.Hide();
        pveStoryMissionsPage.CampaignsFinishAnimation();
        pveEventMissionsPage.CampaignsFinishAnimation();
        pveRaidMissionsPage.CampaignsFinishAnimation();
    }

    public override void Back()
    {
        needToAnimate = true;
        // Back is handled by whichever page is current; the animation flag is set first so the
        // next Show replays it.
        pagesSlidingControl.GetCurrentPage().ProcessBack();
    }

    #region Private

    private void Initialize()
    {
        // Guards against setting the pages up again on repeated Setup calls until a campaign
        // expiry clears the flag.
        if (!isInitialized)
        {
            isInitialized = true;
            pveStoryMissionsPage.Setup(GameContext.Game.Player.PvEProgress, CampaignType.Story);
            pveEventMissionsPage.Setup(GameContext.Game.Player.PvEProgress, CampaignType.Event);
            pvpMissionSelectionPage.Setup(GameContext.Game.Player.PvPProgress);
            pveRaidMissionsPage.Setup(GameContext.Game.Player.PvEProgress, CampaignType.Raid);
        }
    }

    private void NavigateBack()
    {
        needToAnimate = true;
        var options = new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);
        CameraNavigation.Forward(MilitaryBaseCameraAnchorId.BaseOverview, options);
        MenuScreensController.MilitaryBase.ShowBaseOverview();
    }

    private void PagesSlidingControl_LockToPageChanged(bool locked)
    {
        backButton.gameObject.SetActive(!locked);
    }

    #region Event Handlers

    private void BackButton_Click()
    {
        NavigateBack();
    }

    private void PveProgress_CurrentCampaignExpired()
    {
        // Only clears the flag; the pages are rebuilt from the current progress the next time a
        // Setup method runs Initialize.
        isInitialized = false;
    }

    #endregion

    #endregion
}
