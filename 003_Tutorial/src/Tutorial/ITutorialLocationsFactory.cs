/*
 * Creates a TutorialLocation from one name, or from several names joined by a combine mode.
 */
using System.Collections.Generic;

namespace Tutorial
{
	public interface ITutorialLocationsFactory
	{
		TutorialLocation CreateLocation(string locationName);

		TutorialLocation CreateLocation(IEnumerable<string> locationsNames, LocationsCombineMode locationsCombineMode);
	}
}
