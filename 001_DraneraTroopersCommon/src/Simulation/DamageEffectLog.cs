/*
 * Records one damage effect by name, the target soldier it hit and optional extra parameters.
 */
namespace Dranera.Troopers.Common.Simulation
{
    public class DamageEffectLog
    {
        public DamageEffectLog(DamageEffectName effectName, SoldierIdentity target, LogParameters parameters = null)
        {
            // A missing parameters argument becomes an empty LogParameters, so instances built by
            // this constructor always have Parameters set.
            Parameters = parameters ?? new LogParameters();
            Name = effectName;
            Target = target;
        }

        private DamageEffectLog()
        {
        }

        public DamageEffectName Name { get; private set; }

        public SoldierIdentity Target { get; private set; }

        public LogParameters Parameters { get; private set; }

        public override string ToString()
        {
            // Without parameters only the effect name is printed; the target is shown only when
            // there are parameters.
            if (Parameters.Parameters.Count > 0)
            {
                return string.Format("{0}, parameters: {1}, target {2}", Name, Parameters, Target);
            }

            return Name.ToString();
        }
    }
}
