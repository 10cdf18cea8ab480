/*
 * Holds account details copied from server player data: group, registration date, test-mode flag,
 * and the in-app purchase count and USD total.
 */
using System;

public sealed class PlayerAccountInfo : IPlayerAccountInfo
{
	public PlayerAccountInfo()
	{
	}

	public string Group
	{
		get;
		private set;
	}

	public DateTime RegistrationDate
	{
		get;
		private set;
	}

	public int IAPCount
	{
		get;
		private set;
	}

	public decimal IAPTotalUSD
	{
		get;
		private set;
	}

	/// <summary>
	/// True as soon as one purchase is counted; the USD total is not checked.
	/// </summary>
	public bool HasPurchases
	{
		get
		{
			return IAPCount > 0;
		}
	}

	public bool IsTestMode
	{
		get;
		private set;
	}

	public void Update(PlayerData playerData)
	{
		Group = playerData.Group;
		RegistrationDate = playerData.RegistrationDate;
		IsTestMode = playerData.IsTestMode;

		SetInAppStats(playerData.IAPCount, playerData.IAPTotalUSD);
	}

	public void SetInAppStats(int inAppCount, decimal inAppTotalUSD)
	{
		IAPCount = inAppCount;
		IAPTotalUSD = inAppTotalUSD;
	}
}
