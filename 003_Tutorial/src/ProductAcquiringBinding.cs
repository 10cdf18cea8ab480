/*
 * Runs one acquisition of a product and routes its finished event to a success or a failure
 * callback.
 */
using System;

public sealed class ProductAcquiringBinding {
	private readonly IProductAcquiring shopProduct;
	private Action onProductAcquired;
	private Action onAcquiringFailed;

	public ProductAcquiringBinding(IProductAcquiring shopProduct, Action onProductAcquired) {
		this.shopProduct = shopProduct;
		this.onProductAcquired = onProductAcquired;
	}

	public ProductAcquiringBinding(IProductAcquiring shopProduct, Action onProductAcquired, Action onAcquiringFailed) 
		: this(shopProduct, onProductAcquired) {
		this.onAcquiringFailed = onAcquiringFailed;
	}

	public void Execute() {
		shopProduct.AcquireFinished += ShopProduct_AcquireFinished;
		shopProduct.Acquire();
	}

	private void ShopProduct_AcquireFinished(ProductAcquiringFinishedEventArgs e) {
		// Unsubscribes first, so one binding reacts to a single finished event only.
		shopProduct.AcquireFinished -= ShopProduct_AcquireFinished;
		if (e.IsSucceeded) {
			OnProductAcquired();
		} else {
			OnAcquiringFailed();
		}
	}

	private void OnProductAcquired() {
		// After either callback runs, both are cleared so neither can fire again. If no failure
		// callback was given, a failure does nothing and leaves the success callback set.
		if (onProductAcquired != null) {
			onProductAcquired();
			onProductAcquired = null;
			onAcquiringFailed = null; 
		}
	}

	private void OnAcquiringFailed() {
		if (onAcquiringFailed != null) {
			onAcquiringFailed();
			onProductAcquired = null;
			onAcquiringFailed = null; 
		}
	}
}
