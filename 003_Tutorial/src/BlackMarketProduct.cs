/*
 * Base for products bought in-game with a Price. Acquire raises the started event, asks the
 * subclass for a fresh acquiring flow, subscribes to that flow's success and failure, and starts
 * it. Either outcome becomes one finished event whose arguments carry the fixed product id and the
 * product's reward contents. The interface events are implemented explicitly over private events,
 * so only callers holding an IProductAcquiring can subscribe.
 */
using System;
using Dranera.Troopers.Common;

public abstract class BlackMarketProduct : IProductAcquiring {
	private const string BLACK_MARKET_PRODUCT_ID = "Smuggling";
	event Action<IProductAcquiring> IProductAcquiring.AcquiringStarted {
		add {
			AcquiringStarted += value;
		}
		remove {
			AcquiringStarted -= value;
		}
	}
	event Action<ProductAcquiringFinishedEventArgs> IProductAcquiring.AcquireFinished {
		add {
			AcquireFinished += value;
		}
		remove {
			AcquireFinished -= value;
		}
	}

	protected PlayerResources Resources {get; private set;}
	protected IPriceCollector PriceCollector {get; private set;}
	public abstract Price Price { get; }

	public virtual ApplicableReward ContentsAsReward {
		get {
			return ApplicableReward.Empty;
		}
	}

	protected BlackMarketProduct(PlayerResources resources, IPriceCollector priceCollector) {
		AssertUtils.NotNull(resources, "resources");
		AssertUtils.NotNull(priceCollector, "priceCollector");
		Resources = resources;
		PriceCollector = priceCollector;
	}
	
	private event Action<IProductAcquiring> AcquiringStarted;
	private event Action<ProductAcquiringFinishedEventArgs> AcquireFinished;

	public void Acquire() {
		OnAcquiringStarted();
		// Each call builds a new flow. The handlers are attached before StartAcquiring because the
		// shown flows can raise their outcome synchronously inside that call, and subscribing
		// afterward would miss it.
		var acquiringFlow = CreateAcquiringFlow();
		acquiringFlow.AcquireSucceeded += AcquiringFlow_AcquireSucceeded;
		acquiringFlow.AcquireFailed += AcquiringFlow_AcquireFailed;
		acquiringFlow.StartAcquiring();
	}
	
	/// <summary>
	/// Only checks that the collector can cover the current price; Acquire itself does not call
	/// this.
	/// </summary>
	public virtual bool CanAcquire() {
		return PriceCollector.CanCoverPrice(Price);
	}
	
	protected abstract ShopProductAcquiringFlow CreateAcquiringFlow();
	protected virtual void AcquiringFlow_AcquireSucceeded() {
		var eventArgs = new ProductAcquiringFinishedEventArgs(BLACK_MARKET_PRODUCT_ID, ContentsAsReward, 
		                                                      isProductContentsApplied: true, isSucceeded: true);
		OnAcquireFinished(eventArgs);
	}
	
	private void AcquiringFlow_AcquireFailed() {
		var eventArgs = new ProductAcquiringFinishedEventArgs(BLACK_MARKET_PRODUCT_ID, ContentsAsReward, 
		                                                      isProductContentsApplied: false, isSucceeded: false);
		OnAcquireFinished(eventArgs);
	}
	
	private void OnAcquiringStarted() {
		if (AcquiringStarted != null) {
			AcquiringStarted(this);
		}
	}

	private void OnAcquireFinished(ProductAcquiringFinishedEventArgs e) {
		if (AcquireFinished != null) {
			AcquireFinished(e);
		}
	}
}
