/*
 * Combines several tutorial locations into one. In Intersection mode it is current only when every
 * inner location checks true; in Union mode it is current when at least one does. An empty list
 * counts as current in either mode. Checking stops at the first inner location that settles the
 * answer, so later locations are not evaluated in that case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tutorial
{
    /// <summary>
    /// Location of multiple locations.
    /// </summary>
    public sealed class MultiTutorialLocation : TutorialLocation
    {
        private readonly LocationsCombineMode locationsCombineMode;
        private IList<TutorialLocation> locations;

        public MultiTutorialLocation(LocationsCombineMode locationsCombineMode, params TutorialLocation[] locations)
        {
            // Both constructors reject a combine mode that is not a defined enum value. The list
            // itself is stored as passed, without a copy.
            AssertUtils.IsValidArg(EnumUtils.IsValueDefined(locationsCombineMode), "locationCheckMode");
            this.locationsCombineMode = locationsCombineMode;
            this.locations = locations;
        }

        public MultiTutorialLocation(LocationsCombineMode locationsCombineMode, IList<TutorialLocation> locations)
        {
            AssertUtils.IsValidArg(EnumUtils.IsValueDefined(locationsCombineMode), "locationCheckMode");
            this.locationsCombineMode = locationsCombineMode;
            this.locations = locations;
        }

        public override string ToString()
        {
            if (locations.Count == 0)
            {
                return "AnyLocation";
            }
            if (locations.Count == 1)
            {
                return locations[0].ToString();
            }

            StringBuilder sb = new StringBuilder();
            // Example: Union mode with locations A and B gives "UnionLocation (A, B, )", with each
            // entry followed by a comma and a space.
            sb.Append(locationsCombineMode + "Location (");

            foreach (TutorialLocation location in locations)
            {
                sb.Append(location + ", ");
            }
            sb.Append(")");
            return sb.ToString();
        }

        protected override bool IsCurrent()
        {
            if (locations.Count == 0)
            {
                return true;
            }
            switch (locationsCombineMode)
            {
                case LocationsCombineMode.Intersection:
                    return CheckLocationsIntersection();
                case LocationsCombineMode.Union:
                    return CheckLocationsUnion();
            }
            // This is reached for a defined mode that has no case in the switch.
            throw new InvalidOperationException(string.Format("There is no location check mode {0} defined.", locationsCombineMode));
        }

        private bool CheckLocationsIntersection()
        {
            foreach (TutorialLocation location in locations)
            {
                if (!location.Check())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Example: with A false and B true, A is checked and then B returns true; if both are
        /// false, the loop ends and false is returned.
        /// </summary>
        private bool CheckLocationsUnion()
        {
            foreach (TutorialLocation location in locations)
            {
                if (location.Check())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
