using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;

/// <summary>
/// Turns the soldiers that go into a battle (army soldiers, mission soldiers, a wave's enemies, a
/// simulation's soldiers) into battle soldier data.
/// </summary>
public static class BattleUtils
{
    /// <summary>
    /// An army soldier at full health, in the given camp and place of the squad.
    /// </summary>
    public static BattleSoldierInfo ToSoldierInfo(ISoldier soldier, Camp camp, int fighterIndex)
    {
        AssertUtils.NotNull(soldier, "soldier");

        int maxHealth = soldier.Stats.MaxHealthFull;
        return new BattleSoldierInfo(
            new SoldierIdentity(soldier.Passport.Id, camp),
            soldier.Passport.Signature,
            soldier.Progress.Rank,
            SkillUtils.GetWeaponBySkill(soldier.Skills.Weapon.Name),
            maxHealth,
            maxHealth,
            fighterIndex);
    }

    /// <summary>
    /// A mission soldier of the player's squad, with the health it has in the mission; its place in
    /// the squad (FighterIndex) becomes its fighting index, centred as the squad's capacity is.
    /// </summary>
    public static BattleSoldierInfo ToSoldierInfo(MissionSoldier soldier)
    {
        AssertUtils.NotNull(soldier, "soldier");

        int capacity = GameContext.Game.Player.PvEProgress.FightingSquad.Capacity;
        return new BattleSoldierInfo(
            new SoldierIdentity(soldier.Id, Camp.Attacker),
            soldier.Signature,
            soldier.Rank,
            SkillUtils.GetWeaponBySkill(soldier.Weapon),
            soldier.Health,
            soldier.MaxHealth,
            Dranera.Troopers.Common.Simulation.DispositionUtils.ConvertToFightingIndex(soldier.FighterIndex, capacity));
    }

    /// <summary>
    /// An enemy of a mission's battle wave, with the health it has left.
    /// </summary>
    public static BattleSoldierInfo ToSoldierInfo(this EnemyInBattleWaveData enemy)
    {
        AssertUtils.NotNull(enemy, "enemy");

        var data = enemy.Enemy;
        var weaponSkill = data.MajorSkills == null
            ? null
            : data.MajorSkills.FirstOrDefault(skill => SkillUtils.IsWeapon(skill.Name));
        return new BattleSoldierInfo(
            new SoldierIdentity(data.Id, Camp.Defender),
            new SoldierSignature(data.Rarity, data.Class, data.Specialization),
            data.Rank,
            weaponSkill == null ? WeaponName.None : SkillUtils.GetWeaponBySkill(weaponSkill.Name),
            enemy.Health,
            data.MaxHealth,
            enemy.FighterIndex);
    }

    /// <summary>
    /// A soldier of a simulated wave, where it stood at the start. The simulation does not know
    /// ranks: the soldier is shown with the first rank.
    /// </summary>
    public static BattleSoldierInfo ToSoldierInfo(SoldierInfo soldier)
    {
        AssertUtils.NotNull(soldier, "soldier");

        var info = new BattleSoldierInfo(
            soldier.Identity,
            new SoldierSignature(soldier.Rarity, soldier.Class, soldier.Specialization),
            SoldierRank.Private,
            soldier.StartWeapon,
            soldier.StartHealth,
            soldier.MaxHealth,
            soldier.FighterIndex);
        info.StartPosition = soldier.StartPosition;
        return info;
    }
}
