/*
 * A list of soldier stat impacts whose text is "Empty" when there are no items. Otherwise every
 * item is followed by ", ", including the last, as in "a, b, ".
 */
using System.Collections.Generic;
using System.Linq;

namespace Dranera.Troopers.Common.Simulation
{
    public class SoldierBuffStatImpactList : List<SoldierBuffStatImpact>
    {
        public override string ToString()
        {
            return Count == 0
                       ? "Empty"
                       : this.Aggregate(
                           string.Empty,
                           (current, impact) => (current + impact + ", "));
        }
    }
}
