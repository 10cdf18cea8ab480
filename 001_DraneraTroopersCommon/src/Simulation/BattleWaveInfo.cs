/*
 * Holds the squads of one battle wave on an arena whose size always comes from the default
 * constants. There is at most one squad per camp. PlaceSquad registers a squad, fills it with
 * soldiers and then hands it to the disposition manager, which was built for the same arena size.
 * Lookups by camp return null when no squad exists, while AttackerSquad and DefenderSquad throw
 * InvalidOperationException instead.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation
{
    public sealed class BattleWaveInfo
    {
        private readonly int arenaWidth;
        private readonly int arenaDepth;
        private readonly IDispositionManager dispositionManager;
        
        public BattleWaveInfo(int waveIndex)
        {
            // A negative waveIndex throws ArgumentException; zero is accepted.
            AssertUtils.IsValidArg(waveIndex >= 0, "waveIndex");

            this.WaveIndex = waveIndex;
            this.arenaWidth = Constants.DefaultArenaWidth;
            this.arenaDepth = Constants.DefaultArenaDepth;
            // The disposition manager gets the same width and depth that the ArenaWidth and
            // ArenaDepth properties report, so placement and the reported arena size agree.
            this.dispositionManager = new DefaultDispositionManager(arenaWidth, arenaDepth);
            // Squads is exposed as IEnumerable but is backed by this List. AddSquad casts it back
            // to ICollection to add to it, so it must stay a mutable collection.
            this.Squads = new List<SquadInfo>();
        }

        /// <summary>
        /// Parameterless form that creates wave 0.
        /// </summary>
        internal BattleWaveInfo()
            : this(0)
        {
        }
       
        public int ArenaWidth
        {
            get
            {
                return arenaWidth;
            }
        }

        public int ArenaDepth
        {
            get
            {
                return arenaDepth;
            }
        }

        public int WaveIndex { get; private set; }

        public IDispositionManager DispositionManager
        {
            get
            {
                return dispositionManager;
            }
        }

        public IEnumerable<SquadInfo> Squads { get; private set; }
        
        public SquadInfo AttackerSquad
        {
            get
            {
                // A missing attacker squad throws here rather than returning null as GetSquad
                // does.
                SquadInfo squad = GetSquad(Camp.Attacker);
                
                if (squad != null)
                {
                    return squad;
                }

                throw new InvalidOperationException("Battle info does not has an attacker squad.");
            }
        }

        public SquadInfo DefenderSquad
        {
            get
            {
                SquadInfo squad = GetSquad(Camp.Defender);

                if (squad != null)
                {
                    return squad;
                }

                throw new InvalidOperationException("Battle info does not has a defender squad.");
            }
        }

        public IEnumerable<SoldierInfo> GetSoldiers(Camp camp)
        {
            SquadInfo squad = GetSquad(camp);
            // Returns null, not an empty sequence, when the camp has no squad.
            return squad == null ? null : squad.Soldiers;
        }

        public SoldierInfo GetSoldier(SoldierIdentity soldierId)
        {
            AssertUtils.NotNull(soldierId, "soldierId");

            SquadInfo squadInfo = GetSquad(soldierId.Camp);

            // Picks the squad from the soldier's camp, so a soldier is only searched in its own
            // camp's squad; null when that camp has no squad.
            return squadInfo == null ? null : squadInfo.GetSoldier(soldierId);
        }

        public SquadInfo GetSquad(Camp camp)
        {
            // A linear scan that returns the first match. AddSquad keeps camps unique, so the
            // first match is the only one.
            foreach (SquadInfo squad in Squads)
            {
                if (squad.Camp == camp)
                {
                    return squad;
                }
            }

            return null;
        }

        public void AddSquad(SquadInfo squadInfo)
        {
            AssertUtils.NotNull(squadInfo, "squadInfo");

            // A second squad for a camp that is already present throws InvalidOperationException
            // and leaves Squads unchanged.
            if (GetSquad(squadInfo.Camp) == null)
            {
                ((ICollection<SquadInfo>)Squads).Add(squadInfo);
            }
            else
            {
                throw new InvalidOperationException("The squad " + squadInfo.Camp + " is already exists.");
            }
        }

        public void PlaceSquad(SquadInfo squadInfo, IEnumerable<SoldierInfo> soldiers)
        {
            AssertUtils.NotNull(squadInfo, "squadInfo");
            AssertUtils.NotNull(soldiers, "soldiers");
            
            // The squad is added first, so a duplicate camp is rejected before any soldier is
            // added or placed. Placement runs only after every soldier has been added to the
            // squad.
            AddSquad(squadInfo);
            
            foreach (SoldierInfo soldier in soldiers)
            {
                squadInfo.AddSoldier(soldier);
            }
            
            this.DispositionManager.PlaceSquad(squadInfo);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            // Produces one line per squad, in the order the squads were added.
            foreach (SquadInfo squadInfo in this.Squads)
            {
                sb.AppendLine(squadInfo.ToString());
            }

            return sb.ToString();
        }
    }
}
