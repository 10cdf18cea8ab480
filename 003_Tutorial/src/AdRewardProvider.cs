/*
 * Tracks the cooldown and daily quota for one ad reward, using server time for a CanApply check
 * and a countdown timer. The constructor restores saved state and builds the timer. Apply counts
 * the use, starting a fresh day once a full day has passed since dayStartedAt, and then restarts
 * the timer from now. Subclasses supply the reward name and raise Applied through OnApplied.
 */
using System;
using Dranera.Troopers.Common;

public abstract class AdRewardProvider
{
    private TimeSpan adRewardFrequency;
    private int dailyRewardLimit;
    private DateTime dayStartedAt;
    private DateTime lastRewardedAt;
    private int rewardedToday;
    private SimpleTimer timer;

    protected AdRewardProvider(DateTime lastRewardedAt, DateTime dayStartedAt, int rewardedToday, TimeSpan adRewardFrequency, int dailyRewardLimit)
    {
        this.lastRewardedAt = lastRewardedAt;
        this.dailyRewardLimit = dailyRewardLimit;
        this.adRewardFrequency = adRewardFrequency;
        this.dayStartedAt = dayStartedAt;
        this.rewardedToday = rewardedToday;

        SetupTimer(lastRewardedAt);
    }

    public event Action<ApplyAdRewardEventArgs> Applied;

    public ITimer Timer
    {
        get
        {
            return timer;
        }
    }

    public abstract AdRewardName AdRewardName { get; }

    /// <summary>
    /// Below the daily limit, or once the next day has begun, the reward is ready at lastRewardedAt
    /// plus the frequency. Otherwise it waits for the later of that time and the next day start.
    /// E.g. frequency 1h, limit 3, 3 used, last reward 10:00, day started 08:00: it is ready at
    /// 08:00 the next day.
    /// </summary>
    private DateTime NextAvailableAt
    {
        get
        {
            var countDownTimeAllowance = lastRewardedAt + adRewardFrequency;
            var nextDayStartedDateTime = NextDayStartedAt;

            var adRewardIsAvailable = ServerTime.UtcNow >= nextDayStartedDateTime
                || rewardedToday < dailyRewardLimit;

            return adRewardIsAvailable
                ? countDownTimeAllowance
                : new DateTime(Math.Max(countDownTimeAllowance.Ticks, nextDayStartedDateTime.Ticks));
        }
    }

    private DateTime NextDayStartedAt
    {
        get
        {
            return dayStartedAt + TimeSpan.FromDays(1);
        }
    }

    public virtual void Apply()
    {
        UpdateDailyRewardUsage();
        SetupTimer(ServerTime.UtcNow);
    }

    public virtual bool CanApply()
    {
        return ServerTime.UtcNow >= NextAvailableAt;
    }

    protected void OnApplied(ApplyAdRewardEventArgs args)
    {
        var handler = Applied;
        if (handler != null)
        {
            handler(args);
        }
    }

    /// <summary>
    /// Stores the time in lastRewardedAt first, because NextAvailableAt reads it. A new timer
    /// replaces the old one and is started only when time remains.
    /// </summary>
    private void SetupTimer(DateTime lastRewardedAt)
    {
        this.lastRewardedAt = lastRewardedAt;

        var remainedTime = NextAvailableAt - ServerTime.UtcNow;
        timer = new SimpleTimer();

        if (remainedTime > TimeSpan.Zero)
        {
            timer.Start(remainedTime);
        }
    }

    private void UpdateDailyRewardUsage()
    {
        if (ServerTime.UtcNow >= NextDayStartedAt)
        {
            dayStartedAt = ServerTime.UtcNow;
            rewardedToday = 0;
        }

        rewardedToday++;
    }
}
