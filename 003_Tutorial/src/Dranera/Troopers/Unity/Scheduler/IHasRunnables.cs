/*
 * Lets an object hand out the IRunnable items it owns as an enumerable sequence.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Unity.Scheduler
{
	public interface IHasRunnables
	{
		IEnumerable<IRunnable> GetRunnables();
	}
}
