/*
 * Shows the missions of one campaign for the difficulty tab the player picks. Initialize stores
 * the campaign, selects the first tab and shows its set; later tab switches reach ShowCampaignSet
 * through PageSwitched, which fills the cost label and the info widget and then either shows a
 * level locker or starts a staggered reveal of mission tiles. The campaign tile is borrowed
 * through CaptureCampaignTile, parented to a placeholder, made non-interactive and flown into
 * place. FinishAnimation stops all coroutines and snaps the tiles to their end state. Clicks on
 * mission tiles are raised again as MissionSelected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Dranera.Troopers.Common;

public sealed class PveMissionListView : MonoBehaviour
{
    [SerializeField]
    private Transform campaignViewPlaceholder;

    [SerializeField]
    private Transform missionsRoot;

    [SerializeField]
    private UILabel tileCostLabel;

    [SerializeField]
    private UIEventButton backButton;

    [SerializeField]
    private UIAnimationSettings settings;

    [SerializeField]
    private UIPveMissionSelectionPage missionSelectionPage;

    [SerializeField]
    private UITabControl difficultySelectionControl;

    [SerializeField]
    private MissionsLockerView missionsLockerView;

    [SerializeField]
    private CampaignDifficultyInfoWidget campaignDifficultyInfoWidget;

    private Campaign campaign;

    private PveCampaignTileView campaignView;

    private List<PveMissionTileView> missionTiles;

    /// <summary>
    /// Stays false until Initialize; until then ShowCampaignSet does nothing, so tab switches that
    /// come before a campaign is set are ignored.
    /// </summary>
    private bool isInitialized;

    /// <summary>
    /// Handle of the running reveal, kept so a tab switch can stop it before starting the next one.
    /// </summary>
    private Coroutine showItemsCoroutine;

    #region Properties, events

    public event Action<CampaignMission> MissionSelected;

    /// <summary>
    /// Uses the selected tab index as an index into CampaignDifficulties; with no tab selected it
    /// returns Easy.
    /// </summary>
    public Difficulty SelectedDifficulty
    {
        get
        {
            if (difficultySelectionControl.HasSelectedPage)
            {
                var set = campaign.CampaignDifficulties[difficultySelectionControl.SelectedPage];
                return set.Difficulty;
            }

            return Difficulty.Easy;
        }
    }

    private int PlayerLevel
    {
        get { return GameContext.Game.Player.Stats.Level; }
    }

    #endregion


    #region Unity methods

    private void Awake()
    {
        // Passing true also collects inactive tiles, which matters because tiles are deactivated
        // between reveals.
        missionTiles = new List<PveMissionTileView>(missionsRoot.GetComponentsInChildren<PveMissionTileView>(true));

        foreach (var missionTile in missionTiles)
        {
            missionTile.Click += MissionTile_Click;
        }

        backButton.Click += BackButton_Click;
        difficultySelectionControl.PageSwitched += DifficultySelectionControl_PageSwitched;
    }

    #endregion

    public void Initialize(Campaign campaign)
    {
        this.campaign = campaign;

        isInitialized = true;
        difficultySelectionControl.SelectPage(0);
        ShowCampaignSet(0);
    }

    public void ReleaseCampaignTile(PveCampaignTileView campaignView, Transform newParent)
    {
        campaignView.transform.SetParent(newParent);
        NGUITools.MarkParentAsChanged(campaignView.gameObject);
    }

    public void CaptureCampaignTile(PveCampaignTileView campaignView)
    {
        this.campaignView = campaignView;
        campaignView.transform.SetParent(campaignViewPlaceholder);
        NGUITools.MarkParentAsChanged(campaignView.gameObject);
        campaignView.IsInteractive = false;

        // SetParent keeps the world position, so the flight starts from wherever the tile was in
        // the list.
        StartCoroutine(CampaignTileFlyCoroutine());
    }

    public void UpdateMissionsStatus()
    {
        foreach (var missionTile in missionTiles)
        {
            missionTile.UpdateMissionStatus();
        }
    }

    public void FinishAnimation()
    {
        // Stops both the reveal and the flight coroutine; campaign must already be set by
        // Initialize.
        StopAllCoroutines();

        if (campaignView != null)
        {
            campaignView.transform.position = campaignViewPlaceholder.position;
        }

        // Only tiles up to the selected set's mission count are forced visible; the others keep
        // their current state.
        var set = campaign.GetMissionSet(difficultySelectionControl.SelectedPage);
        for (int i = 0; i < missionTiles.Count; i++)
        {
            if (i < set.Missions.Count)
            {
                var tile = missionTiles[i];
                tile.gameObject.SetActive(true);
                var transition = tile.GetComponent<UITransition>();
                transition.Show(true);
            }
        }
    }

    #region Private

    #region Presentation code

    private void ShowCampaignSet(int index)
    {
        if (isInitialized)
        {
            // A tab index past the campaign's difficulties, such as tab 2 on a campaign with two
            // difficulties, is logged and ignored.
            if (index >= campaign.CampaignDifficulties.Count)
            {
                var log = string.Format("Can't show Missions set with index {0}", index);
                Logger.LogError(log);
                return;
            }

            var set = campaign.GetMissionSet(index);

            var tileCostLabelFormat = Loc.GetTranslation("Mission", "TileCostLabel");
            tileCostLabel.text = string.Format(tileCostLabelFormat, set.EnergyPerStepRequired);

            campaignDifficultyInfoWidget.Show(set);

            var requiredLevel = set.MinLevelRequired;
            // With MinLevelRequired 5, players at level 5 or above see the missions; lower levels
            // see the locker, which reads 6.
            if (PlayerLevel >= requiredLevel)
            {
                missionsLockerView.HideLocker();
                missionsRoot.gameObject.SetActive(true);
                // The previous reveal is stopped first, so only one reveal coroutine runs at once.
                if (showItemsCoroutine != null)
                {
                    StopCoroutine(showItemsCoroutine);
                }
                showItemsCoroutine = StartCoroutine(ShowItemsAnimatedCoroutine(set));
            }
            else
            {
                missionsLockerView.ShowLocker(requiredLevel);
                missionsRoot.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides every tile, binds those that have a mission, and then reveals them one per delay; the
    /// wait also runs for tiles past the mission count, so the loop lasts missionTiles.Count
    /// delays.
    /// </summary>
    private IEnumerator ShowItemsAnimatedCoroutine(CampaignDifficulty @set)
    {
        foreach (var tile in missionTiles)
        {
            tile.gameObject.SetActive(false);
        }

        for (int i = 0; i < missionTiles.Count; i++)
        {
            var tile = missionTiles[i];
            if (i < set.Missions.Count)
            {
                // Tiles past the mission count keep their old mission but stay hidden;
                // UpdateMissionsStatus still refreshes them.
                tile.Initialize(set.Missions[i], this.campaign.Type);
            }
        }

        for (int i = 0; i < missionTiles.Count; i++)
        {
            var tile = missionTiles[i];
            var transition = tile.GetComponent<UITransition>();
            if (i < set.Missions.Count)
            {

                tile.gameObject.SetActive(true);
                transition.Show(false);
            }

            yield return new WaitForSeconds(settings.TilesAppearDelay);
        }
    }

    private void HideAll()
    {
        foreach (var tile in missionTiles)
        {
            if (tile.gameObject.activeSelf)
            {
                var transition = tile.GetComponent<UITransition>();
                transition.Hide(false);
            }
        }
    }

    private IEnumerator CampaignTileFlyCoroutine()
    {
        Vector2 start = campaignView.transform.position;
        Vector2 end = campaignViewPlaceholder.position;
        // The position moves along the straight line to the placeholder, scaled by the curve at
        // normalized time; with TileFlyTime 0.5 and t = 0.25, the curve is sampled at 0.5.
        var heading = (end - start).normalized;
        var distance = (end - start).magnitude;
        var curve = settings.CampaignViewFlyCurve;
        var time = settings.TileFlyTime;

        for (float t = 0; t < time; t += Time.deltaTime)
        {
            campaignView.transform.position = start + heading * distance * curve.Evaluate(t / time);
            yield return null;
        }

        // Snaps to the end because the last frame's t is below time, so the curve is never sampled
        // at exactly 1.
        campaignView.transform.position = campaignViewPlaceholder.position;
    }

    #endregion

    #region Event triggering

    private void OnMissionSelected(CampaignMission mission)
    {
        if (MissionSelected != null)
        {
            MissionSelected(mission);
        }
    }

    #endregion

    #region UI event handlers

    private void DifficultySelectionControl_PageSwitched(TabPageSwitchedEventArgs e)
    {
        ShowCampaignSet(e.CurrentTab);
    }

    private void BackButton_Click()
    {
        // Asks the owning selection page to show the campaign list again.
        missionSelectionPage.ShowCampaignsList(true);
    }

    private void MissionTile_Click(CampaignMission mission)
    {
        OnMissionSelected(mission);
    }

    #endregion

    #endregion
}
