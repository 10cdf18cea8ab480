/*
 * Collects heal entries in the order they are added. Items exposes the live list, GetItems returns
 * a separate array, and ToString wraps each entry in braces.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation
{
    public class HealLog
    {
        public HealLog()
        {
            Items = new List<HealLogItem>();
        }

        public IList<HealLogItem> Items
        {
            get; private set;
        }
        
        public HealLogItem[] GetItems()
        {
            // ToArray copies the list, so changes to the returned array do not touch the log.
            return Items.ToArray();
        }

        public void AddItem(HealLogItem logItem)
        {
            Items.Add(logItem);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            foreach (var healLogItem in Items)
            {
                sb.Append("{" + healLogItem + "}");
            }

            return sb.ToString();
        }
    }
}
