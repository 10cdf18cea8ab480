/// <summary>
/// Base for identities compared by viewed-products storage; by default no identity is newer than
/// another.
/// </summary>
public abstract class ShopNewArrivalIdentity
{
	public abstract bool IsIdentical(ShopNewArrivalIdentity identity);

	protected ShopNewArrivalIdentity()
	{
	}

	public virtual bool IsNewerThan(ShopNewArrivalIdentity identity)
	{
		return false;
	}
}
