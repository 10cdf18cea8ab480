/*
 * Equipment item defined by its identity (name, rarity, level); everything else, such as set,
 * class, max level, upgrade part count, abilities and stat bonuses, is looked up in the equipment
 * configuration on each property read. The configuration object is fetched once in the
 * constructor. EquipmentSetInfo is the immutable result of GetEquipmentSetInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

public sealed class EquipmentItem : InventoryItem<EquipmentItemIdentity>
{
	/// <summary>
	/// PlayerSoldierEquipment builds its upgrade parts at this level.
	/// </summary>
	public const int SALVAGED_ITEM_LEVEL = 0;
	private readonly EquipmentConfiguration cfg;

	public EquipmentItem(EquipmentItemIdentity itemIdentity)
		: base(itemIdentity)
	{
		cfg = GetEquipmentConfiguration();
	}

	public EquipmentItemName Name
	{
		get { return Identity.ItemName; }
	}

	/// <summary>
	///     Название сета.
	/// </summary>
	public EquipmentSetName SetName
	{
		get { return cfg.GetEquipmentSetName(Name); }
	}

	/// <summary>
	///     Uncommon, Rare, Epic.
	/// </summary>
	public Rarity Rarity
	{
		get { return Identity.ItemRarity; }
	}

	/// <summary>
	///     Уровень.
	/// </summary>
	public int Level
	{
		get { return Identity.ItemLevel; }
	}

	/// <summary>
	///     Максимальный уровень.
	/// </summary>
	public int MaxLevel
	{
		get { return cfg.GetItemMaxLevel(Rarity); }
	}

	/// <summary>
	///     Достиг максимального уровня.
	/// </summary>
	public bool HasMaxLevel
	{
		get { return Level == MaxLevel; }
	}

	/// <summary>
	///     Синергия, оружие, тор.тело, разгрузка, каска и т.д.
	/// </summary>
	public EquipmentItemClass Class
	{
		get { return cfg.GetItemClass(Name); }
	}

	public EquipmentSetInfo GetEquipmentSetInfo()
	{
		var setMinimumSize = cfg.GetEquipmentSetRequiredItemsCount(SetName);
		// Asks the configuration which set a full set of this identity would form, by repeating
		// the identity setMinimumSize times; with a required count of 3 the list holds three
		// identical identities. First throws if no set comes back.
		var setData =
			cfg.GetEquipmentSets(Enumerable.Range(0, setMinimumSize).Select(item => Identity)).First();
		var setAbilities = cfg.GetEquipmentSetAbilities(setData.Name, setData.Rarity,
			setData.Level);
		return new EquipmentSetInfo(setData.Name, setData.Rarity, setData.Level, setMinimumSize, setAbilities);
	}

	private EquipmentConfiguration GetEquipmentConfiguration()
	{
		var configProvider = new GameConfigProvider();
		return configProvider.EquipmentConfiguration;
	}

	#region Конфигурационные данные


	/// <summary>
	///     Количество предметов для апгрейда до следующего уровня.
	/// </summary>
	public int UpgradeItemsCount
	{
		// For a level-2 item this is the part count configured for level 3.
		get { return cfg.GetUpgradeItemsCount(Level + 1); }
	}

	public IList<SoldierAbility> Abilities
	{
		get { return cfg.GetItemAbilities(Name, Level, Rarity); }
	}

	public SoldierStatsImpact SoldierStatsBonus
	{
		get { return cfg.GetSoldierStatsImpact(Name, Level, Rarity); }
	}

	public AttackStatsImpact AttackStatsBonus
	{
		get { return cfg.GetAttackStatsImpact(Name, Level, Rarity); }
	}

	#endregion
}

/// <summary>
/// Size holds the number of items the set requires, not the number worn.
/// </summary>
public sealed class EquipmentSetInfo
{
	public EquipmentSetInfo(EquipmentSetName name, Rarity rarity, int level, int size,
		IList<SoldierAbility> abilities)
	{
		Name = name;
		Rarity = rarity;
		Level = level;
		Size = size;
		Abilities = abilities;
	}

	public EquipmentSetName Name { get; private set; }
	public Rarity Rarity { get; private set; }
	public int Level { get; private set; }
	public int Size { get; private set; }
	public IList<SoldierAbility> Abilities { get; private set; }
}
