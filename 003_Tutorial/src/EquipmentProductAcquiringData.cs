/*
 * EquipmentProduct.CreateAcquiringFlow builds one of these for each purchase and hands it to
 * EquipmentAcquiringFlow. Its values are fixed at construction, so later changes to the product's
 * acquiring type leave an existing flow unchanged.
 */
using Dranera.Troopers.Common;

/// <summary>
/// What one equipment purchase buys: the item, how many and for what price.
/// </summary>
public sealed class EquipmentProductAcquiringData
{
    public EquipmentProductAcquiringData(EquipmentAcquiringFlow.EquipmentAcquiringType acquiringType, EquipmentItem equipmentItem, int count, Price price)
    {
        AssertUtils.NotNull(equipmentItem, "equipmentItem");
        AssertUtils.NotNull(price, "price");

        AcquiringType = acquiringType;
        EquipmentItem = equipmentItem;
        // For All, this is the items left, for example 3 with PriceForAll; otherwise it is 1.
        Count = count;
        Price = price;
    }

    public EquipmentAcquiringFlow.EquipmentAcquiringType AcquiringType { get; private set; }

    public EquipmentItem EquipmentItem { get; private set; }

    public int Count { get; private set; }

    public Price Price { get; private set; }
}
