/*
 * Chest slot that becomes free once a cooldown has passed since the last free collection, tracked
 * by a countdown timer rebuilt from server time.
 */
using System;

public sealed class FreeChestSaleSlot : ChestSaleSlot
{
	private readonly TimeSpan freeChestAvailabilityInterval;
	private SimpleTimer timer;

	public FreeChestSaleSlot(FreeChestSaleSlotData limitedFreeChestSaleSlotData, ShopConfiguration shopConfiguration)
		: base(limitedFreeChestSaleSlotData, shopConfiguration)
	{
		freeChestAvailabilityInterval = shopConfiguration.FreeChestAvailabilityInterval;
		SetupTimer(limitedFreeChestSaleSlotData.LastFreeCollectedAt);
	}

	public ITimer Timer
	{
		get
		{
			return timer;
		}
	}

	public bool IsFreeAvailable
	{
		get
		{
			return timer.RemainingTime <= TimeSpan.Zero;
		}
	}

	public override bool CanConsume()
	{
		return base.CanConsume() && IsFreeAvailable;
	}

	public override void Consume()
	{
		base.Consume();

		SetupTimer(ServerTime.UtcNow);
	}

	public override bool Equals(ChestSaleSlot other)
	{
		// The cast holds because base.Equals has already required identical runtime types; the
		// remaining times must also be exactly equal.
		return base.Equals(other)
			&& Timer.RemainingTime == ((FreeChestSaleSlot)other).Timer.RemainingTime;
	}

	private void SetupTimer(DateTime lastFreeCollectedAt)
	{
		// E.g. collected at 12:00 with a 4h interval and now 14:30 leaves 1h30. When no time
		// remains, the new timer is not started.
		var nextFreeChestAvailableAt = lastFreeCollectedAt + freeChestAvailabilityInterval;
		var remainedTime = nextFreeChestAvailableAt - ServerTime.UtcNow;

		timer = new SimpleTimer();

		if (remainedTime > TimeSpan.Zero)
		{
			timer.Start(remainedTime);
		}
	}
}
