using Dranera.Unity.Common.Core;

/// <summary>
/// Advertisements provides only chests at the moment.
/// </summary>
public sealed class AdvertisementProductAcquiringFlow : ShopProductAcquiringFlow {

    #region Fields

    private readonly RewardedVideoCollection rewardedVideoCollection;
    private readonly IAdvertisementComponent advertisementComponent;
    private readonly AdRewardProvider adRewardProvider;

    #endregion

    #region Public Methods

    public AdvertisementProductAcquiringFlow(IAdvertisementComponent advertisementComponent, AdRewardProvider adRewardProvider, RewardedVideoCollection rewardedVideoCollection) {
        this.rewardedVideoCollection = rewardedVideoCollection;
        this.advertisementComponent = advertisementComponent;
        this.adRewardProvider = adRewardProvider;
    }

    #endregion

    #region Protected Methods

    public override void StartAcquiring() {
        // Shown before the check. It is hidden only when the video starts or turns out to be
        // unavailable.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        // If the reward can't be applied, the flow fails without showing a video.
        if (adRewardProvider.CanApply()) {
            // Handlers are attached before the video is requested, so events raised during that
            // call are caught.
            AddEventHandlers();
            rewardedVideoCollection.ShowRequstedVideo();
        }
        else {
            OnAcquireFailed();
        }
    }

    #endregion

    #region RewardedVideoCollection Event Handlers

    private void AddEventHandlers() {
        rewardedVideoCollection.VideoComplete += RewardedVideoCollection_VideoComplete;
        rewardedVideoCollection.VideoNotAvailable += RewardedVideoCollection_VideoNotAvailable;
        rewardedVideoCollection.VideoStarted += RewardedVideoCollection_VideoStarted;
    }

    private void RemoveEventHandlers() {
        rewardedVideoCollection.VideoComplete -= RewardedVideoCollection_VideoComplete;
        rewardedVideoCollection.VideoNotAvailable -= RewardedVideoCollection_VideoNotAvailable;
        rewardedVideoCollection.VideoStarted -= RewardedVideoCollection_VideoStarted;
    }

    private void ProcessAcquireSucceeded() {
        // The reward is applied before success is raised, so listeners see it.
        adRewardProvider.Apply();
        LogAcquireSucceeded();
        OnAcquireSucceeded();
    }

    /// <summary>
    /// Raises when HyprMX or Fyber are running a video.
    /// </summary>
    private void RewardedVideoCollection_VideoStarted(RewardedVideoResponseEventArgs e) {
        // Hide ProgressHUD as late as possible to prevent hangs on low-end devices while running ads.
        // It is requered to guarantee that video playback is started.
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    /// <summary>
    /// Raises when HyprMX and Fyber returns failed to show video.
    /// </summary>
    private void RewardedVideoCollection_VideoNotAvailable() {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        // Detached so this flow ignores later videos.
        RemoveEventHandlers();
        OnAcquireFailed();
    }

    /// <summary>
    /// Raises when HyprMX and Fyber has been shown to user.
    /// </summary>
    private void RewardedVideoCollection_VideoComplete(RewardedVideoCompleteResponseEventArgs e) {
        if (e.IsFinished) {
            advertisementComponent.ApplyChestReward().Send();
            ProcessAcquireSucceeded();
        }
        else {
            // A video that was not watched to the end grants nothing and ends the flow as failed.
            OnAcquireFailed();
        }
        // Detached whether or not the video finished.
        RemoveEventHandlers();
    }

    #endregion

    #region Logging

    private void LogAcquireSucceeded() {
        AnalyticLogger.LogAdChestRequest();
    }

    #endregion

}
