/*
 * A timer that adds a progress value and a price to complete it.
 */
using Dranera.Troopers.Common;

public interface ICompletableTimer : ITimer
{
    float Progress { get; }

    Price PriceToComplete { get; }
}
