/*
 * Describes when something fires: a launch date, a start time of day, and either a set of weekdays
 * or an interval in days. The interval constructor reuses the weekday constructor with an empty
 * set, so an interval schedule always has no weekdays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    public sealed class ScheduleData
    {
        public ScheduleData(DateTime launchDate, TimeSpan startTime, HashSet<DayOfWeek> daysOfWeek)
        {
            AssertUtils.NotNull(daysOfWeek, "daysOfWeek");

            LaunchDate = launchDate;
            StartTime = startTime;
            // ToList builds a new list, so later edits to the caller's set do not change this
            // schedule.
            DaysOfWeek = daysOfWeek.ToList();
        }

        public ScheduleData(DateTime launchDate, TimeSpan startTime, int intervalInDays)
            : this(launchDate, startTime, new HashSet<DayOfWeek>())
        {
            // The interval must be at least one day.
            AssertUtils.IsValidArg(intervalInDays > 0, "intervalInDays");

            IntervalInDays = intervalInDays;
        }

        private ScheduleData()
        {
        }

        public DateTime LaunchDate { get; private set; }

        public TimeSpan StartTime { get; private set; }

        public int IntervalInDays { get; private set; }

        public IEnumerable<DayOfWeek> DaysOfWeek { get; private set; }
    }
}
