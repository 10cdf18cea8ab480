using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A soldier as it enters a battle: who it is, what it looks like and carries, its health, and the
/// place in its squad's formation that its start position is taken from.
/// </summary>
public sealed class BattleSoldierInfo : IDispositionObject
{
    public BattleSoldierInfo(
        SoldierIdentity identity,
        SoldierSignature signature,
        SoldierRank rank,
        WeaponName weapon,
        int health,
        int maxHealth,
        int fighterIndex)
    {
        AssertUtils.NotNull(identity, "identity");
        AssertUtils.NotNull(signature, "signature");

        Identity = identity;
        Signature = signature;
        Rank = rank;
        Weapon = weapon;
        Health = health;
        MaxHealth = maxHealth;
        FighterIndex = fighterIndex;
    }

    public SoldierIdentity Identity { get; private set; }

    public SoldierSignature Signature { get; private set; }

    public SoldierRank Rank { get; private set; }

    public WeaponName Weapon { get; private set; }

    public int Health { get; private set; }

    public int MaxHealth { get; private set; }

    /// <summary>
    /// The place in the formation; a squad index until it is converted to a fighting index.
    /// </summary>
    public int FighterIndex { get; set; }

    /// <summary>
    /// Null until the squad is placed.
    /// </summary>
    public Position StartPosition { get; set; }
}
