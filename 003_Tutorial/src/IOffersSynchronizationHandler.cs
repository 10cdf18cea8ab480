/// <summary>
/// One-method contract to synchronize offers; it takes no arguments and returns nothing.
/// </summary>
public interface IOffersSynchronizationHandler {
	void Synchronize();
}
