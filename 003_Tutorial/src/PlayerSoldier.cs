/*
 * Player-owned soldier that exposes its components with their concrete player types and turns
 * component events into soldier-level notifications. The constructor subscribes to progress and
 * equipment events, so any rank or level upgrade and any equipment set, removal or upgrade raises
 * RatingWithoutSynergyChanged; rank and level upgrades raise their own event first. Update applies
 * server data to the components and then raises Updated.
 */
using System;
using Dranera.Troopers.Common;

public sealed class PlayerSoldier : PersonSoldier, IPlayerSoldier
{
	public PlayerSoldier(ISoldierPassport passport, PlayerSoldierStats stats, PlayerSoldierProgress progress,
		PlayerSoldierEquipment equipment, PlayerSoldierSkills skills,
		PvPCooldown pvPCooldown)
		: base(passport, stats, progress, equipment, skills)
	{
		// These new properties hide the base ones with concrete types; both point at the same
		// objects, so base code such as Rating sees identical state.
		Stats = stats;
		Progress = progress;
		Equipment = equipment;
		Skills = skills;
		this.PvPCooldown = pvPCooldown;

		progress.RankUpgraded += SoldierProgress_RankUpgraded;
		progress.LevelUpgraded += SoldierProgress_LevelUpgraded;
		
		equipment.EquipmentRemoved += Equipment_Changed;
		equipment.EquipmentSet += Equipment_Changed;
		equipment.EquipmentUpgraded += Equipment_Changed;
	}

	public new PlayerSoldierStats Stats { get; private set; }

	public new PlayerSoldierProgress Progress { get; private set; }

	public new PlayerSoldierEquipment Equipment { get; private set; }

	public new PlayerSoldierSkills Skills { get; private set; }

	public PvPCooldown PvPCooldown { get; private set; }

	public event Action Updated;
	
	public event Action<PlayerSoldier> RatingWithoutSynergyChanged;
	
	public event Action<PlayerSoldier> RankUpgraded;
	
	public event Action<PlayerSoldier> LevelUpgraded;

	public DateTime EquipmentChangedAt
	{
		get { return Equipment.ChangedAt; }
	}

	public void Update(PersonSoldierData data)
	{
		// Checked first so that, when the assertion rejects mismatched data, no component has been
		// updated yet.
		AssertUtils.IsValidArg(data.Passport.Id == Passport.Id, "Wrong data provided for soldier update.");
		
		this.Progress.Update(data.Progress);
		this.Skills.Update(data.Skills);
		this.Equipment.Update(data.Equipment);
		this.PvPCooldown.Update(data.PvPCooldownTimer);
		
		// Raised once after all four components are updated, not once per component.
		this.OnUpdated();
	}

	public void UpdateSynergySkillsState(IPlayerFightingSquad squad)
	{
		this.Skills.UpdateSynergySkillsState(squad);
	}

	#region Events handlers

	/// <summary>
	/// Set, remove and upgrade events all arrive here; the item itself is not used.
	/// </summary>
	private void Equipment_Changed(EquipmentItem equipmentItem)
	{
		this.OnRatingWithoutSynergyChanged();
	}

	private void SoldierProgress_RankUpgraded()
	{
		this.OnRankUpgraded();
		this.OnRatingWithoutSynergyChanged();
	}

	private void SoldierProgress_LevelUpgraded()
	{
		this.OnLevelUpgraded();
		this.OnRatingWithoutSynergyChanged();
	}

	#endregion


	#region On methods

	private void OnUpdated()
	{
		var eventHandler = this.Updated;
		if (eventHandler != null)
		{
			eventHandler();
		}
	}

	private void OnRatingWithoutSynergyChanged()
	{
		var eventHandler = this.RatingWithoutSynergyChanged;
		if (eventHandler != null)
		{
			eventHandler(this);
		}
	}

	private void OnRankUpgraded()
	{
		var eventHandler = this.RankUpgraded;
		if (eventHandler != null)
		{
			eventHandler(this);
		}
	}

	private void OnLevelUpgraded()
	{
		var eventHandler = this.LevelUpgraded;
		if (eventHandler != null)
		{
			eventHandler(this);
		}
	}
	#endregion
}
