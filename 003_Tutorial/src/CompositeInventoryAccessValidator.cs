/*
 * Chains several inventory access validators into one. The clamped count from each validator is
 * fed into the next, in array order, so the result obeys every validator's limit.
 */
using Dranera.Troopers.Common;

public sealed class CompositeInventoryAccessValidator : IInventoryAccessValidator
{
    private readonly IInventoryAccessValidator[] accessValidators;

    public CompositeInventoryAccessValidator(IInventoryAccessValidator[] accessValidators)
    {
        this.accessValidators = accessValidators;
    }

    public int ClampCount(IInventoryItemIdentity itemIdentity, int count)
    {
        var clampedCount = count;
        // With an empty array the count comes back unchanged.
        foreach (var accessValidator in accessValidators)
        {
            clampedCount = accessValidator.ClampCount(itemIdentity, clampedCount);
        }
        return clampedCount;
    }
}
