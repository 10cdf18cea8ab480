/*
 * Concrete soldier whose Rating is computed on each read by the soldier configuration from its
 * stats and weapon skill; the configuration provider is created once per soldier.
 */
using Dranera.Troopers.Common;

public class PersonSoldier : Soldier
{
	private readonly GameConfigProvider gameConfigProvider;

	public PersonSoldier(ISoldierPassport passport, ISoldierStats stats, ISoldierProgress progress,
		ISoldierEquipment equipment, ISoldierSkills skills)
		: base(passport, stats, progress, equipment, skills)
	{
		gameConfigProvider = new GameConfigProvider();
	}

	protected SoldierConfiguration SoldierConfiguration
	{
		get { return gameConfigProvider.SoldierConfiguration; }
	}

	public override int Rating
	{
		get { return SoldierConfiguration.GetRating(Stats, Skills.Weapon); }		
	}
}
