/*
 * Describes a skill at a given level through a list of soldier abilities and a string-keyed map of
 * description parameters, both created empty in the constructor.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    using Troopers.Common;

    public class SkillPresentationConfig
    {
        public SkillPresentationConfig()
        {
            SoldierAbilities = new List<SoldierAbility>();
            DescriptionParams = new Dictionary<string, object>();
        }

        public SkillName SkillName { get; set; }

        public int SkillLevel { get; set; }

        public IList<SoldierAbility> SoldierAbilities { get; private set; }

        /// <summary>
        /// Values are typed as object, so readers must cast each entry to its real type.
        /// </summary>
        public IDictionary<string, object> DescriptionParams { get; private set; }
    }
}
