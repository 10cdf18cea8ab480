/*
 * Attack, defense, health, dodge and speed, each as a plain and a Full value, plus lookup of a
 * Full value by SoldierStat.
 */
using Dranera.Troopers.Common;

public interface ISoldierStats : ISoldierStatsBonusProvider, ISoldierAttackStatsBonusProvider {
	int AttackFull { get; }
	int DefenseFull { get; }
	int MaxHealthFull { get; }
	int DodgeFull { get; }
	int SpeedFull{ get; }
	int Attack { get; }
	int Defense { get; }
	int MaxHealth { get; }
	int Dodge { get; }
	int Speed { get; }

	int GetStatValueFull(SoldierStat stat);
}
