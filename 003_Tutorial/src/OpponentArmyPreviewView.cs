/*
 * NGUI panel for the opponent preview. Setup fills in the opponent's avatar, name, level and rank,
 * and compares the player's army power with the opponent's. It also shows one power badge per
 * fighter. Show and Hide change the panel's alpha, either instantly or with a 0.2 s tween, and
 * each button click is re-raised as a public event for the presenter.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers;
using UnityEngine;

public class OpponentArmyPreviewView : MonoBehaviour
{
    private const float FADE_DURATION = 0.2f;

    [SerializeField]
    private UIEventButton backButton;

    [SerializeField]
    private UIEventButton forwardButton;

    [SerializeField]
    private UIEventButton rerollButton;

    [SerializeField]
    private UILabel armyNameLabel;

    [SerializeField]
    private UILabel infoLabel;

    [SerializeField]
    private UILabel armyPowerLabel;

    [SerializeField]
    private UILabel opponentPowerLabel;

    [SerializeField]
    private UITrooperCard trooperCard;

    [SerializeField]
    private UIPowerView[] powerViews;

    [SerializeField]
    private UILayout powerLayout;

    [SerializeField]
    private UIEventButton opponentProfileButton;

    private readonly LineObjectsArrangement lineArrangement = new LineObjectsArrangement(326.7f, true);

    public event Action BackButtonClicked;

    public event Action ForwardButtonClicked;

    public event Action RerollButtonClicked;

    public event Action OpponentProfileButtonClicked;

    private void Awake()
    {
        backButton.Click += new Action(BackButton_Click);
        forwardButton.Click += new Action(ForwardButton_Click);
        rerollButton.Click += new Action(RerollButton_Click);
        opponentProfileButton.Click += new Action(OpponentProfileButton_Click);
    }

    public void Setup(ArenaOpponent opponent, int armyPower)
    {
        trooperCard.Show(opponent.AvatarSoldierSignature, false);
        armyNameLabel.text = opponent.Name;
        // The level is displayed one higher than stored: Level 0 reads as "<PlayerLevel> 1".
        string levelText = string.Format("{0} {1}", Loc.GetTranslation("Player", "PlayerLevel"), opponent.Level + 1);
        // A ranked opponent gets " / rank" appended. The rank text is wrapped in a localized
        // format only when the opponent is in the absolute rank.
        if (opponent.IsRanked)
        {
            string rankText = opponent.IsInAbsoluteRank
                ? Loc.GetFormatedTranslation("OpponentArmyPreviewScreen", "OpponentAbsoluteRankValue", opponent.FormattedRank)
                : opponent.FormattedRank;
            infoLabel.text = string.Format("{0} / {1}", levelText, rankText);
        }
        else
        {
            infoLabel.text = levelText;
        }

        int opponentPower = opponent.FightingSquad.SquadRating;
        armyPowerLabel.text = armyPower.ToString();
        opponentPowerLabel.text = Loc.GetFormatedTranslation("OpponentArmyPreviewScreen", "OurRatingLabelValue", opponentPower);
        // Equal power counts as favourable. For example, 500 against 500 is yellow and 499 against
        // 500 is red.
        armyPowerLabel.color = armyPower >= opponentPower ? Constants.Colors.YELLOW : Constants.Colors.RED;
        // Badges beyond the fighter count are deactivated. With 5 badges and 3 fighters, badges 0
        // to 2 are set up and badges 3 and 4 are hidden.
        for (int i = 0; i < powerViews.Length; i++)
        {
            IList<ISoldier> soldiers = opponent.FightingSquad.GetFighters();
            if (i < soldiers.Count)
            {
                powerViews[i].gameObject.SetActive(true);
                powerViews[i].Setup(soldiers[i].Passport.Class, soldiers[i].Rating);
            }
            else
            {
                powerViews[i].gameObject.SetActive(false);
            }
        }

        // The general layout runs first, then the line arrangement places only the active badges,
        // as collected by GetEnabledViews.
        powerLayout.Reposition();
        lineArrangement.Reposition<UIPowerView>(GetEnabledViews(powerViews));
    }

    /// <summary>
    /// Both branches need a UIRect on this object. The fading branch tweens the alpha to 1 over
    /// FADE_DURATION.
    /// </summary>
    public void Show(bool fading)
    {
        if (fading)
        {
            TweenAlpha.Begin(gameObject, FADE_DURATION, 1);
        }
        else
        {
            GetComponent<UIRect>().alpha = 1;
        }
    }

    public void Hide(bool fading)
    {
        if (fading)
        {
            TweenAlpha.Begin(gameObject, FADE_DURATION, 0);
        }
        else
        {
            GetComponent<UIRect>().alpha = 0;
        }
    }

    /// <summary>
    /// activeSelf checks only the badge's own flag, matching the SetActive calls in Setup
    /// regardless of parent state.
    /// </summary>
    private List<UIPowerView> GetEnabledViews(UIPowerView[] allItems)
    {
        var result = new List<UIPowerView>(allItems.Length);
        foreach (var item in allItems)
        {
            if (item.gameObject.activeSelf)
            {
                result.Add(item);
            }
        }

        return result;
    }

    private void ForwardButton_Click()
    {
        OnForwardButtonClicked();
    }

    private void BackButton_Click()
    {
        OnBackButtonClicked();
    }

    private void RerollButton_Click()
    {
        OnRerollButtonClick();
    }

    private void OpponentProfileButton_Click()
    {
        OnOpponentProfileButtonClick();
    }

    private void OnBackButtonClicked()
    {
        // Copying the event to a local means the null check and the call use the same delegate.
        // The other three raisers follow the same pattern.
        var handler = BackButtonClicked;
        if (handler == null)
        {
            return;
        }

        handler();
    }

    private void OnForwardButtonClicked()
    {
        var handler = ForwardButtonClicked;
        if (handler == null)
        {
            return;
        }

        handler();
    }

    private void OnRerollButtonClick()
    {
        var handler = RerollButtonClicked;
        if (handler == null)
        {
            return;
        }

        handler();
    }

    private void OnOpponentProfileButtonClick()
    {
        var handler = OpponentProfileButtonClicked;
        if (handler == null)
        {
            return;
        }

        handler();
    }
}
