/*
 * Shows a marker when any available event campaign started after the last time the player opened
 * the event campaigns tab. That time is kept in player prefs. Switching to tab index 1 stores the
 * current server time and hides the marker. The check runs again on each enable and on each PvE
 * progress update while the component is enabled.
 */
using UnityEngine;
using System;
using System.Linq;

public class NewEventCampaignIndication : MonoBehaviour
{
    private const string EVENT_CAMPAIGNS_LAST_VIEW_TIMESTAMP_KEY = "EventCampaignsLastViewTimestamp";
    /// <summary>
    /// Index in tabControl of the page that lists event campaigns.
    /// </summary>
    private const int EVENT_CAMPAIGNS_PAGE_INDEX = 1;

    [SerializeField]
    private UITabControl tabControl;

    [SerializeField]
    private GameObject indicator;

    private void Awake()
    {
        // Subscribed in Awake rather than OnEnable, so tab switches are still seen while this
        // component is disabled.
        tabControl.PageSwitched += TabControl_PageSwitched;
    }

    private void OnEnable()
    {
        UpdateIndication();
        // The progress subscription is tied to enable and disable, so updates are ignored while
        // this object is inactive.
        AddEventHandlers();
    }

    private void OnDisable()
    {
        RemoveEventHandlers();
    }

    private void AddEventHandlers()
    {
        GameContext.Game.Player.PvEProgress.Updated += PvEProgress_Updated;
    }

    private void RemoveEventHandlers()
    {
        GameContext.Game.Player.PvEProgress.Updated -= PvEProgress_Updated;
    }

    private void ResetIndication()
    {
        Save();
    }

    private void UpdateIndication()
    {
        // The marker is hidden first and shown again only when a qualifying campaign is found.
        indicator.SetActive(false);

        DateTime timestamp = Load();
        PvEProgress progress = GameContext.Game.Player.PvEProgress;
        if (progress.EventCampaigns.Select(campaign => campaign as TemporaryCampaign).Any(eventCampaign => eventCampaign.IsAvailable && eventCampaign.StartTime > timestamp))
        {
            indicator.SetActive(true);
        }
    }

    private DateTime Load()
    {
        // With no stored value the minimum date is returned, so every available campaign counts as
        // new.
        return AuthorizedPlayerPrefs.GetDateTime(EVENT_CAMPAIGNS_LAST_VIEW_TIMESTAMP_KEY, DateTime.MinValue);
    }

    private void Save()
    {
        AuthorizedPlayerPrefs.SetDateTime(EVENT_CAMPAIGNS_LAST_VIEW_TIMESTAMP_KEY, ServerTime.UtcNow);
    }

    private void PvEProgress_Updated()
    {
        UpdateIndication();
    }

    private void TabControl_PageSwitched(TabPageSwitchedEventArgs e)
    {
        if (e.CurrentTab == EVENT_CAMPAIGNS_PAGE_INDEX)
        {
            ResetIndication();
            indicator.SetActive(false);
        }
    }
}
