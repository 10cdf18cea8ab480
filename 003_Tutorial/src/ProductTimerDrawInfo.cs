/*
 * Timer display data for shop products that formats the remaining time as a short two-component
 * string.
 */
using System;
using Dranera.Unity.Common.Infrastructure;

public sealed class ProductTimerDrawInfo : TimerDrawInfo
{
    private readonly ShopProduct product;

    public ProductTimerDrawInfo(ITimer timer)
        : base(timer, TimeSpanStringFormat.ShortCoupleTimeComponent)
    {
    }

    public override string TimerText
    {
        get
        {
            // Shows an empty string once no time remains, instead of a zero duration.
            return TimerRemainingTime > TimeSpan.Zero ? TimerRemainingTime.ToFormattedString(TimeSpanStringFormat.ShortCoupleTimeComponent) : string.Empty;
        }
    }
}
