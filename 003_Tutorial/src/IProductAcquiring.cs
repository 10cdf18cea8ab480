/*
 * Acquire takes no arguments; AcquiringStarted passes the acquirer itself and AcquireFinished
 * passes finish args.
 */
using System;

public interface IProductAcquiring {
	event Action<IProductAcquiring> AcquiringStarted;
	event Action<ProductAcquiringFinishedEventArgs> AcquireFinished;

	void Acquire();
}
