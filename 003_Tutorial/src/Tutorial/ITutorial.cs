/*
 * Tutorial state: enabled and completed flags, the parts still left, and completion checked or set
 * for each part by its id string.
 */
using System.Collections.Generic;

namespace Tutorial
{
	public interface ITutorial
	{
		bool IsEnabled { get; }

		bool IsCompleted { get; }

		IList<ITutorialPartData> GetPartsLeft();

		bool IsPartCompleted(string part);

		void CompletePart(string partId);
	}
}
