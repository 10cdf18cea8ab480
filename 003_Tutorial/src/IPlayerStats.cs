/*
 * Level and experience within the level, a max-level flag, and ExperienceChanged and LevelUp
 * events.
 */
using System;

public interface IPlayerStats {
	event Action ExperienceChanged;
	event Action LevelUp;

	int ExperienceInLevel { get; }
	int MaxExperienceInLevel { get; }
	int Level { get; }

	bool IsMaxLevel { get; }
}
