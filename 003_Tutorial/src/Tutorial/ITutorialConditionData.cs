/*
 * Named condition data with nested inner conditions and typed parameter lookups by name.
 * HasParameter checks whether a parameter is present.
 */
using System.Collections.Generic;

namespace Tutorial
{
	public interface ITutorialConditionData
	{
		string Name { get; }

		IList<ITutorialConditionData> InnerConditions { get; }

		bool GetBooleanParameter(string parameter);

		int GetIntegerParameter(string parameter);

		string GetStringParameter(string parameter);

		bool HasParameter(string parameter);
	}
}
