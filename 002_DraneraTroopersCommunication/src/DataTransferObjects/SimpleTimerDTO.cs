/*
 * A timer given as a start time and a duration, shared by many DTOs.
 */
using System;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SimpleTimerDTO
    {
        public TimeSpan Duration { get; set; }

        public DateTime StartTime { get; set; }
    }
}
