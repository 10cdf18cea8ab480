/*
 * Builds a random BattleWaveInfo for debug battles with two camps of six soldiers each. Every
 * soldier gets a random rarity, class and specialization, the same fixed base stats, six randomly
 * drawn skills and two random equipment sets. The skills are split into signature and ordinary
 * lists. All randomness goes through one shared DefaultRandomService, and the skill and
 * equipment-set enum values are collected once into static lists.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

public static class DebugBattleRunnerUtils
{
    private static IRandomService randomService = new DefaultRandomService();
    /// <summary>
    /// Materialized once with ToList, so each later draw picks from a ready list instead of
    /// re-running the enum cast.
    /// </summary>
    private static readonly IEnumerable<SkillName> Skills = Enum.GetValues(typeof(SkillName)).Cast<SkillName>().ToList();
    private static readonly IEnumerable<EquipmentSetName> EquipmentSets = Enum.GetValues(typeof(EquipmentSetName)).Cast<EquipmentSetName>().ToList();

    public static BattleWaveInfo GenerateRandomBattleWaveInfo()
    {
        BattleWaveInfo waveInfo = new BattleWaveInfo(0);

        // Attacker
        IEnumerable<SoldierInfo> attackerSquadInfos = GetSoldiers(Camp.Attacker, 6);
        // The squad size of 6 matches the six soldiers generated for this camp just above;
        // PlaceSquad receives both the squad and its soldiers.
        SquadInfo attackerSquad = new SquadInfo(Camp.Attacker, 6);
        waveInfo.PlaceSquad(attackerSquad, attackerSquadInfos);

        // Defender
        IEnumerable<SoldierInfo> defenderSquadInfos = GetSoldiers(Camp.Defender, 6);
        SquadInfo defenderSquad = new SquadInfo(Camp.Defender, 6);
        waveInfo.PlaceSquad(defenderSquad, defenderSquadInfos);

        return waveInfo;
    }

    private static IEnumerable<SoldierInfo> GetSoldiers(Camp camp, int count)
    {
        var result = new List<SoldierInfo>();
        
        for (int i = 0; i < count; i++)
        {
            // Soldier ids run from 0 to count-1 within each camp, so attackers and defenders both
            // use ids 0 to 5 and are told apart only by the camp in SoldierIdentity.
            result.Add(GetRandomSoldierInfo(new SoldierIdentity(i, camp)));
        }

        return result;
    }

    private static SoldierInfo GetRandomSoldierInfo(SoldierIdentity identity)
    {
        Rarity rarity = Enum.GetValues(typeof(Rarity)).OfType<Rarity>().SelectRandom(randomService);
        SoldierClass soldierClass = Enum.GetValues(typeof(SoldierClass)).OfType<SoldierClass>().SelectRandom(randomService);
        SoldierSpecialization specialization = Enum.GetValues(typeof(SoldierSpecialization)).OfType<SoldierSpecialization>().SelectRandom(randomService);
        
        // Every random soldier gets identical flat stats, so differences between soldiers come
        // only from the drawn signature, skills and equipment; the identity id is also passed as
        // the last constructor argument.
        var soldierInfo = new SoldierInfo(identity, new SoldierSignature(rarity, soldierClass, specialization), 100, identity.Id)
        {
            Dodge = 0,
            Attack = 20,
            Defense = 100,
            MaxHealth = 350,
            Speed = 1000,
        };
        
        var skills = new List<SoldierSkillData>();
        var signatureSkills = new List<SoldierSignatureSkillData>();
        var equipmentSets = new List<EquipmentSetData>();

        int skillsCount = 6;
        // Each iteration draws from the full skill list, so a skill can repeat. The six draws are
        // split by SkillUtils.IsSignature; for example, two signature hits leave four ordinary
        // skills.
        for (int i = 0; i < skillsCount; i++)
        {
            SkillName skillName = Skills.SelectRandom(randomService);

            if (SkillUtils.IsSignature(skillName))
            {
                signatureSkills.Add(new SoldierSignatureSkillData { Name = skillName, Level = 0, ParametersLevel = 1 });
            }
            else
            {
                skills.Add(new SoldierSkillData { Name = skillName, Level = 0 });
            }
        }

        int equipmentSetsCount = 2;
        // Two equipment sets, each drawn from the full list, always at level 0 and Common rarity,
        // so the same set can also appear twice.
        for (int i = 0; i < equipmentSetsCount; i++)
        {
            EquipmentSetName equipmentSetName = EquipmentSets.SelectRandom(randomService);
            equipmentSets.Add(new EquipmentSetData { Level = 0, Name = equipmentSetName, Rarity = Rarity.Common });
        }

        soldierInfo.AddEquipmentSets(equipmentSets);
        soldierInfo.AddSkills(skills);
        soldierInfo.AddSignatureSkills(signatureSkills);

        return soldierInfo;
    }
}
