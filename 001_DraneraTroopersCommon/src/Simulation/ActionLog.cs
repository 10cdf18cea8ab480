/*
 * Records one simulation action: its name, the acting soldier and that soldier's action points
 * when given, and its parameters. Both public constructors leave Parameters non-null. Empty is one
 * shared instance, and SimulationInfo.AddActionLog skips it by reference.
 */
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation
{
    public class ActionLog
    {
        private static readonly ActionLog emptyLog = new ActionLog(ActionName.None);

        /// <summary>
        /// Chains to the name-only constructor first, so Parameters is set before the soldier
        /// fields.
        /// </summary>
        public ActionLog(SoldierIdentity soldierId, ActionName actionName, int soldierActionPoints, LogParameters parameters = null) : this(actionName, parameters)
        {
            AssertUtils.NotNull(soldierId, "soldierId");
            SoldierId = soldierId;
            SoldierActionPoints = soldierActionPoints;
        }

        public ActionLog(ActionName actionName, LogParameters parameters = null)
        {
            ActionName = actionName;
            Parameters = parameters == null ? new LogParameters() : parameters;
        }

        private ActionLog()
        {
        }

        public static ActionLog Empty 
        {
            get
            {
                return emptyLog;
            }
        }

        public SoldierIdentity SoldierId
        {
            get; private set;
        }

        public ActionName ActionName
        {
            get; private set;
        }

        public int SoldierActionPoints
        {
            get; private set;
        }

        public LogParameters Parameters
        {
            get; private set;
        }

        public override string ToString()
        {
            // The doubled braces print literal braces, e.g. "Parameters:{}" when no parameters are
            // set.
            return string.Format("[{0}] SoldierId: {1}, AP: {2}, Parameters:{{{3}}}", ActionName, SoldierId, SoldierActionPoints, Parameters);
        }
    }
}
