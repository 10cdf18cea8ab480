/*
 * Holds one camp's soldiers up to a fixed capacity, plus a battle wave result and an air strike.
 * Soldiers join through AddSoldier, which first asks a disposition manager for a start position
 * and then checks camp, identity and capacity. AddOrReplaceSoldier frees a slot in a full squad by
 * dropping a dead soldier. The dead and alive views are list snapshots, so removing soldiers while
 * looping over them does not disturb the loop.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation 
{
    public class SquadInfo : IDispositionSquad
    {
        /// <summary>
        /// The soldiers.
        /// </summary>
        private IList<SoldierInfo> soldiers = new List<SoldierInfo>();

        public SquadInfo(Camp camp, int capacity)
        {
            Camp = camp;
            // Capacity is not range-checked; IsFull tests for equality, and AddSoldier refuses new
            // soldiers once the count reaches it.
            Capacity = capacity;
        }

        private SquadInfo()
        {
        }

        public Camp Camp
        {
            get; private set;
        }

        public int Capacity
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating whether squad is full.
        /// </summary>
        /// <value>
        /// <c>true</c> if squad is full; otherwise, <c>false</c>.
        /// </value>
        public bool IsFull
        {
            get
            {
                return SoldiersCount == Capacity;
            }
        }

        public BattleWaveResult BattleWaveResult
        {
            get; set; 
        }

        public AirStrikeInfo AirStrike
        {
            get; private set;
        }

        public IEnumerable<SoldierInfo> Soldiers
        {
            get
            {
                return this.soldiers;
            }

            private set
            {
                // The cast expects an IList; any other IEnumerable throws InvalidCastException.
                this.soldiers = (IList<SoldierInfo>)value;
            }
        }

        public IEnumerable<IDispositionObject> DispositionObjects
        {
            get
            {
                // A lazy view over the live list, so it reflects later adds and removals.
                return soldiers.Select(s => (IDispositionObject) s);
            }
        }

        /// <summary>
        /// Gets the soldiers count.
        /// </summary>
        public int SoldiersCount
        {
            get
            {
                return Soldiers.Count();
            }
        }

        /// <summary>
        /// Gets the dead soldiers.
        /// </summary>
        public IEnumerable<SoldierInfo> DeadSoldiers
        {
            get
            {
                return Soldiers.Where(item => item.IsDead).ToList();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has dead soldiers.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has dead soldiers; otherwise, <c>false</c>.
        /// </value>
        public bool HasDeadSoldiers
        {
            get
            {
                return DeadSoldiers.Any();
            }
        }

        public IEnumerable<SoldierInfo> AliveSoldiers
        {
            get
            {
                return Soldiers.Where(item => !item.IsDead).ToList();
            }
        }
        
        public void AddSoldier(SoldierInfo soldierInfo, IDispositionManager dispositionManager)
        {
            AssertUtils.NotNull(soldierInfo, "soldierInfo");
            AssertUtils.NotNull(dispositionManager, "dispositionManager");
            
            // The position is set before the checks in the inner AddSoldier. The manager therefore
            // sees only soldiers already in the squad, and a soldier rejected there keeps its new
            // StartPosition.
            dispositionManager.SetObjectPosition(this, soldierInfo);
            AddSoldier(soldierInfo);
        }

        public void AddOrReplaceSoldier(SoldierInfo soldierInfo, IDispositionManager dispositionManager)
        {
            AssertUtils.NotNull(soldierInfo, "soldierInfo");
            AssertUtils.NotNull(dispositionManager, "dispositionManager");

            // Example with capacity 3 and soldiers A alive, B dead and C dead: B, the first dead
            // soldier in list order, is removed, and the new soldier is added at the end of the
            // list. With DefaultDispositionManager the new soldier's position comes from its own
            // fighter index, not from B's.
            if (IsFull)
            {
                SoldierInfo deadSoldier = DeadSoldiers.FirstOrDefault();

                if (deadSoldier != null)
                {
                    RemoveSoldier(deadSoldier);
                }
                else
                {
                    throw new InvalidOperationException("Can't add or replace soldier. Squad is full and has no dead soldiers.");
                }
            }

            AddSoldier(soldierInfo, dispositionManager);
        }

        public SoldierInfo GetSoldier(SoldierIdentity id)
        {
            AssertUtils.NotNull(id, "id");
            // Returns null when no soldier matches.
            return Soldiers.FirstOrDefault(item => item.Identity == id);
        }

        public bool HasSoldier(SoldierIdentity id)
        {
            AssertUtils.NotNull(id, "id");
            return GetSoldier(id) != null;
        }

        public void AddAirStrike(SoldierIdentity targetId, double attackFactor, int damageArea)
        {
            // Replaces any earlier air strike, so the squad keeps only one.
            AirStrike = new AirStrikeInfo(targetId, attackFactor, damageArea);
        }

        /// <summary>
        /// Removes the dead soldiers.
        /// </summary>
        public void RemoveDeadSoldiers()
        {
            // DeadSoldiers is a fresh list, so removing from soldiers inside this loop does not
            // disturb the loop.
            foreach (SoldierInfo item in DeadSoldiers)
            {
                RemoveSoldier(item);
            }
        }

        public override string ToString()
        {
            return string.Format("Camp: {0}, Result: {1}, Dead Soldiers Count: {2}, \nSoldiers: [{3}]", Camp, BattleWaveResult, DeadSoldiers.Count(), string.Join(";", Soldiers.Select(item => item.ToString()).ToArray()));
        }

        /// <summary>
        /// Adds without positioning. The checks run in the order camp, duplicate identity,
        /// capacity, so a full squad that is offered a duplicate reports the duplicate.
        /// </summary>
        internal void AddSoldier(SoldierInfo soldierInfo)
        {
            if (soldierInfo.Identity.Camp != Camp)
            {
                throw new InvalidOperationException("Can't add soldier info. Soldier camp is different from the squad camp.");
            }

            if (HasSoldier(soldierInfo.Identity))
            {
                throw new InvalidOperationException("Can't add soldier info. Squad already has a soldier with the same identity.");
            }

            if (IsFull)
            {
                throw new InvalidOperationException("Can't add soldier info. Squad is full.");
            }

            soldiers.Add(soldierInfo);
        }

        private void RemoveSoldier(SoldierInfo soldierInfo)
        {
            soldiers.Remove(soldierInfo);
        }
    }
}
