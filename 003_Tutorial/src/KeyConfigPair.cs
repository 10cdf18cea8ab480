/// <summary>
/// A configuration entry with the lookup key that it is filed under.
/// </summary>
public sealed class KeyConfigPair<TKey, TConfig>
{
    public KeyConfigPair(TKey key, TConfig config)
    {
        Key = key;
        Config = config;
    }

    public TKey Key { get; private set; }

    public TConfig Config { get; private set; }
}
