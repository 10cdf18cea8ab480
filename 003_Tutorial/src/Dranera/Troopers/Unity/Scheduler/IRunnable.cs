/*
 * Extends ITimer with a progress value, a readiness flag and a Complete call.
 */
namespace Dranera.Troopers.Unity.Scheduler
{
	public interface IRunnable : ITimer
	{
		bool ReadyToComplete { get; }

		void Complete();
		float Progress { get; }
	}
}
