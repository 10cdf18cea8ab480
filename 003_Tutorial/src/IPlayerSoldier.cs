/*
 * A soldier with a PvP cooldown and the time its equipment last changed.
 */
using System;

public interface IPlayerSoldier : ISoldier {
	PvPCooldown PvPCooldown { get; }
	DateTime EquipmentChangedAt { get; }
}
