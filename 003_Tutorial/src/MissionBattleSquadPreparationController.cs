/*
 * Lets the mission player prepare the next battle wave by reading and editing the player's
 * BattleSquad, and forwards the choices to the mission squad preparation controller. Queries
 * rebuild their lists from playerSquad.Soldiers on every read. Targets and the air strike are kept
 * on the battle soldiers and the squad until SetupBattleWave sends them as numeric ids. Heal and
 * revive change both the local soldier and the mission squad. When the mission controller reports
 * an update while the battle is not running, the player squad is rebuilt from the mission squad
 * before Updated is raised.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;


/// <summary>
/// Helper to handle battle squad preparation controlled by MISSION player
/// </summary>
public sealed class MissionBattleSquadPreparationController : IBattleSquadPreparationController
{
	private readonly Battle battle;
	private readonly MissionSquadPreparationController missionSquadPreparationController;
	private readonly BattleSquad playerSquad;

	public MissionBattleSquadPreparationController(Battle battle, BattleSquad playerSquad, MissionSquadPreparationController missionSquadPreparationController)
	{
		this.battle = battle;
		this.missionSquadPreparationController = missionSquadPreparationController;
		this.playerSquad = playerSquad;
		this.missionSquadPreparationController.Updated += MissionSquadPreparationController_Updated;
	}

	public event Action Updated;

	public ISquadMetaController SquadMetaController { get { return missionSquadPreparationController; } }

	/// <summary>
	/// Returns next opponent squad
	/// </summary>
	public BattleSquad NextOpponentSquad { get; set; }

	/// <summary>
	/// A soldier counts as dead whenever IsAlive is false, whatever its wounded flag says; each
	/// read returns a new list.
	/// </summary>
	public List<BattleSoldier> PlayerDeadSoldiers
	{
		get
		{
			var allSoldiers = playerSquad.Soldiers;
			var soldiers = new List<BattleSoldier>(allSoldiers.Length);
			for (var i = 0; i < allSoldiers.Length; i++)
			{
				var soldier = allSoldiers[i];
				if (!soldier.LifeMeasurements.HealthRecords.IsAlive)
				{
					soldiers.Add(soldier);
				}
			}

			return soldiers;
		}
	}

	/// <summary>
	/// Wounded requires the soldier to be alive as well, so a dead soldier flagged wounded lands
	/// only in PlayerDeadSoldiers.
	/// </summary>
	public List<BattleSoldier> PlayerWoundedSoldiers
	{
		get
		{
			var allSoldiers = playerSquad.Soldiers;
			var soldiers = new List<BattleSoldier>(allSoldiers.Length);
			for (var i = 0; i < allSoldiers.Length; i++)
			{
				var soldier = allSoldiers[i];
				if (soldier.LifeMeasurements.HealthRecords.IsAlive &&
					soldier.LifeMeasurements.HealthRecords.IsWounded)
				{
					soldiers.Add(soldier);
				}
			}

			return soldiers;
		}
	}

	public List<BattleSoldier> PlayerAliveSoldiers
	{
		get
		{
			var allSoldiers = playerSquad.Soldiers;
			var soldiers = new List<BattleSoldier>(allSoldiers.Length);
			for (var i = 0; i < allSoldiers.Length; i++)
			{
				var soldier = allSoldiers[i];
				if (soldier.LifeMeasurements.HealthRecords.IsAlive)
				{
					soldiers.Add(soldier);
				}
			}

			return soldiers;
		}
	}

	/// <summary>
	/// Determines wether this wave is last
	/// </summary>
	public bool IsLastWave { get { return NextOpponentSquad == null; } }

	/// <summary>
	/// The value lives on playerSquad, not here, so the squad and this controller always agree; it
	/// is null when no air strike is set.
	/// </summary>
	public SoldierIdentity AirStrikeTarget
	{
		get
		{
			return playerSquad.AirStrikeTarget;
		}

		private set
		{
			playerSquad.AirStrikeTarget = value;
		}
	}

	/// <summary>
	/// Pairs 'Attacker' - 'Victim' where 'Attacker' is squad soldier that has assigned target and 'Victim' is enemy
	/// </summary>
	public IDictionary<SoldierIdentity, SoldierIdentity> AttackerVictimPairs
	{
		// Only soldiers with a TargetVictim appear; Dictionary.Add throws if two soldiers share
		// the same Identity key.
		get
		{
			var soldiers = playerSquad.Soldiers;
			var result = new Dictionary<SoldierIdentity, SoldierIdentity>(soldiers.Length);
			for (var i = 0; i < soldiers.Length; i++)
			{
				var soldier = soldiers[i];
				if (soldier.TargetVictim != null)
				{
					result.Add(soldier.Identity, soldier.TargetVictim);
				}
			}

			return result;
		}
	}

	/// <summary>
	/// Places(arranges) squad members on disposition
	/// </summary>
	/// <key>soldier id</key>
	/// <value>position(index) where soldier is placed(arranged)</value>
	public IDictionary<int, int> AttackerArrangement
	{
		get
		{
			// Maps each soldier id to the slot index derived from its initial position;
			// ToDictionary throws on a duplicate id.
			var dictionary = playerSquad.Soldiers.ToDictionary(
				k => k.Identity.Id,
				v => DispositionUtils.GetFighterIndexByPosition(v.InitialPosition));

			return dictionary;
		}
	}

	/// <summary>
	/// Raises Updated without touching any state, so listeners can be made to refresh.
	/// </summary>
	public void Update()
	{
		OnUpdated();
	}

	/// <summary>
	/// Detaches from the mission controller, after which its updates no longer rebuild the squad or
	/// raise Updated.
	/// </summary>
	public void Clear()
	{
		missionSquadPreparationController.Updated -= MissionSquadPreparationController_Updated;
	}

	/// <summary>
	/// A linear search over the squad; an unknown id throws ArgumentException, and every caller
	/// below lets it propagate.
	/// </summary>
	public BattleSoldier GetBattleSoldier(SoldierIdentity soldierId)
	{
		var soldiers = playerSquad.Soldiers;
		foreach (var soldier in soldiers)
		{
			if (soldier.Identity == soldierId)
			{
				return soldier;
			}
		}

		throw new ArgumentException(string.Format("There is no soldier with id {0} in players squad", soldierId));
	}

	public bool IsTargetExistForSoldier(SoldierIdentity attackerId)
	{
		var attacker = GetBattleSoldier(attackerId);
		return attacker.TargetVictim != null;
	}

	/// <summary>
	/// Only compares camps, so any identity from another camp is accepted even if it is not in the
	/// opponent squad.
	/// </summary>
	public bool CanSetAirStrike(SoldierIdentity soldierId)
	{
		var isOpponentSoldier = soldierId.Camp != playerSquad.Camp;
		return isOpponentSoldier;
	}

	public void HealSoldier(SoldierIdentity soldierId)
	{
		var soldier = GetBattleSoldier(soldierId);
		soldier.LifeMeasurements.Heal();

		missionSquadPreparationController.HealSoldier(soldierId.Id);
	}

	/// <summary>
	/// The mission squad revives first, and the local health is then overwritten with the mission
	/// squad's value, so the battle soldier ends with the same health the mission side holds after
	/// the revive.
	/// </summary>
	public void ReanimateSoldier(SoldierIdentity soldierId)
	{
		var soldier = GetBattleSoldier(soldierId);
		missionSquadPreparationController.ReviveSoldier(soldierId.Id);

		soldier.LifeMeasurements.Reanimate();

		soldier.LifeMeasurements.HealthRecords.Health = missionSquadPreparationController.MissionSquad.GetSoldier(soldierId.Id).Health;
	}

	public void SetAirStrike(SoldierIdentity soldierId)
	{
		AirStrikeTarget = soldierId;
	}

	public void RemoveAirStrike()
	{
		AirStrikeTarget = null;
	}

	public void SetTargetForSoldier(SoldierIdentity attackerId, SoldierIdentity victimId)
	{
		var attacker = GetBattleSoldier(attackerId);
		attacker.TargetVictim = victimId;
	}

	public void RemoveTargetForSoldier(SoldierIdentity attackerId)
	{
		var attacker = GetBattleSoldier(attackerId);
		attacker.TargetVictim = null;
	}

	/// <summary>
	/// With neither targets nor an air strike nothing is sent; an air strike alone still goes
	/// through with an empty target map.
	/// </summary>
	public void SetupBattleWave()
	{
		if (AttackerVictimPairs.Count == 0 && AirStrikeTarget == null)
		{
			// Nothing to configure
			return;
		}

		// Converts identities to ids: a soldier with id 5 targeting enemy id 12 becomes the entry
		// 5 → 12; the anonymous field named Key holds the victim id.
		var targetVictim = AttackerVictimPairs
			.Select(p => new { Id = p.Key.Id, Key = p.Value.Id })
			.ToDictionary(p => p.Id, p => p.Key);

		// The air strike travels as a nullable id, null when no target is set.
		missionSquadPreparationController.SetupBattleWave(targetVictim, AttackerArrangement, AirStrikeTarget == null ? (int?)null : AirStrikeTarget.Id);
	}

	/// <summary>
	/// The squad is rebuilt only outside a running battle, using the player's PvE fighting squad
	/// capacity and name; PlaceSquad runs on the info before playerSquad.Update consumes the list.
	/// Updated is raised either way.
	/// </summary>
	private void MissionSquadPreparationController_Updated()
	{
		if (!battle.IsRunning)
		{
			var battleSoldiersInfo = new List<BattleSoldierInfo>(missionSquadPreparationController.MissionSquad.MissionFightingSquad.Select(BattleUtils.ToSoldierInfo));
			var squadInfo = new BattleSquadInfo(battleSoldiersInfo, GameContext.Game.Player.PvEProgress.FightingSquad.Capacity, GameContext.Game.Player.Identity.Name);
			DispositionUtils.PlaceSquad(squadInfo);
			playerSquad.Update(battleSoldiersInfo);
		}

		OnUpdated();
	}

	private void OnUpdated()
	{
		var handler = Updated;
		if (handler != null)
		{
			handler();
		}
	}
}
