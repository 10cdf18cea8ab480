/*
 * Checks shared helpers: a seeded random service that replays its draws, skill text whose named
 * placeholders become numbered ones with values at a level, argument guards that each throw their
 * own exception type, and weekly schedules. Each test stands alone. Draw feeds the random test by
 * taking one draw of each kind in a fixed order, so two services can be compared draw by draw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Utils;
using Xunit;

namespace Troopers.Tests.SharedLibrary
{
    using AssertUtils = Dranera.Troopers.Common.Utils.AssertUtils;

    /// <summary>
    /// L7, L8 and L9: the seeded random service, skill text formatting, argument guards and
    /// repeating schedules.
    /// </summary>
    public class UtilsTests
    {
        [Fact]
        public void SameSeedReplaysTheSameDraws()
        {
            var first = new DefaultRandomService(1234);
            // The second service starts from the first one's seed, so the two match only if both
            // take the same draws in the same order.
            var second = new DefaultRandomService(first.Seed);

            List<object> firstDraws = Draw(first);
            List<object> secondDraws = Draw(second);

            Assert.Equal(firstDraws, secondDraws);
            Assert.InRange((int)firstDraws[0], 0, 99);
            // Sorted back, the shuffled array is still 1 to 10, so the shuffle only reorders items
            // and drops or repeats none.
            Assert.Equal(Enumerable.Range(1, 10), ((int[])firstDraws[3]).OrderBy(item => item));
            Assert.False(first.CheckChanceInPercents(0));
            Assert.True(first.CheckChanceInPercents(100));
        }

        [Fact]
        public void SkillTextGetsNumberedPlaceholdersAndValuesAtItsLevel()
        {
            var parameters = new Dictionary<string, object>
            {
                { "Heal", 30 },
                { "Exp.Turns", new LinearParameterExpression(2, 0.5) }
            };

            // {Bonus} and {Crit:P0} have no parameter and are dropped, while Exp.Turns is worked
            // out at level 3; the expected 3.5 matches 2 plus 0.5 per level.
            var format = TextFormatter.GetStringFormat("Heals {Heal} HP for {Exp.Turns:F1} turns{Bonus}{Crit:P0}", parameters, 3);

            Assert.Equal("Heals {0} HP for {1:F1} turns", format.First);
            Assert.Equal(new object[] { 30, 3.5 }, format.Second);
            // The invariant culture keeps 3.5 printed with a dot on any machine.
            Assert.Equal("Heals 30 HP for 3.5 turns", string.Format(CultureInfo.InvariantCulture, format.First, format.Second));
        }

        [Fact]
        public void GuardsThrowTheirOwnExceptionAtTheFirstBrokenRule()
        {
            var missing = Assert.Throws<ArgumentNullException>(() => AssertUtils.NotNull(null, "squad"));
            Assert.Equal("squad", missing.ParamName);
            Assert.Throws<ArgumentException>(() => AssertUtils.NotEmpty(string.Empty, "name"));
            // The upper bound is inclusive, so 5 in 1 to 5 passes.
            AssertUtils.InRange(5, "level", 1, 5);
            Assert.Throws<ArgumentOutOfRangeException>(() => AssertUtils.InRange(6, "level", 1, 5));
            // Reversed bounds throw InvalidOperationException instead of an out-of-range error.
            Assert.Throws<InvalidOperationException>(() => AssertUtils.InRange(3, "level", 5, 1));
            Assert.Throws<ArgumentException>(() => AssertUtils.DoesNotContain(2, new List<int> { 1, 2 }));
        }

        [Fact]
        public void WeeklyScheduleFiresOnItsLastListedDayFromLaunch()
        {
            DateTime today = DateTime.UtcNow.Date;
            // Only yesterday's weekday is listed, so the latest firing is yesterday, 12 hours
            // after midnight.
            var daily = new HashSet<DayOfWeek> { today.AddDays(-1).DayOfWeek };
            var running = new ScheduleData(today.AddDays(-30), TimeSpan.FromHours(12), daily);
            var launchedToday = new ScheduleData(today, TimeSpan.Zero, daily);
            var notLaunched = new ScheduleData(today.AddDays(1), TimeSpan.Zero, daily);

            Assert.Equal(today.AddDays(-1).AddHours(12), new ScheduleTrigger(running).GetPreviousFireTime());
            TimeSpan remaining = running.GetRemainingTime(TimeSpan.FromDays(2));
            Assert.InRange(remaining, TimeSpan.FromHours(12) - TimeSpan.FromSeconds(5), TimeSpan.FromHours(36));
            // A schedule launched today has not fired yet on yesterday's weekday.
            Assert.Null(new ScheduleTrigger(launchedToday).GetPreviousFireTime());
            Assert.Equal(TimeSpan.Zero, notLaunched.GetRemainingTime(TimeSpan.FromDays(2)));
            // Giving the constructor a count of days in place of a set of days throws.
            Assert.Throws<NotImplementedException>(() => new ScheduleTrigger(new ScheduleData(today, TimeSpan.Zero, 7)));
        }

        private static List<object> Draw(IRandomService random)
        {
            return new List<object>
            {
                random.Range(0, 100),
                random.Range(0.0, 1.0),
                random.CheckChance(0.5),
                Enumerable.Range(1, 10).Shuffle(random).ToArray(),
                new[] { "a", "b", "c" }.SelectRandom(random)
            };
        }
    }
}
