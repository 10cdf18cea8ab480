/*
 * Adapts a comparison delegate to IEqualityComparer; Equals calls the delegate, while hashing uses
 * the object's own GetHashCode.
 */
using System;
using System.Collections.Generic;

public sealed class TroopersEqualityComparer<T> : IEqualityComparer<T>
{
    private Func<T, T, bool> compareFunction;

    public TroopersEqualityComparer(Func<T, T, bool> compareFunction)
    {
        this.compareFunction = compareFunction;
    }

    public bool Equals(T x, T y)
    {
        return this.compareFunction.Invoke(x, y);
    }

    public int GetHashCode(T obj)
    {
        return obj.GetHashCode();
    }
}
