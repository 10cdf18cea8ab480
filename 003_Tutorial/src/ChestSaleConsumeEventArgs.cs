/*
 * Event data raised when a chest sale slot is consumed, naming the chest and tier to grant.
 */
using System;
using Dranera.Troopers.Common;

public sealed class ChestSaleConsumeEventArgs : EventArgs
{
	public ChestSaleConsumeEventArgs(ChestTier chestTier, ChestName chestName)
	{
		ChestTier = chestTier;
		ChestName = chestName;
	}

	public ChestTier ChestTier
	{
		get;
		private set;
	}

	public ChestName ChestName
	{
		get;
		private set;
	}
}
