/*
 * Stash contents as a PlayerReward, with an item count and a ContentsChanged event.
 */
using System;
using Dranera.Troopers.Common;

public interface IMissionStash {
	event Action ContentsChanged;

	PlayerReward Contents { get; }
	int ItemsCount { get; }
}
