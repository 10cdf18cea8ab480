/*
 * Lists tutorial parts except the given ids and checks whether a list of ids is complete.
 */
using System.Collections.Generic;

public interface ITutorialConfiguration {
	IList<Tutorial.ITutorialPartData> GetTutorialPartsExcept(IEnumerable<string> except);
	bool IsCompleteSetOfTutorialParts(IList<string> parts);
}
