/*
 * Holds the player's PvE state: story, event and raid campaign lists refilled from server progress
 * data, the fighting squad, the fully discovered missions, the selected mission and the current
 * mission. Update rebuilds this state and raises Updated. SelectMission must come before
 * StartMission, CompleteMissionInstantly and IsInstantCompleteAvailable, because each of them
 * asserts a selected key. Server requests go out as missionComponent async operations, and their
 * Succeeded handlers refresh the current mission or apply instant-completion rewards. On each
 * metronome tick, expired event and raid campaigns clear the selection and current mission tied to
 * them, then request a resync that feeds back into Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Unity.Events;
using Dranera.Troopers.Unity.Scheduler;

public sealed class PvEProgress : IInstantMissionCompletion {
  readonly Player player;
  readonly IArmy army;
  readonly IMissionComponent missionComponent;
  readonly IMissionMapPositioningStateDisposal missionMapPositioningStateDisposal;

  readonly IList<Campaign> storyCampaigns;
  readonly IList<Campaign> eventCampaigns;
  readonly IList<Campaign> raidCampaigns;
  readonly CampaignFillerFactory campaignFillerFactory;

  /// <summary>
  /// The three campaign lists joined together, rebuilt on each Update. The key lookups below search
  /// it, so they need Update to have run first.
  /// </summary>
  IList<Campaign> allCampaigns;

  /// <summary>
  /// Records the selected key when an instant completion is requested, so the success handler
  /// rewards that mission even if the selection changes in the meantime.
  /// </summary>
  CampaignMissionKey instantCompleteMissionKey;

  public PvEProgress(Player player, IMissionComponent missionComponent,
                     IMissionMapPositioningStateDisposal missionMapPositioningStateDisposal) {
    this.player = player;
    this.missionComponent = missionComponent;
    this.missionMapPositioningStateDisposal = missionMapPositioningStateDisposal;
    army = player.Army;

    storyCampaigns = new List<Campaign>();
    eventCampaigns = new List<Campaign>();
    raidCampaigns = new List<Campaign>();

    campaignFillerFactory = new CampaignFillerFactory(player);

    // Starts with an empty Mission so CurrentMission is never null.
    CurrentMission = new Mission(missionComponent, player, this);

    // Metronome_Tick runs on every tick of the shared metronome to detect expired timed campaigns.
    PersistentGenericSingleton<Metronome>.Instance.Tick += Metronome_Tick;
  }

  public event Action MissionStarted;
  public event Action<MissionRewardsContainer> InstantCompleteSucceeded;
  public event Action Updated;
  public event Action CurrentCampaignExpired;

  public PvEFightingSquad FightingSquad { get; private set; }

  public IEnumerable<Campaign> StoryCampaigns {
    get { return storyCampaigns; }
  }

  public IEnumerable<Campaign> EventCampaigns {
    get { return eventCampaigns; }
  }

  public IEnumerable<Campaign> RaidCampaigns {
    get { return raidCampaigns; }
  }

  public Mission CurrentMission { get; private set; }

  public CampaignMissionKey SelectedMissionKey { get; private set; }

  /// <summary>
  /// Null until the first Update. UpdateMissionStatus later adds keys to this same list.
  /// </summary>
  public IList<CampaignMissionKey> FullyDiscoveredMissions { get; private set; }

  public bool IsInstantCompleteAvailable {
    get { return CanInstantCompleteCurrentMission(); }
  }

  bool IsCurrentMissionStarted {
    get { return CurrentMission.IsMissionStarted; }
  }

  bool IsSelectedMissionCurrent {
    get { return SelectedMissionKey != null && SelectedMissionKey.Equals(CurrentMission.MissionKey); }
  }

  /// <summary>
  /// Order matters: the campaign lists are filled, allCampaigns is rebuilt from them, then the
  /// squad, the discovered missions and the current mission are updated, and only then do Updated
  /// listeners run, so they see consistent state.
  /// </summary>
  public void Update(PvEProgressData progressData, MissionData currentMissionData) {
    var storyCampaignFiller = campaignFillerFactory.CreateCampaignFiller(CampaignType.Story);
      storyCampaignFiller.FillCampaigns(progressData, storyCampaigns);

    var eventCampaignFiller = campaignFillerFactory.CreateCampaignFiller(CampaignType.Event);
      eventCampaignFiller.FillCampaigns(progressData, eventCampaigns);

    var raidCampaignFiller = campaignFillerFactory.CreateCampaignFiller(CampaignType.Raid);
      raidCampaignFiller.FillCampaigns(progressData, raidCampaigns);

    var combinedCampaign = new List<Campaign>();

    // ToArray takes a snapshot, so allCampaigns holds the campaigns as they are at this moment.
    combinedCampaign.AddRange(storyCampaigns.ToArray());
    combinedCampaign.AddRange(eventCampaigns.ToArray());
    combinedCampaign.AddRange(raidCampaigns.ToArray());

    allCampaigns = combinedCampaign;

    // The squad is built on the first Update only. Later calls reuse it and reset its fighters.
    if (FightingSquad == null) {
      FightingSquad = new PvEFightingSquad(army, progressData.FightingSquadSetup, missionComponent, player.Stats);
    }
    else {
      FightingSquad.SetFighters(progressData.FightingSquadSetup);
    }

    FullyDiscoveredMissions = progressData.FullyDiscoveredMissions;

    UpdateCurrentMission(currentMissionData);
    OnUpdated();
  }

  public void SelectMission(CampaignMissionKey missionKey) {
    SelectedMissionKey = missionKey;
  }

  /// <summary>
  /// Three cases: if the selected mission is the one already started, only MissionStarted is raised
  /// and no request is sent. If another mission is started, it is left first and then the selected
  /// one is started. If none is started, the selected one is started.
  /// </summary>
  public void StartMission() {
    AssertUtils.NotNull(SelectedMissionKey, "Selected Mission key");

    if (IsCurrentMissionStarted) {
      if (IsSelectedMissionCurrent) {
        ContinueCurrentMissionExploration();
      }
      else {
        LeaveMission();
        StartMissionExploration();
      }
    }
    else {
      StartMissionExploration();
    }
  }

  /// <summary>
  /// If the selected mission is already the started current mission, nothing is sent.
  /// </summary>
  public void CompleteMissionInstantly() {
    AssertUtils.NotNull(SelectedMissionKey, "Selected Mission key");

    if (IsCurrentMissionStarted) {
      if (!IsSelectedMissionCurrent) {
        LeaveMission();
        StartInstantMissionCompletion();
      }
    }
    else {
      StartInstantMissionCompletion();
    }
  }

  /// <summary>
  /// Clears the saved map positioning state and the local mission before sending the server leave
  /// request. Nothing waits for that request to finish.
  /// </summary>
  public void LeaveMission() {
    missionMapPositioningStateDisposal.DeleteState();
    CurrentMission.LeaveMission();
    var asyncOp = missionComponent.LeaveMission();
    asyncOp.Send();
  }

  /// <summary>
  /// Checks whether the given mission is the only one in its campaign difficulty that is still not
  /// completed, and likewise the only one not fully discovered. For example, with three missions of
  /// which two are completed, the flag is true only when the remaining one is this mission. First
  /// throws if the campaign or difficulty is not in allCampaigns.
  /// </summary>
  public CampaignStatusProgress GetCampaignStatusProgressForMission(CampaignMissionKey missionKey) {
    var difficulty = allCampaigns
      .First(c => c.Id == missionKey.CampaignId).CampaignDifficulties.First(d => d.Difficulty == missionKey.Difficulty);

    var notCompletedCampaignMissions = difficulty.Missions.Where(item => !item.IsCompleted).ToArray();
    var notFullyDiscoveredMissions = difficulty.Missions.Where(item => !item.IsFullyDiscovered).ToArray();

    // Compares MissionId alone, because the campaign and difficulty are already fixed by the
    // lookup.
    var wasFirstMissionCompleted = notCompletedCampaignMissions.Length == 1 &&
                                   notCompletedCampaignMissions.First().MissionKey.MissionId == missionKey.MissionId;

    var wasFirstMissionFullDiscovered = notFullyDiscoveredMissions.Length == 1 &&
                                        notFullyDiscoveredMissions.First().MissionKey.MissionId == missionKey.MissionId;

    return new CampaignStatusProgress(wasFirstMissionCompleted, wasFirstMissionFullDiscovered);
  }

  /// <summary>
  /// Overwrites the mission's completed and discovered flags. On completion, the next mission named
  /// by the configuration is marked available. A fully discovered key is added to
  /// FullyDiscoveredMissions at most once.
  /// </summary>
  public void UpdateMissionStatus(CampaignMissionKey missionKey, MissionStatusProgress missionStatusProgress) {
    var campaignMission = allCampaigns
      .First(c => c.Id == missionKey.CampaignId).CampaignDifficulties
      .First(d => d.Difficulty == missionKey.Difficulty).Missions
      .First(m => m.MissionKey.MissionId == missionKey.MissionId);

    campaignMission.IsCompleted = missionStatusProgress.IsMissionCompleted;
    campaignMission.IsFullyDiscovered = missionStatusProgress.IsMissionFullDiscovered;

    if (missionStatusProgress.IsMissionCompleted) {
      var nextMissionKey = GetPvEConfiguration().GetNextMissionKey(missionKey);

      if (nextMissionKey != null) {
        var nextCampaignMission = allCampaigns.First(c => c.Id == nextMissionKey.CampaignId)
                                              .CampaignDifficulties.First(d => d.Difficulty == nextMissionKey.Difficulty)
                                              .Missions.First(m => m.MissionKey.MissionId == nextMissionKey.MissionId);

        nextCampaignMission.IsAvailable = true;
      }
    }

    if (missionStatusProgress.IsMissionFullDiscovered && !FullyDiscoveredMissions.Contains(missionKey)) {
      FullyDiscoveredMissions.Add(missionKey);
    }
  }

  public bool IsAnotherMissionStarted(CampaignMissionKey missionKey) {
    return IsCurrentMissionStarted && !CurrentMission.MissionKey.Equals(missionKey);
  }

  /// <summary>
  /// Decides by difficulty alone: every Hard or Nightmare mission counts as disabled.
  /// </summary>
  public bool IsMissionDisabled(CampaignMissionKey missionKey) {
    return missionKey.Difficulty == Difficulty.Hard || missionKey.Difficulty == Difficulty.Nightmare;
  }

  /// <summary>
  /// Multiplies the per-step energy cost by one less than the mission's point count. For example, 5
  /// energy per step and 4 points give 5 × 3 = 15.
  /// </summary>
  public int GetEnergyRequiredCurrentMissionCompletion() {
    var pveConfig = GetPvEConfiguration();

    var energyPerMissionPoint = pveConfig.GetCampaignEnergyPerStepRequired(SelectedMissionKey.CampaignId,
                                                                           SelectedMissionKey.Difficulty);
    var missionPointsCount = pveConfig.GetCampaignMissionPointsCount(SelectedMissionKey);

    return energyPerMissionPoint * (missionPointsCount - 1);
  }

  /// <summary>
  /// Null mission data discards the current mission and replaces it with an empty one.
  /// </summary>
  void UpdateCurrentMission(MissionData missionData) {
    if (missionData != null) {
      CurrentMission.Update(missionData);
    }
    else {
      CurrentMission = new Mission(missionComponent, player, this);
    }
  }

  /// <summary>
  /// Creates a new provider on every call rather than keeping one.
  /// </summary>
  PvEConfiguration GetPvEConfiguration() {
    var configProvider = new GameConfigProvider();
    return configProvider.PvEConfiguration;
  }

  void StartMissionExploration() {
    AssertUtils.NotNull(SelectedMissionKey, "Selected Mission key");

    var asyncOp = missionComponent.StartMission(SelectedMissionKey.CampaignId, SelectedMissionKey.MissionId,
                                                SelectedMissionKey.Difficulty);
    asyncOp.Succeeded += StartMissionOperation_Succeeded;
    asyncOp.Send();
  }

  void StartInstantMissionCompletion() {
    AssertUtils.NotNull(SelectedMissionKey, "Selected Mission key");

    instantCompleteMissionKey = SelectedMissionKey;
    var asyncOp = missionComponent.CompleteMissionInstantly(SelectedMissionKey.CampaignId, SelectedMissionKey.MissionId,
                                                            SelectedMissionKey.Difficulty);

    asyncOp.Succeeded += InstantCompleteOperation_Succeeded;
    asyncOp.Send();
  }

  void ContinueCurrentMissionExploration() {
    OnMissionStarted();
  }

  void UpdateMissionData(MissionData missionData) {
    CurrentMission.Update(missionData);
  }

  /// <summary>
  /// True only when the selected mission is fully discovered and its campaign is not a raid.
  /// </summary>
  bool CanInstantCompleteCurrentMission() {
    AssertUtils.NotNull(SelectedMissionKey, "Selected Mission key");

    var pveConfig = GetPvEConfiguration();
      bool isFullyDiscovered = FullyDiscoveredMissions.Contains(SelectedMissionKey);
      bool isRaid = pveConfig.GetCampaignType(SelectedMissionKey.CampaignId) == CampaignType.Raid;

      bool canInstantComplete = isFullyDiscovered && !isRaid;

    return canInstantComplete;
  }

  void StartMissionOperation_Succeeded(StartMissionEventArgs e) {
    UpdateMissionData(e.MissionData);
    OnMissionStarted();
  }

  /// <summary>
  /// Computes the rewards from the mission's status before the update, merges in the reward granted
  /// by the server, marks the mission completed and discovered, and then notifies listeners. It
  /// returns early if no key was recorded or the campaign is no longer in allCampaigns.
  /// </summary>
  void InstantCompleteOperation_Succeeded(PlayerRewardReceivedEventArgs e) {
    var missionKey = instantCompleteMissionKey;
    if (missionKey == null)
      return;

    var applicableRewardProvider = new MissionRewardProvider(GetPvEConfiguration(), missionKey);
    var stash = new MissionStash();

    var campaign = allCampaigns.FirstOrDefault(campaign1 => campaign1.Id == missionKey.CampaignId);
    if (campaign == null)
      return;
    var campaignDifficulty = campaign.CampaignDifficulties.FirstOrDefault(difficulty1 => missionKey.Difficulty == difficulty1.Difficulty);
    var campaignMission = campaignDifficulty.Missions.FirstOrDefault(mission1 => missionKey.Equals(mission1.MissionKey));

    // Captures the mission's prior completed and discovered flags. The applier uses them to decide
    // which rewards are new.
    var missionStatusProgress = new MissionStatusProgress(campaignMission.IsCompleted, campaignMission.IsFullyDiscovered, false, false); 

    var applier = new MissionRewardApplier(player, missionStatusProgress, GetCampaignStatusProgressForMission(missionKey), stash, applicableRewardProvider);

    var data = new SuccessfulExplorationData(new PlayerReward());
    // Fills in exploration data as though every status flag had just been reached.
    var missionUpdateStatusProgress = new MissionStatusProgress(true, true, true, true);
    applier.FillExplorationData(data, missionUpdateStatusProgress);

    var missionProgressReward =
      data.MissionRewardsContainer.MissionProgressReward.FirstOrDefault(
        missionProgressReward1 => missionProgressReward1.Status == MissionStatus.Explored);

    // For a mission not yet discovered, the server reward goes to the player and an empty reward
    // goes to the stash. It is then added to an existing Explored entry, or appended as a new one.
    if (!campaignMission.IsFullyDiscovered) {
      var playerReward = new ApplicableReward(e.PlayerReward, player);
      var campaignReward = new ApplicableReward(new PlayerReward(), stash);

      var progressReward = new MissionProgressReward(MissionStatus.Explored,
                                                     new MissionApplicableReward(playerReward, campaignReward));

        var missionProgressRewardContainer =
            data.MissionRewardsContainer.MissionProgressReward.FirstOrDefault(
                missionProgressReward1 => missionProgressReward1.Status == MissionStatus.Explored);

        if (missionProgressRewardContainer != null)
            missionProgressRewardContainer.ApplicableReward.PlayerApplicableReward.Value.Add(progressReward.ApplicableReward.PlayerApplicableReward.Value);
        else {
            // The rewards array is replaced by a copy with the new entry, because arrays cannot
            // grow.
            var list = new List<MissionProgressReward>(data.MissionRewardsContainer.MissionProgressReward);
            list.Add(progressReward);
            data.MissionRewardsContainer.MissionProgressReward = list.ToArray();
        }
    }
    else {
      // For a mission already discovered, the server reward is added to the Explored entry found
      // above.
      missionProgressReward.ApplicableReward.PlayerApplicableReward.Value.Add(e.PlayerReward);
    }

    // Runs after the rewards are computed, because they depend on the mission's earlier status.
    UpdateMissionStatus(missionKey, missionUpdateStatusProgress);

    OnInstantCompleteSucceeded(data.MissionRewardsContainer);
    OnUpdated();
  }

  /// <summary>
  /// Clears the selection if it belongs to the expired campaign and notifies listeners, and marks
  /// the current mission expired if it belongs to that campaign. It then completes the campaign's
  /// timer and asks the server to resync.
  /// </summary>
  void SetCampaignExpired(Campaign campaign) {
    if (SelectedMissionKey != null && SelectedMissionKey.CampaignId == campaign.Id) {
      SelectedMissionKey = null;
      OnCurrentCampaignExpired();
    }

    var isCampaignOwnedByCurrentMission = IsCurrentMissionStarted && CurrentMission.MissionKey.CampaignId == campaign.Id;

    if (isCampaignOwnedByCurrentMission)
      CurrentMission.SetMissionExpired();

    CompleteCampaignTimer(campaign);
    SendSynchronizeEventCampaignsRequest();
  }

  void CompleteCampaignTimer(Campaign campaign) {
    // Only event and raid campaigns reach this method, by way of Metronome_Tick, and it depends on
    // the cast to IRunnable succeeding.
    var countDown = (IRunnable)campaign;
    countDown.Complete();
  }

  void SendSynchronizeEventCampaignsRequest() {
    var asyncOp = missionComponent.SynchronizeEventCampaigns();
    asyncOp.Succeeded += SynchronizeEventCampaigns_Succeeded;
    asyncOp.Send();
  }

  /// <summary>
  /// Checks each timed campaign and expires those whose timers report ReadyToComplete.
  /// </summary>
  void Metronome_Tick() {
    foreach (var eventCampaign in EventCampaigns) {
      var future = (IRunnable)eventCampaign;

      if (future.ReadyToComplete) {
        SetCampaignExpired(eventCampaign);
      }
    }

    foreach (var raidCampaign in RaidCampaigns) {
      var future = (IRunnable)raidCampaign;

      if (future.ReadyToComplete) {
        SetCampaignExpired(raidCampaign);
      }
    }
  }

  /// <summary>
  /// Passes null mission data, so Update replaces CurrentMission with an empty Mission.
  /// </summary>
  void SynchronizeEventCampaigns_Succeeded(PvEProgressEventArgs e) {
    Update(e.PvEProgressData, null);
  }

  /// <summary>
  /// Copies the handler into a local before the null check, so an unsubscribe between the check and
  /// the call cannot cause a null invocation. The other On methods follow the same pattern.
  /// </summary>
  void OnMissionStarted() {
    var handler = MissionStarted;
    if (handler != null)
      handler();
  }

  void OnInstantCompleteSucceeded(MissionRewardsContainer rewardsContainer) {
    var handler = InstantCompleteSucceeded;
    if (handler != null)
      handler(rewardsContainer);
  }

  void OnUpdated() {
    var handler = Updated;
    if (handler != null)
      handler();
  }

  void OnCurrentCampaignExpired() {
    var handler = CurrentCampaignExpired;
    if (handler != null)
      handler();
  }
}
