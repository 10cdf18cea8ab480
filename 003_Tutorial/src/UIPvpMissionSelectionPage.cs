/*
 * Page listing the open PvP arenas. Setup stores the progress, subscribes to its updates and to
 * every arena's rank changes, and has a presenter render the list. Each of those events calls
 * Present again. With no open arenas, a label is shown instead of the list.
 */
using System;
using Dranera.Troopers;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class UIPvpMissionSelectionPage : UIPage
{
    [SerializeField]
    private PvpArenaListView view;

    [SerializeField]
    private UILabel noArenasLabel;

    private PvpMissionSelectionPresenter presenter;
    private PvPProgress pvpProgress;

    private void OnDestroy()
    {
        if (pvpProgress != null)
        {
            pvpProgress.Updated -= new System.Action(PvpProgress_Updated);
            foreach (var arena in pvpProgress.Arenas)
            {
                arena.PlayerRank.RankChanged -= new System.Action(PlayerRank_RankChanged);
            }
        }
    }

    private void OnEnable()
    {
        // The list is laid out again each time the page becomes active.
        view.Layout();
    }

    public void Setup(PvPProgress pvpProgress)
    {
        // Reuses the unsubscribe logic to detach from the previous progress before it is replaced,
        // so repeated Setup calls do not stack handlers.
        OnDestroy();
        this.pvpProgress = pvpProgress;

        // HasArenas checks OpenArenas, but the rank subscriptions cover every entry in Arenas.
        if (HasArenas(pvpProgress))
        {
            SwitchArenasView(true);
            pvpProgress.Updated += new System.Action(PvpProgress_Updated);
            foreach (var arena in pvpProgress.Arenas)
            {
                arena.PlayerRank.RankChanged += new System.Action(PlayerRank_RankChanged);
            }

            presenter = CreatePresenter(pvpProgress, view);
            presenter.Present();
        }
        else
        {
            SwitchArenasView(false);
        }
    }

    /// <summary>
    /// Back moves the camera to the base overview instantly and then shows that screen.
    /// </summary>
    public override void ProcessBack()
    {
        var options = new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);
        Singleton<MilitaryBaseCameraManager>.Instance.Forward(MilitaryBaseCameraAnchorId.BaseOverview, options);
        MenuScreensController.MilitaryBase.ShowBaseOverview();
    }

    protected override void OnDisabledSelected()
    {
        string message = HintLocUtils.GetInDevelopmentHint();
        Singleton<UIHintController>.Instance.ShowHint(message, Constants.Colors.WHITE);
    }

    private bool HasArenas(PvPProgress pvpProgress)
    {
        // A null or empty OpenArenas list counts as no arenas.
        return pvpProgress.OpenArenas != null && pvpProgress.OpenArenas.Count > 0;
    }

    private void SwitchArenasView(bool hasArenas)
    {
        noArenasLabel.gameObject.SetActive(!hasArenas);
        view.gameObject.SetActive(hasArenas);
    }

    private PvpMissionSelectionPresenter CreatePresenter(PvPProgress pvpProgress, PvpArenaListView view)
    {
        if (presenter != null)
        {
            // The earlier presenter is reset before a new one replaces it.
            presenter.Reset();
        }

        return new PvpMissionSelectionPresenter(pvpProgress, view);
    }

    private void PlayerRank_RankChanged()
    {
        presenter.Present();
    }

    private void PvpProgress_Updated()
    {
        presenter.Present();
    }
}
