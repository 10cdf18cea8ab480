/*
 * Describes one soldier for a simulation: its identity, traits copied from its signature, combat
 * stats, a start position and weapon, and lists of skills, signature skills, equipment items and
 * equipment sets. As an IDispositionObject, it gets its StartPosition from a disposition manager,
 * based on Camp and FighterIndex. The lists are Lists exposed as IEnumerable and grow through the
 * Add methods, and adding skills also chooses StartWeapon.
 */
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation 
{
    public sealed class SoldierInfo : IDispositionObject
    {
        /// <summary>
        /// Only rarity, class and specialization are copied from the signature; the signature
        /// itself is not kept. Health starts equal to startHealth, while MaxHealth, Attack,
        /// Defense, Dodge and Speed stay 0 until they are set. No range is checked, so a
        /// startHealth of 0 or less makes the soldier dead at once through IsDead.
        /// </summary>
        public SoldierInfo(SoldierIdentity identity, SoldierSignature signature, int startHealth, int fighterIndex)
        {
            AssertUtils.NotNull(identity, "identity");
            AssertUtils.NotNull(signature, "signature");

            Identity = identity;
            Rarity = signature.Rarity;
            Class = signature.Class;
            Specialization = signature.Specialization;
            StartHealth = startHealth;
            FighterIndex = fighterIndex;
            Health = startHealth;
            StartWeapon = WeaponName.None;
            AttackStatsImpact = AttackStatsImpact.Empty;
            Skills = new List<SoldierSkillData>();
            EquipmentItems = new List<EquipmentItemData>();
            EquipmentSets = new List<EquipmentSetData>();
            SignatureSkills = new List<SoldierSignatureSkillData>();
        }

        private SoldierInfo()
        {
        }

        public SoldierIdentity Identity
        {
            get; private set;
        }

        public Rarity Rarity
        {
            get; private set;
        }

        public SoldierClass Class
        {
            get; private set;
        }

        public SoldierSpecialization Specialization
        {
            get; private set;
        }

        public int StartHealth
        {
            get; private set;
        }

        /// <summary>
        /// Derived from Identity, so it always matches the identity's camp.
        /// </summary>
        public Camp Camp
        {
            get
            {
                return Identity.Camp;
            }
        }

        public int FighterIndex
        {
            get; private set;
        }

        /// <summary>
        /// Left null by the constructor; DefaultDispositionManager fills it in, and its PlaceSquad
        /// requires it to be null.
        /// </summary>
        public Position StartPosition
        {
            get; set;
        }

        public WeaponName StartWeapon
        {
            get; set;
        }

        public int Attack
        {
            get; set;
        }

        public int Health
        {
            get; set;
        }

        public int MaxHealth
        {
            get; set;
        }

        public int Defense
        {
            get; set;
        }

        public int Dodge
        {
            get; set;
        }

        public int Speed
        {
            get; set;
        }

        public AttackStatsImpact AttackStatsImpact
        {
            get; set;
        }

        public bool IsDead
        {
            get
            {
                // Zero and negative health both count as dead, so damage that goes past zero needs
                // no clamping for this check.
                return Health <= 0;
            }
        }

        public SoldierIdentity DefaultTarget
        {
            get; set;
        }

        public IEnumerable<SoldierSkillData> Skills
        {
            get; private set;
        }

        public IEnumerable<SoldierSignatureSkillData> SignatureSkills
        {
            get; private set;
        }

        public IEnumerable<EquipmentItemData> EquipmentItems
        {
            get; private set;
        }

        public IEnumerable<EquipmentSetData> EquipmentSets
        {
            get; private set;
        }

        /// <summary>
        /// Adds without a duplicate check; the argument is first passed to AssertUtils.NotNull.
        /// </summary>
        public void AddSignatureSkill(SoldierSignatureSkillData skill)
        {
            AssertUtils.NotNull(skill, "skill");
            ((ICollection<SoldierSignatureSkillData>)SignatureSkills).Add(skill);
        }

        /// <summary>
        /// Adds one item at a time through AddSignatureSkill, so each item gets the same check, and
        /// an exception part way leaves the earlier items added.
        /// </summary>
        public void AddSignatureSkills(IEnumerable<SoldierSignatureSkillData> skills)
        {
            AssertUtils.NotNull(skills, "skills");

            foreach (SoldierSignatureSkillData skill in skills)
            {
                AddSignatureSkill(skill);
            }
        }

        public void AddSkill(SoldierSkillData skill)
        {
            AssertUtils.NotNull(skill, "skill");
            ((ICollection<SoldierSkillData>)Skills).Add(skill);
            // Only the first weapon skill sets StartWeapon; later weapon skills are stored but do
            // not change it. Example: adding a non-weapon skill and then two weapon skills sets
            // StartWeapon from the first weapon skill. Setting StartWeapon before adding skills
            // also stops this.
            if (StartWeapon == WeaponName.None && SkillUtils.IsWeapon(skill.Name))
            {
                StartWeapon = SkillUtils.GetWeaponBySkill(skill.Name);
            }
        }

        /// <summary>
        /// Goes through AddSkill, so the start-weapon rule runs for every skill in order.
        /// </summary>
        public void AddSkills(IEnumerable<SoldierSkillData> skills)
        {
            AssertUtils.NotNull(skills, "skills");

            foreach (SoldierSkillData skill in skills)
            {
                AddSkill(skill);
            }
        }

        public void AddEquipment(EquipmentItemData equipment)
        {
            AssertUtils.NotNull(equipment, "equipment");
            ((ICollection<EquipmentItemData>)EquipmentItems).Add(equipment);
        }

        public void AddEquipments(IEnumerable<EquipmentItemData> equipments)
        {
            AssertUtils.NotNull(equipments, "equipments");

            foreach (EquipmentItemData equipment in equipments)
            {
                AddEquipment(equipment);
            }
        }

        public void AddEquipmentSet(EquipmentSetData equipmentSet)
        {
            AssertUtils.NotNull(equipmentSet, "equipmentSet");
            ((ICollection<EquipmentSetData>)EquipmentSets).Add(equipmentSet);
        }

        public void AddEquipmentSets(IEnumerable<EquipmentSetData> equipmentSets)
        {
            AssertUtils.NotNull(equipmentSets, "equipmentSets");

            foreach (EquipmentSetData equipmentSet in equipmentSets)
            {
                AddEquipmentSet(equipmentSet);
            }
        }

        public override string ToString()
        {
            // The \n sequences split the output into lines, and each list is joined with ";".
            return string.Format("Id={0}, StartPosition={1}, MaxHealth={2}, StartWeapon={3}, \nRarity={4}, Class={5}, Specialization={6}, StartHealth={7}, Health={8}, IsDead={9}, \nSkills=[{10}], \nSignatureSkills=[{11}], \nEquipmentItems=[{12}], \nEquipmentSets=[{13}]",
                Identity, StartPosition, MaxHealth, StartWeapon, Rarity, Class, Specialization, StartHealth, Health, IsDead, string.Join(";", Skills.Select(item => item.ToString()).ToArray()), string.Join(";", SignatureSkills.Select(item => item.ToString()).ToArray()), string.Join(";", EquipmentItems.Select(item => item.ToString()).ToArray()), string.Join(";", EquipmentSets.Select(item => item.ToString()).ToArray()));
        }
    }
}
