/*
 * Lists PvE campaigns on a fixed pool of tile views that Awake collects under the campaigns root.
 * Initialize and UpdateView copy the campaigns and bind one tile per campaign in order, hiding the
 * rest; Initialize also plays a staggered appear animation. Another view can borrow a tile through
 * ReleaseCampaignTile and give it back through CaptureCampaignTile, which restores its stored
 * position and its sorted place among the active tiles. Clicks on a tile finish the animation and
 * are raised again, and continue clicks go straight to the current mission's battle location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class PveCampaignListView : MonoBehaviour
{
    [SerializeField]
    private Transform campaignsRoot;

    [SerializeField]
    private UIAnimationSettings settings;

    [SerializeField]
    private UILayout layout;

    private IList<Campaign> campaigns;

    private List<PveCampaignTileView> campaignViews;
    /// <summary>
    /// Tiles that are bound to a campaign and parented here; the reveal and finish steps work only
    /// on these.
    /// </summary>
    private List<PveCampaignTileView> activeTiles;

    /// <summary>
    /// World position of the last released tile, which CaptureCampaignTile reuses to put a
    /// returning tile back; only one release is remembered.
    /// </summary>
    private Vector2 prevTilePosition;

    #region Events

    public event Action<PveCampaignTileView> CampaignViewClicked;
    public event Action<Campaign> CampaignRewardClicked;

    #endregion

    private void Awake()
    {
        campaignViews = new List<PveCampaignTileView>(campaignsRoot.GetComponentsInChildren<PveCampaignTileView>());
        activeTiles = new List<PveCampaignTileView>();

        foreach (PveCampaignTileView view in campaignViews)
        {
            view.Clicked += CampaignView_Clicked;
            view.RewardClicked += CampaignView_RewardClicked;
            view.ContinueButtonClick += CampaignView_ContinueButtonClick;
            // Tiles are named CampaignTile_0, CampaignTile_1 and so on by index;
            // CaptureCampaignTile sorts active tiles by these names.
            view.name = string.Format("CampaignTile_{0}", campaignViews.IndexOf(view));
        }
    }


    public void Initialize(IEnumerable<Campaign> campaigns)
    {
        this.campaigns = new List<Campaign>(campaigns);

        SetupView();
        AnimateAll();
    }

    public void UpdateView(IEnumerable<Campaign> campaigns)
    {
        this.campaigns = new List<Campaign>(campaigns);

        SetupView();
    }

    public void AnimateAll()
    {
        gameObject.SetActive(true);
        // Started by name so that FinishTilesAnimation can stop it with the same string.
        StartCoroutine("TilesAnimateCoroutine");        
    }

    public void FinishAnimation()
    {
        FinishTilesAnimation();
    }

    public void ReleaseCampaignTile(PveCampaignTileView campaignView, Transform newParent)
    {
        prevTilePosition = campaignView.transform.position;
        campaignView.transform.SetParent(newParent);
        NGUITools.MarkParentAsChanged(campaignView.gameObject);

        // Removed from activeTiles so the reveal and finish steps leave the borrowed tile alone.
        activeTiles.Remove(campaignView);

    }

    public void CaptureCampaignTile(PveCampaignTileView campaignView)
    {
        activeTiles.Add(campaignView);
        // Ordinal sort on the tile names puts the returned tile back among the other active tiles.
        activeTiles.Sort((t1, t2) => String.Compare(t1.name, t2.name, StringComparison.Ordinal));

        campaignView.transform.position = prevTilePosition;
        campaignView.transform.SetParent(campaignsRoot);
        NGUITools.MarkParentAsChanged(campaignView.gameObject);
        campaignView.IsInteractive = true;
    }

    #region Private

    private void SetupView()
    {
        // Campaigns beyond the tile count get no tile; with 6 campaigns and 4 tiles, only the
        // first four are shown.
        activeTiles.Clear();
        for (int i = 0; i < campaignViews.Count; i++)
        {
            var campaignView = campaignViews[i];
            if (i < campaigns.Count)
            {
                activeTiles.Add(campaignView);
                campaignView.Initialize(campaigns[i]);
                campaignView.gameObject.SetActive(true);
            }
            else
            {
                campaignView.gameObject.SetActive(false);
            }
        }

        layout.Reposition();
    }

    private void GoToMissionLocation()
    {
        var game = GameContext.Game;
        var progress = game.Player.PvEProgress;
        // The location is built from CurrentMission, which is also selected by its key before the
        // scene changes to that mission's location scene.
        var location = new MissionBattleLocation(game, progress.CurrentMission);
        progress.SelectMission(progress.CurrentMission.MissionKey);
        game.ChangeLocation(location, MissionLocationUtils.ToSceneName(progress.CurrentMission.MissionLocationName), false);
    }

    #endregion

    #region Animation

    private IEnumerator TilesAnimateCoroutine()
    {
        layout.Reposition();

        // The ordering is evaluated lazily in the foreach, after the layout has placed the tiles:
        // tiles closest to x = 0 come first, and among equal x the higher y comes first.
        var sortedList =
            activeTiles.OrderBy(p => Mathf.Abs(p.transform.localPosition.x))
            .ThenBy(p => -p.transform.localPosition.y);

        // Every active tile is hidden so the loop below can reveal them one at a time.
        for (int i = 0; i < activeTiles.Count; i++)
        {
            activeTiles[i].gameObject.SetActive(false);
        }      

        foreach (PveCampaignTileView pveCampaignTileView in sortedList)
        {
            pveCampaignTileView.gameObject.SetActive(true);

            var transition = pveCampaignTileView.GetComponent<UITransition>();
            transition.Show(false);

            // Each tile appears TilesAppearDelay after the previous one.
            yield return new WaitForSeconds(settings.TilesAppearDelay);
        }
    }

    private void FinishTilesAnimation()
    {
        // Stops the staggered reveal and shows every active tile at once, passing true where the
        // coroutine passes false.
        StopCoroutine("TilesAnimateCoroutine");
        
        foreach (var tile in activeTiles)
        {
            tile.gameObject.SetActive(true);
            var transition = tile.GetComponent<UITransition>();
            transition.Show(true);
        }
    }

    #endregion

    #region UI related

    private void CampaignView_Clicked(PveCampaignTileView view)
    {
        // Any running reveal is completed before listeners receive the click.
        FinishTilesAnimation();
        OnCampaignViewClicked(view);
    }

    private void OnCampaignViewClicked(PveCampaignTileView view)
    {
        if (CampaignViewClicked != null)
        {
            CampaignViewClicked(view);
        }
    }

    private void OnCampaignRewardClicked(Campaign campaign)
    {
        if (CampaignRewardClicked != null)
        {
            CampaignRewardClicked(campaign);
        }
    }

    private void CampaignView_ContinueButtonClick(Campaign campaign)
    {
        GoToMissionLocation();
    }

    private void CampaignView_RewardClicked(Campaign campaign)
    {
        OnCampaignRewardClicked(campaign);
    }

    #endregion
}
