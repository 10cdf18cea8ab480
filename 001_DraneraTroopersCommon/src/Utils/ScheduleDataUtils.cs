/*
 * Works out how much of a window of the given duration remains after the schedule's previous fire
 * time, measured against UTC now. It is zero if the schedule has no previous fire. It goes
 * negative once the window has passed.
 */
using System;

using Dranera.Troopers.Common.Collections.Generic;

namespace Dranera.Troopers.Common.Utils
{
    public static class ScheduleDataUtils
    {
        public static TimeSpan GetRemainingTime(this ScheduleData scheduleData, TimeSpan duration)
        {
            AssertUtils.NotNull(scheduleData, "scheduleData");

            var scheduler = new ScheduleTrigger(scheduleData);
            var previous = scheduler.GetPreviousFireTime();
            if (previous == null)
            {
                return TimeSpan.Zero;
            }

            // For example, a previous fire at 10:00 UTC with a 30-minute duration, checked at
            // 10:20 UTC, gives 10 minutes.
            return previous.Value + duration - DateTime.UtcNow;
        }
    }
}
