/*
 * Collects the damage entries for a number of shots and answers lookups by soldier and shot index.
 * ShotsCount is fixed at construction. HitsCount is set by the caller and is not derived from the
 * items. Items keep their insertion order, and every lookup scans the whole list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dranera.Troopers.Common.Simulation
{
    public class DamageLog
    {
        /// <summary>
        /// The field initializer runs for both constructors, so the list is present even when the
        /// private constructor is used.
        /// </summary>
        private IList<DamageLogItem> items = new List<DamageLogItem>();

        public DamageLog(int shotsCount)
        {
            this.ShotsCount = shotsCount;
        }

        private DamageLog()
        {
        }

        public int ShotsCount { get; private set; }

        /// <summary>
        /// Not kept in step with Items; whoever fills the log must set it.
        /// </summary>
        public int HitsCount { get; set; }

        public IEnumerable<DamageLogItem> Items
        {
            get { return this.items; }
            private set { this.items = (IList<DamageLogItem>)value; }
        }
        
        public void AddItem(DamageLogItem logItem)
        {
            this.items.Add(logItem);
        }

        public void AddItems(IEnumerable<DamageLogItem> logItems)
        {
            foreach (var item in logItems)
            {
                this.AddItem(item);
            }
        }

        /// <summary>
        /// Returns the first item matching both the soldier and the shot, or null when none does.
        /// SoldierIdentity values are compared with ==.
        /// </summary>
        public DamageLogItem GetItem(SoldierIdentity soldierId, int shotIndex)
        {
            return Items.FirstOrDefault(item => item.SoldierId == soldierId && item.ShotIndex == shotIndex);
        }

        /// <summary>
        /// Lazy: the filter runs on enumeration, so items added after this call still appear.
        /// </summary>
        public IEnumerable<DamageLogItem> GetItems(int shotIndex)
        {
            return Items.Where(item => item.ShotIndex == shotIndex);
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            // Prints a header line with both counts, followed by one braced line per item.
            builder.AppendLine(string.Format(
                "ShotsCount: {0}; HitsCount: {1}", 
                this.ShotsCount, 
                this.HitsCount));

            foreach (var item in this.Items)
            {
                builder.AppendLine("{" + item + "}");
            }

            return builder.ToString();
        }
    }
}
