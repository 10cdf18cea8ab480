/*
 * Lays out the PvP squad editor: soldiers in the fighting slots, loose reserve soldiers and saved
 * squad presets that share none of their soldiers with the current squad. Setup stores the presets
 * manager and preset factory before the base Setup runs, and the slot setup overrides read both.
 * Preset views are taken from a pool and subscribed on creation. They are unsubscribed and
 * returned on removal or reset, so a reused view never calls a stale handler. Reserve
 * repositioning waits one frame in a coroutine and then renames views by sort order and preset
 * availability before the grid and layout reposition.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class PvPFightingSquadEditingView : FightingSquadEditingView
{
    /// <summary>
    /// Prefix of a preset view's object name, for example "0_1" for an available preset and "2_2"
    /// for an unavailable one.
    /// </summary>
    private const int AVAILABLE_PRESET_CODE = 0;
    private const int UNAVAILABLE_PRESET_CODE = 2;
    private PvPSquadPresetViewFactory presetViewFactory;
    private PvPSquadPresetsManager presetsManager;
    private Coroutine repositionReserveSoldiersLayoutCoroutine;
    private readonly List<PvPSquadPresetView> presetViews = new List<PvPSquadPresetView>();

    /// <summary>
    /// True when at least one current fighter still has an active PvP cooldown. False when there is
    /// no squad.
    /// </summary>
    private bool IsSquadCooldowned
    {
        get
        {
            return fightingSquad != null && fightingSquad.GetFighters().Any(soldier => soldier.PvPCooldown.CooldownActive);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        fightingSquadView.Cleared += FightingSquadView_Cleared;
    }

    /// <summary>
    /// Compares the passports of the current fighters with the saved presets, so the drag code can
    /// tell when the squad is exactly a preset.
    /// </summary>
    public bool CurrentSquadConsistOfPreset()
    {
        var currentSquad = fightingSquad.GetFighters();
        return presetsManager.ContainPreset(currentSquad.Select(item => item.Passport));
    }

    public void RemovePresetView(PvPSquadPresetView presetView)
    {
        presetView.PresetDeleted -= PresetView_PresetDeleted;
        presetView.TrooperClicked -= PresetView_TrooperClicked;
        // Returned before the reserve slots are repositioned, so the layout no longer counts this
        // preset.
        presetView.ClearnUpView(false);

        presetViewFactory.ReturnView(presetView);
        presetViews.Remove(presetView);
        RepositionReserveSlots(true);
    }

    public void RepositionReserveSoldiersLayout()
    {
        // Stops any pending repositioning first, so several calls in one frame lead to a single
        // reposition on the next frame.
        if (repositionReserveSoldiersLayoutCoroutine != null)
        {
            StopCoroutine(repositionReserveSoldiersLayoutCoroutine);
            repositionReserveSoldiersLayoutCoroutine = null;
        }

        repositionReserveSoldiersLayoutCoroutine = StartCoroutine(UpdateReserveSoldierPositions());
    }

    public override void ResetView()
    {
        base.ResetView();
        // Views are unsubscribed and pooled inside the loop, and the list is cleared afterwards,
        // because removing items during foreach would throw.
        foreach (var presetView in presetViews)
        {
            presetView.PresetDeleted -= PresetView_PresetDeleted;
            presetView.TrooperClicked -= PresetView_TrooperClicked;
            presetView.ClearnUpView(true);
            presetViewFactory.ReturnView(presetView);
        }

        presetViews.Clear();
    }

    public void Setup(IEnumerable<IPlayerSoldier> playerSoldiers, IPlayerFightingSquad playerFightingSquad, PvPSquadPresetsManager pvpPresetsManager, PvPSquadPresetViewFactory pvpPresetViewFactory, FightingSquadTrooperViewFactory trooperViewFactory)
    {
        presetsManager = pvpPresetsManager;
        presetViewFactory = pvpPresetViewFactory;
        Setup(playerSoldiers, playerFightingSquad, trooperViewFactory, false);
    }

    public override void UpdateSoldiersRating()
    {
        base.UpdateSoldiersRating();
        foreach (var presetView in presetViews)
        {
            presetView.UpdateSoldiersRating();
        }
    }

    public void SortViews()
    {
        avatarFactory.UpdateSoldiers();
        var orderedTroopers = avatarFactory.AllOrderedSoldiers;

        for (var i = 0; i < itemViews.Count; i++)
        {
            // Names follow the order the factory just computed, for example index 7 gives "0007
            // Soldier". A view whose soldier is not in that list gets index -1.
            var index = orderedTroopers.IndexOf(itemViews[i].Soldier);
            itemViews[i].name = string.Format("{0:0000} Soldier", index);
        }
    }

    private void FightingSquadView_Cleared()
    {
        RefreshView(true);
    }

    private void PresetView_PresetDeleted(PvPSquadPresetView presetView)
    {
        RemovePreset(presetView);
    }

    private void PresetView_TrooperClicked(ISoldier soldier)
    {
        ProcessTrooperViewClick(soldier);
    }

    protected override void SetupFightingSlots()
    {
        List<SquadTrooperView> trooperViews = new List<SquadTrooperView>();

        // A squad with a soldier on cooldown is reset rather than shown, so the fighting slots are
        // set up with an empty view list.
        if (IsSquadCooldowned)
        {
            fightingSquad.Reset();
        }
        else
        {
            foreach (var soldier in fightingSquad.GetFighters())
            {
                var itemView = GetTrooperView(soldier);
                trooperViews.Add(itemView);
                itemViews.Add(itemView);
            }
        }

        fightingSquadView.Setup(fightingSquad, trooperViews);
    }

    protected override void SetupReserveSoldiersSlots()
    {
        var presets = presetsManager.GetPresets();
        var pvpSquadPresets = presets;
        var fighters = fightingSquad.GetFighters();
        // Only presets with no soldier in the current squad are shown. Soldiers in those presets
        // are left out of the loose reserve, so each soldier is shown once.
        var presetsOutsideFightingSquad = GetPresetsOutsideFightingSquad(pvpSquadPresets, fighters).ToArray();
        var soldiersOutsidePresets = GetSoldiersOutsidePresets(allSoldiers, presetsOutsideFightingSquad).ToList();
        // Fighters are removed from the loose reserve only when the squad is not on cooldown. A
        // cooldowned squad was reset in the fighting slots, so its soldiers stay listed here.
        var resultSet = IsSquadCooldowned ? soldiersOutsidePresets : soldiersOutsidePresets.Except(fighters).ToList();

        foreach (var soldier in resultSet)
        {
            var itemView = GetTrooperView(soldier);
            itemViews.Add(itemView);
        }

        foreach (var squadPreset in presetsOutsideFightingSquad)
        {
            var presetView = GetSquadPresetView(squadPreset);
            presetViews.Add(presetView);
            var availableCode = squadPreset.IsAvailable ? AVAILABLE_PRESET_CODE : UNAVAILABLE_PRESET_CODE;
            // Count is taken after the Add, so the first preset gets suffix 1, for example "0_1".
            var presetId = string.Format("{0}_{1}", availableCode, presetViews.Count);
            presetView.gameObject.name = presetId;
        }
    }

    protected override bool ValidateAcceptingSquad()
    {
        if (fightingSquad.IsEmpty)
        {
            var emptyHint = HintLocUtils.GetEmptySquadHint();
            Singleton<UIHintController>.Instance.ShowHint(emptyHint, Constants.Colors.WHITE);
            return false;
        }

        // A partly filled squad is rejected, for example 3 soldiers with a capacity of 5.
        if (fightingSquad.SoldiersCount < fightingSquad.MaxCapacity)
        {
            var notFullHint = HintLocUtils.GetNotFullSquadHint();
            Singleton<UIHintController>.Instance.ShowHint(notFullHint, Constants.Colors.WHITE);
            return false;
        }

        return true;
    }

    private IEnumerable<PvPSquadPreset> GetPresetsOutsideFightingSquad(IList<PvPSquadPreset> pvpSquadPresets, IEnumerable<IPlayerSoldier> fighters)
    {
        // Despite its name, this sequence holds the presets that share at least one soldier,
        // matched by passport id, with the fighters. The Except below keeps the rest.
        var outsideSquadPresets = pvpSquadPresets
            .Where(preset => fighters.Any(fighter => preset.PresetSoldiers.Any(presetSoldier => presetSoldier.Passport.Id == fighter.Passport.Id)));

        return pvpSquadPresets.Except(outsideSquadPresets);
    }

    private IEnumerable<IPlayerSoldier> GetSoldiersOutsidePresets(IEnumerable<IPlayerSoldier> allPlayerSoldiers, IEnumerable<PvPSquadPreset> pvpSquadPresets)
    {
        var soldiersInPreset = pvpSquadPresets.SelectMany(item => item.PresetSoldiers);
        return allPlayerSoldiers.Except(soldiersInPreset.Select(item => (IPlayerSoldier)item));
    }

    private PvPSquadPresetView GetSquadPresetView(PvPSquadPreset preset)
    {
        var presetView = presetViewFactory.GetSquadPresetView(preset);
        presetView.PresetDeleted += PresetView_PresetDeleted;
        presetView.TrooperClicked += PresetView_TrooperClicked;

        return presetView;
    }

    private void RemovePreset(PvPSquadPresetView presetView)
    {
        var soldierParent = reserveSoldiersGridLayout.transform;

        var presetTrooperViews = presetView.PresetTrooperViews;
        // Preset troopers are moved into the reserve grid before the preset view is returned, so
        // they stay on screen as single soldiers.
        foreach (var presetTrooperView in presetTrooperViews)
        {
            presetTrooperView.Reparent(soldierParent);
        }

        RemovePresetView(presetView);
    }

    private IEnumerator UpdateReserveSoldierPositions()
    {
        // Waits one frame before sorting and repositioning.
        yield return null;
        SortViews();
        reserveSoldiersGridLayout.Reposition();
        UpdatePresetsPositions();
    }

    private void UpdatePresetsPositions()
    {
        for (var i = 0; i < presetViews.Count; i++)
        {
            var presetView = presetViews[i];
            var availableCode = presetView.SquadPreset.IsAvailable ? AVAILABLE_PRESET_CODE : UNAVAILABLE_PRESET_CODE;
            // Here the suffix is the 0-based list index, for example the first unavailable preset
            // becomes "2_0".
            var presetId = string.Format("{0}_{1}", availableCode, i);
            presetView.gameObject.name = presetId;
        }

        reserveSoldiersLayout.Reposition();
    }
}
