/// <summary>
/// A soldier as a rating plus passport, stats, progress, equipment and skills parts.
/// </summary>
public interface ISoldier {
	int Rating { get; }

	ISoldierPassport Passport { get; }
	ISoldierStats Stats { get; }
	ISoldierProgress Progress { get; }
	ISoldierEquipment Equipment { get; }
	ISoldierSkills Skills { get; }
}
