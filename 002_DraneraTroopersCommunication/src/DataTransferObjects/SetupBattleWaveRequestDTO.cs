/*
 * Request to set up a battle wave.
 */
using System;
using System.Collections.Generic;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SetupBattleWaveRequestDTO
    {
        /// <summary>
        /// Both dictionaries start empty here and have private setters, so callers add entries
        /// rather than assign new maps.
        /// </summary>
        public SetupBattleWaveRequestDTO()
        {
            DefaultTargets = new Dictionary<Int32, Int32>();
            AttackerArrangement = new Dictionary<Int32, Int32>();
        }

        public IDictionary<Int32, Int32> DefaultTargets { get; private set; }

        public IDictionary<Int32, Int32> AttackerArrangement { get; private set; }

        public Int32? AirstrikeTargetId { get; set; }
    }
}
