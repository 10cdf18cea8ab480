/*
 * Trooper view for arena squads that adds an arena cooldown timer. Each frame it compares the
 * soldier's cooldown flag with the last value seen, and rebuilds the timer display only when that
 * flag flips. It also updates the progress bar from the remaining time divided by the configured
 * cooldown duration.
 */
using UnityEngine;

public class PvPSquadTrooperView : SquadTrooperView
{
	/// <summary>
	/// Minimum change before the bar is written: 0.005 of the full bar.
	/// </summary>
	private const float TIMER_PROGRESS_DELTA = 0.005f;

	[SerializeField]
	private UITimerView timerView;

	[SerializeField]
	private UIProgressBar timerProgress;

	[SerializeField]
	private GameObject timerGroup;

	private PvPConfiguration configuration;
	private IPlayerSoldier playerSoldier;
	private bool previousCooldownValue;

	private PvPConfiguration Configuration
	{
		get
		{
			if (configuration == null)
			{
				configuration = new GameConfigProvider().PvPConfiguration;
			}

			return configuration;
		}
	}

	protected override void Update()
	{
		base.Update();

		var cooldown = playerSoldier.PvPCooldown;

		if (cooldown.CooldownActive != previousCooldownValue)
		{
			SetupCooldown();
		}

		UpdateTimerProgress(cooldown);
	}

	public override void SetSoldier(IPlayerSoldier soldier)
	{
		base.SetSoldier(soldier);
		playerSoldier = soldier;

		SetupCooldown();
	}

	private void SetupCooldown()
	{
		// Returns early until a soldier has been assigned.
		if (Soldier == null)
		{
			return;
		}

		var pvpCooldown = playerSoldier.PvPCooldown;

		if (pvpCooldown.CooldownActive)
		{
			ShowTimer(pvpCooldown);
		}
		else
		{
			HideTimer();
		}

		previousCooldownValue = playerSoldier.PvPCooldown.CooldownActive;
	}

	private void ShowTimer(PvPCooldown pvpCooldown)
	{
		timerView.Show(pvpCooldown.PvPCooldownTimer, TimeSpanStringFormat.ShortCoupleTimeComponent);
		timerGroup.SetActive(true);
	}

	private void UpdateTimerProgress(PvPCooldown pvpCooldown)
	{
		// Remaining ticks over total cooldown ticks: 30 s left of a 120 s cooldown gives 0.25.
		var progress = (float)pvpCooldown.PvPCooldownTimer.RemainingTime.Ticks / (float)Configuration.SoldierCooldownDuration.Ticks;
		var delta = Mathf.Abs(timerProgress.value - progress);

		if (pvpCooldown.CooldownActive && delta > TIMER_PROGRESS_DELTA)
		{
			timerProgress.value = progress;
		}
	}

	private void HideTimer()
	{
		timerGroup.SetActive(false);
		timerView.Hide();
	}
}
