/*
 * A draft card product with price options keyed by int and an Acquire method that takes a count.
 */
using System.Collections.Generic;

using Dranera.Troopers.Common;

public interface IDraftCardProduct
{
    DraftCardName DraftCardName { get; }

    void Acquire(int count);

    Dictionary<int, Price> GetPriceOptions();
}
