/*
 * Describes the battle wave being prepared: which wave out of how many, the enemies in it, an
 * optional air strike target id and the default targets.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class BattleWavePreparingStateDTO
    {
        public int WavesCount { get; set; }

        public int WaveIndex { get; set; }

        public IEnumerable<EnemyInBattleWaveDTO> Enemies { get; set; }

        public int? AirStrikeTargetId { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Reviewed")]
        public IDictionary<int, int> DefaultTargets { get; set; }
    }
}
