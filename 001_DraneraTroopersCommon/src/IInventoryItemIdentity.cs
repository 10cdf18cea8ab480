/*
 * Lets inventory item identities compare themselves to one another through IsIdentical.
 */
namespace Dranera.Troopers.Common
{
    public interface IInventoryItemIdentity
    {
        bool IsIdentical(IInventoryItemIdentity other);
    }
}
