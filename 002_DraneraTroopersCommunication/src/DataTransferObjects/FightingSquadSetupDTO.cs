/*
 * A squad setup as an int-to-int dictionary, shared by PvE and arena progress; the CA2227
 * suppression lets it keep a public setter.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class FightingSquadSetupDTO
    {
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Reviewed")]
        public IDictionary<int, int> Soldiers { get; set; }
    }
}
