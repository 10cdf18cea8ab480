/*
 * Holds one damage entry of a shot: the amount, the hit flags, where the target is thrown and the
 * damage effects that were applied. Only SoldierId is fixed at construction. TargetSoldierId
 * starts out equal to it and, like the flags and ShotIndex, is set afterwards. DamageLog finds
 * entries by SoldierId and ShotIndex.
 */
using System.Collections.Generic;
using System.Text;

namespace Dranera.Troopers.Common.Simulation
{
    public class DamageLogItem
    {
        private IList<DamageEffectLog> damageEffects = new List<DamageEffectLog>();

        public DamageLogItem(SoldierIdentity soldierId, int amount, bool isMortal)
        {
            this.SoldierId = soldierId;
            // Starts as the same soldier as SoldierId. Set it afterwards when the target differs,
            // because SoldierId cannot change once the entry is built.
            this.TargetSoldierId = soldierId;
            this.Amount = amount;
            this.IsMortal = isMortal;
        }

        private DamageLogItem()
        {
        }

        public SoldierIdentity SoldierId { get; private set; }

        public SoldierIdentity TargetSoldierId { get; set; }

        public int Amount { get; set; }

        public bool IsMortal { get; set; }

        /// <summary>
        /// Read-only to callers; effects are added only through AddDamageItemEffect, which appends
        /// in order.
        /// </summary>
        public IEnumerable<DamageEffectLog> DamageEffects
        {
            get { return this.damageEffects; }
            private set { this.damageEffects = (IList<DamageEffectLog>)value; }
        }

        public bool IsDodged { get; set; }
        
        public bool IsFatal { get; set; }

        public bool IsCritical { get; set; }

        /// <summary>
        /// Defaults to 0 until it is set. DamageLog.GetItem and GetItems select by this value, so
        /// set it before the entry is looked up by shot.
        /// </summary>
        public int ShotIndex { get; set; }

        public Position ThrowToPosition { get; set; }

        public void AddDamageItemEffect(DamageEffectLog effect)
        {
            this.damageEffects.Add(effect);
        }

        /// <summary>
        /// Each effect is followed by "; ", and the joined text is placed inside a single-line
        /// summary of all fields.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var effect in this.damageEffects)
            {
                sb.Append(string.Format("{0}; ", effect));
            }

            return string.Format("SoldierId: {0}, TargetSoldierId: {1}, Amount: {2}, ", 
                      this.SoldierId, this.TargetSoldierId, this.Amount) +
                   string.Format("Effects: {0}, IsMortal: {1}, IsFatal: {2}, IsCritical: {3}, IsDodged {4} ", 
                      sb, this.IsMortal, this.IsFatal, this.IsCritical, this.IsDodged) +
                   string.Format("ThrowTo: {0}, ShotIndex: {1}", 
                      this.ThrowToPosition, this.ShotIndex);
        }
    }
}
