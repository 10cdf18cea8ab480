/*
 * Renders the squad preview controls and turns button clicks into events for an outside listener.
 * Setup takes the squad rating and a preview behaviour, picks the attack or next button, and
 * compares the rating with any recommended rating to colour the labels and set the instant
 * button's state. It then repositions the layout. While the object is enabled, energy changes
 * redraw the instant button's energy label through the behaviour stored by Setup.
 */
using System;
using UnityEngine;

public sealed class FightingSquadPreviewView : MonoBehaviour
{
    private const string MISSION_RATING_MASK = "/ {0} {1}";

    [Tooltip("Button navigating to the battle scene.")]
    [SerializeField]
    private UIEventButton attackButton;

    [Tooltip("Button navigating to the PvP opponent selection.")]
    [SerializeField]
    private UIEventButton nextButton;

    [Tooltip("Button instantly finishing the mission.")]
    [SerializeField]
    private UIEventButton instaButton;

    [Tooltip("Label on the instant button.")]
    [SerializeField]
    private UILabel instaButtonLabel;

    [Tooltip("Button navigating to the previous screen.")]
    [SerializeField]
    private UIEventButton backButton;

    [Tooltip("Button navigating to the battle squad selection screen.")]
    [SerializeField]
    private UIEventButton editSquadButton;

    [Tooltip("Label with squad rating.")]
    [SerializeField]
    private UILabel squadRatingLabel;

    [Tooltip("Label with recommended rating.")]
    [SerializeField]
    private UILabel missionRatingLabel;

    [SerializeField]
    private UILayout layout;

    /// <summary>
    /// Stored by Setup and read again on every energy change while the object is enabled.
    /// </summary>
    private FightingSquadPreviewBehaviour fightingSquadPreviewBehaviour;

    public event Action BackButtonClick;

    public event Action NextButtonClick;

    public event Action EditSquadButtonClick;

    public event Action InstantButtonClick;

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    private void Awake()
    {
        backButton.Click += BackButton_Click;
        attackButton.Click += AttackButton_Click;
        nextButton.Click += NextButton_Click;
        editSquadButton.Click += EditSquadButton_Click;
        instaButton.Click += InstaButton_Click;
    }

    private void OnEnable()
    {
        Player.Energy.EnergyChanged += Energy_EnergyChanged;
    }

    private void OnDisable()
    {
        Player.Energy.EnergyChanged -= Energy_EnergyChanged;
    }

    public void Setup(int squadRating, FightingSquadPreviewBehaviour fightingSquadPreviewBehaviour)
    {
        this.fightingSquadPreviewBehaviour = fightingSquadPreviewBehaviour;

        // Exactly one of attack and next is visible: attack when this preview is the last screen
        // before battle, next otherwise.
        attackButton.gameObject.SetActive(fightingSquadPreviewBehaviour.IsPreviewLastScreenBeforeBattle);
        nextButton.gameObject.SetActive(!fightingSquadPreviewBehaviour.IsPreviewLastScreenBeforeBattle);

        SetupInstantCompleteButton();
        int recommendedRating;
        if (fightingSquadPreviewBehaviour.TryGetRecomendedRating(out recommendedRating))
        {
            // Example: a squad of 1200 against a recommendation of 1000 is coloured yellow and
            // enables the instant button. A squad of 900 is coloured red and leaves the button
            // clickable but disabled, so a click shows a hint instead.
            squadRatingLabel.color = (squadRating >= recommendedRating) ? Constants.Colors.YELLOW : Constants.Colors.RED;
            var recomendedText = Loc.GetTranslation("BattleSquadEdititngScreen", "RecommendedLabel");
            missionRatingLabel.gameObject.SetActive(true);
            // With a recommendation of 1000 the label reads "/ 1000 " followed by the translated
            // recommended text.
            missionRatingLabel.text = string.Format(MISSION_RATING_MASK, recommendedRating, recomendedText);

            if (squadRating >= recommendedRating)
            {
                instaButton.SetState(UIEventButton.UIEventButtonState.Enabled);
            }
            else
            {
                instaButton.SetState(UIEventButton.UIEventButtonState.DisabledInteractive);
            }
        }
        else
        {
            // Without a recommended rating the squad label is yellow and the mission label is
            // hidden. The instant button's enabled state is left as it was.
            squadRatingLabel.color = Constants.Colors.YELLOW;
            missionRatingLabel.gameObject.SetActive(false);
        }

        squadRatingLabel.text = squadRating.ToString();

        // Reposition runs last because buttons and labels were just toggled on or off.
        layout.Reposition();
    }

    private void SetupInstantCompleteButton()
    {
        instaButton.gameObject.SetActive(fightingSquadPreviewBehaviour.IsInstantCompleteAvailable);
        if (fightingSquadPreviewBehaviour.IsInstantCompleteAvailable)
        {
            var requirementEnergy = fightingSquadPreviewBehaviour.InstantCompleteRequiredEnergy;
            // Example: 5 energy with 10 required shows "5/10" in red, and 10 or more shows white.
            // Energy only colours the label; whether the button is enabled comes from the rating
            // check in Setup.
            instaButtonLabel.text = string.Format("{0}/{1}", Player.Energy.Amount, requirementEnergy);
            instaButtonLabel.color = (Player.Energy.Amount >= requirementEnergy) ? Constants.Colors.WHITE : Constants.Colors.RED;
        }
    }

    private void Energy_EnergyChanged()
    {
        SetupInstantCompleteButton();
    }

    private void InstaButton_Click()
    {
        // A DisabledInteractive button still receives clicks, so a click while disabled explains
        // the stronger-squad requirement instead of raising InstantButtonClick.
        if (instaButton.IsEnabled)
        {
            OnInstantButtonClick();
        }
        else
        {
            Singleton<UIHintController>.Instance.ShowHint(HintLocUtils.GetRequiresStrongerBattleSquad(), Constants.Colors.WHITE);
        }
    }

    private void EditSquadButton_Click()
    {
        var handler = EditSquadButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    private void AttackButton_Click()
    {
        // The attack button raises NextButtonClick, the same event as the next button, so
        // listeners handle both clicks the same way.
        var handler = NextButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    private void NextButton_Click()
    {
        var handler = NextButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    private void BackButton_Click()
    {
        var handler = BackButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnInstantButtonClick()
    {
        var handler = InstantButtonClick;
        if (handler != null)
        {
            handler();
        }
    }
}
