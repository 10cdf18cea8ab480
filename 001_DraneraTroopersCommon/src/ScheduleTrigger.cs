/*
 * Works out the most recent UTC moment a weekday-based ScheduleData fired, reading the current
 * clock on each call. Interval schedules are refused at construction, so only the weekday list and
 * the launch moment drive the result.
 */
using System;
using System.Linq;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    public sealed class ScheduleTrigger
    {
        private readonly ScheduleData scheduleData;
        private readonly DateTime scheduleLaunchDateTime;

        public ScheduleTrigger(ScheduleData scheduleData)
        {
            AssertUtils.NotNull(scheduleData, "scheduleData");

            if (scheduleData.IntervalInDays > 0)
            {
                throw new NotImplementedException("The interval in days is not supported.");
            }

            this.scheduleData = scheduleData;
            // Example: a launch date at midnight plus a start time of 09:00 gives 09:00 on the
            // launch day.
            this.scheduleLaunchDateTime = scheduleData.LaunchDate + scheduleData.StartTime;
        }

        public DateTime? GetPreviousFireTime()
        {
            var utcNow = DateTime.UtcNow;

            if (utcNow < scheduleLaunchDateTime)
            {
                return null;
            }

            // With no weekdays the schedule fires once, at the launch moment.
            if (scheduleData.DaysOfWeek.Count() == 0)
            {
                return scheduleLaunchDateTime;
            }

            // If today is supposed to fire.
            if (scheduleData.DaysOfWeek.Contains(utcNow.DayOfWeek) && scheduleData.StartTime <= utcNow.TimeOfDay)
            {
                // Today is listed and today's start time has passed, so today's firing is the
                // latest.
                return utcNow.Date + scheduleData.StartTime;
            }

            // Otherwise an earlier listed day is searched for, e.g. Monday-only with start 09:00
            // and now Monday 08:00 steps back to the previous Monday at 09:00.
            var previousDateInSchedule = GetPreviousDateInSchedule(utcNow);
            return previousDateInSchedule != null ? previousDateInSchedule.Value.Add(scheduleData.StartTime) : (DateTime?)null;
        }

        private DateTime? GetPreviousDateInSchedule(DateTime utcNow)
        {
            // Starts from yesterday's midnight and walks back one day at a time; the weekday list
            // is non-empty here, so the loop stops within seven steps.
            var previousDate = utcNow.Date.AddDays(-1);

            while (!scheduleData.DaysOfWeek.Contains(previousDate.DayOfWeek))
            {
                previousDate = previousDate.AddDays(-1);
            }

            // A day found before the launch date means the schedule has not yet fired on a listed
            // day, so null is returned.
            return previousDate >= scheduleData.LaunchDate ? previousDate : (DateTime?)null;
        }
    }
}
