/*
 * Abstract soldier that holds five components as interfaces, set once in the constructor, and
 * leaves Rating to subclasses; subclasses may hide these properties with concrete types.
 */
using System;

public abstract class Soldier : ISoldier
{
	public abstract int Rating { get; }
	
	protected Soldier(ISoldierPassport passport, ISoldierStats stats, ISoldierProgress progress, ISoldierEquipment equipment, ISoldierSkills skills)
	{
		Passport = passport;
		Stats = stats;
		Progress = progress;
		Equipment = equipment;
		Skills = skills;
	}
	
	public ISoldierPassport Passport { get; private set; }
	
	public ISoldierStats Stats { get; private set; }
	
	public ISoldierProgress Progress { get; private set; }
	
	public ISoldierEquipment Equipment { get; private set; }
	
	public ISoldierSkills Skills { get; private set; }
}
