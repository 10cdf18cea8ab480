/*
 * Wraps a soldier for one mission. Rank, class and stats are read through from the underlying
 * soldier, while health and fighting-squad slot are kept per mission from the server data.
 */
using Dranera.Troopers.Common;
using UnityEngine;
using System;

public sealed class MissionSoldier
{
	public readonly ISoldier soldier;

	/// <summary>
	/// Raw stored value, which may exceed MaxHealth; Health clamps it on read.
	/// </summary>
	private int health;

	public Dranera.Troopers.Common.Rarity Rarity
	{
		get
		{
			return soldier.Passport.Rarity;
		}
	}

	public Dranera.Troopers.Common.SoldierClass Class
	{
		get
		{
			return soldier.Passport.Class;
		}
	}

	public Dranera.Troopers.Common.SoldierSpecialization Specialization
	{
		get
		{
			return soldier.Passport.Specialization;
		}
	}

	public Dranera.Troopers.Common.SoldierSignature Signature
	{
		get
		{
			return soldier.Passport.Signature;
		}
	}

	public int Id
	{
		get
		{
			return soldier.Passport.Id;
		}
	}

	public Dranera.Troopers.Common.SoldierRank Rank
	{
		get
		{
			return soldier.Progress.Rank;
		}
	}

	public int Rating
	{
		get
		{
			return soldier.Rating;
		}
	}

	public int Speed
	{
		get
		{
			return soldier.Stats.GetStatValueFull(SoldierStat.Speed);
		}
	}

	public int Attack
	{
		get
		{
			return soldier.Stats.GetStatValueFull(SoldierStat.Attack);
		}
	}

	public int Defense
	{
		get
		{
			return soldier.Stats.GetStatValueFull(SoldierStat.Defense);
		}
	}

	public int Dodge
	{
		get
		{
			return soldier.Stats.GetStatValueFull(SoldierStat.Dodge);
		}
	}

	public int Health
	{
		get
		{
			// A stored 120 with MaxHealth 100 reads as 100, and a later rise in MaxHealth lets the
			// stored value show again.
			return Math.Min(health, MaxHealth);
		}
		private set
		{
			health = value;
		}
	}

	public int MaxHealth
	{
		get
		{
			return soldier.Stats.GetStatValueFull(SoldierStat.MaxHealth);
		}
	}

	public float HealthPercent
	{
		get
		{
			return (float)Health / (float)MaxHealth;
		}
	}

	/// <summary>
	/// A non-negative value places the soldier in the fighting squad; MissionSquad uses -1 for the
	/// bench.
	/// </summary>
	public int FighterIndex { get; private set; }

	public Dranera.Troopers.Common.SkillName Weapon
	{
		get
		{
			return soldier.Skills.Weapon.Name;
		}
	}

	public MissionSoldier(ISoldier soldier, SoldierInMissionData soldierInMissionData)
	{
		this.soldier = soldier;
		Health = soldierInMissionData.Health;
		FighterIndex = soldierInMissionData.FighterIndex;
	}

	public void SetFighterIndex(int id)
	{
		FighterIndex = id;
	}

	public void SetHealth(int health)
	{
		Health = health;
	}

	public void Heal()
	{
		Health = MaxHealth;
	}

	public void Revive(double reviveMaxHealthPercent)
	{
		// Math.Round rounds midpoints to even: MaxHealth 250 at 0.3 gives 75, while MaxHealth 25
		// at 0.5 gives 12.5 and becomes 12.
		Health = (int)Math.Round((double)MaxHealth * reviveMaxHealthPercent);
	}
}
