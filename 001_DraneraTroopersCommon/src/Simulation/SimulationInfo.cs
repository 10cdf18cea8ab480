/*
 * Holds one simulation run: its seed, the battle wave it ran on, and the action logs in the order
 * they were added. ToString prints the seed, then the wave, then each log numbered from 1.
 */
using System.Collections.Generic;
using System.Text;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation 
{
    public sealed class SimulationInfo
    {
        public SimulationInfo(int seed, BattleWaveInfo battleWaveInfo)
        {
            AssertUtils.NotNull(battleWaveInfo, "battleWaveInfo");
            Seed = seed;
            BattleWaveInfo = battleWaveInfo;
            // This List is what lets AddActionLog add through an ICollection cast of the
            // IEnumerable property.
            ActionLogs = new List<ActionLog>();
        }

        private SimulationInfo()
        {
        }

        public int Seed
        {
            get; private set;
        }

        public BattleWaveInfo BattleWaveInfo
        {
            get; private set;
        }

        public IEnumerable<ActionLog> ActionLogs
        {
            get; private set;
        }

        public void AddActionLog(ActionLog log)
        {
            AssertUtils.NotNull(log, "log");
            // This is a reference check, so only the shared ActionLog.Empty is dropped; another
            // log built with ActionName.None is kept.
            if (log == ActionLog.Empty)
            {
                return;
            }

            ((ICollection<ActionLog>)ActionLogs).Add(log);
        }

        public override string ToString()
        {
            var result = new StringBuilder();
            result.AppendLine(string.Format("Seed: {0}", Seed));
            result.AppendLine(this.BattleWaveInfo.ToString());
            var turnCount = 0;

            foreach (ActionLog item in ActionLogs)
            {
                result.AppendLine(string.Format("{0}. {1}", ++turnCount, item));
            }

            return result.ToString();
        }
    }
}
