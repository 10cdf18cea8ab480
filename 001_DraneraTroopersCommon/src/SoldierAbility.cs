using System.Collections.Generic;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Defines the soldier's ability.
    /// </summary>
    public class SoldierAbility
    {
        /// <summary>
        /// Both dictionaries are created here and their setters are private, so they are never null
        /// and callers fill them in place.
        /// </summary>
        public SoldierAbility()
        {
            this.DescriptionParams = new Dictionary<string, object>();
            this.ShortDescriptionParams = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets or sets the name of the ability.
        /// </summary>
        /// <value>The name of the ability.</value>
        public SoldierAbilityName Name { get; set; }

        /// <summary>
        /// Gets the description prameters.
        /// </summary>
        /// <value>The description prameters.</value>
        public IDictionary<string, object> DescriptionParams { get; private set; }

        /// <summary>
        /// Gets the short desciption parameters.
        /// </summary>
        /// <value>The short desciption parameters.</value>
        public IDictionary<string, object> ShortDescriptionParams { get; private set; }
    }
}
