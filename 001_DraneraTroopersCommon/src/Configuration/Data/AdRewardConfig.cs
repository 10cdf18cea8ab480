using System;

namespace Dranera.Troopers.Common.Configuration.Data
{
	/// <summary>
	/// Limits how often and how many times per day an ad reward can be claimed.
	/// </summary>
	public class AdRewardConfig
	{
		// AdReward name.
		public AdRewardName Name { get; set; }

		// Time between rewards.
		public TimeSpan Frequency { get; set; }

		// Max daily rewards.
		public int DailyRewardsLimit { get; set; }

		// Advance on first run.
		public int InitAdvance { get; set; }
	}

	/// <summary>
	/// Ad reward that grants a specific inventory item.
	/// </summary>
	public class InventoryItemAdRewardConfig : AdRewardConfig 
	{
		// Identity of reward.
		public InventoryItemIdentity InventoryItem{get;set;}
		
	}
}
