using System.Collections.Generic;

/// <summary>
/// Helpers over collections.
/// </summary>
public static class CollectionExtensions
{
    private static readonly System.Random random = new System.Random();

    /// <summary>
    /// A random item of the list, or the default value when the list is empty.
    /// </summary>
    public static T Random<T>(this IList<T> list)
    {
        AssertUtils.NotNull(list, "list");
        return list.Count == 0 ? default(T) : list[random.Next(list.Count)];
    }
}
