/*
 * Represents a campaign with a time limit for the given campaign type. It wraps a CountdownTimer
 * built from the supplied timer and forwards progress, remaining time, readiness and completion to
 * it. StartTime is copied from the timer at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Unity.Scheduler;

public sealed class TemporaryCampaign : Campaign, IRunnable, ITimer {
  readonly Runnable countdownTimer;

  public TemporaryCampaign(string id, IList<CampaignDifficulty> campaignDifficulties,
                           SimpleTimer timer, PvEConfiguration configuration, CampaignType type)
    : base(id, campaignDifficulties, type, configuration) {
    countdownTimer = new CountdownTimer(timer);
    StartTime = timer.StartTime;
  }

  public float Progress {
    get { return countdownTimer.Progress; }
  }

  public bool ReadyToComplete {
    get { return ((IRunnable)countdownTimer).ReadyToComplete; }
  }

  public TimeSpan RemainingTime {
    get { return countdownTimer.RemainingTime; }
  }

  /// <summary>
  /// Available only when some difficulty is available and the countdown is still running with time
  /// left.
  /// </summary>
  public override bool IsAvailable {
    get {
      return CampaignDifficulties.Any(s => s.IsAvailable) && countdownTimer.IsInProgress &&
             countdownTimer.RemainingTime > TimeSpan.Zero;
    }
  }

  public DateTime StartTime { get; private set; }

  public void Complete() {
    ((IRunnable)countdownTimer).Complete();
  }
}
