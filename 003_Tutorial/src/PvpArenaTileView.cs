/*
 * Shows one arena on a tile. SetupView stores the arena and fills the labels, progress bar, timer,
 * price and allowed rarities. It then picks one of three button states from the level and entry
 * status. Button clicks are forwarded as events that carry the stored arena. A toggle swaps
 * between the main page and the info page, and every setup returns the tile to the main page.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class PvpArenaTileView : MonoBehaviour
{
	[SerializeField] private UILabel arenaNameLabel;
	[SerializeField] private UILabel arenaDescriptionLabel;
	[SerializeField] private UITexture backgroundTexture;
	[SerializeField] private TimerView timerView;
	[SerializeField] private UIProgressBar pointsProgress;
	[SerializeField] private UILabel pointsLabel;
	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel winStreakLabel;
	[SerializeField] private UILabel multiplierLabel;
	[SerializeField] private UILabel lowLevelLabel;

	[SerializeField] private UIEventButton buyPassButton;
	[SerializeField] private PriceView buyPassPriceView;
	[SerializeField] private UIEventButton rewardsButton;
	[SerializeField] private UIEventButton ranksButton;
	[SerializeField] private UIEventButton arenaButton;

	[SerializeField] private RaritiesListView raritiesListView;
	[SerializeField] private UIToggle showInfoToggle;

	[SerializeField] private GameObject infoTableRoot;
	[SerializeField] private GameObject mainPageRoot;
	[SerializeField] private GameObject infoPageRoot;

	/// <summary>
	/// Set by SetupView. The click events pass it on, so they carry null before the first setup.
	/// </summary>
	private IArena arena;

	public event Action<IArena> BuyPassButtonClick;
	public event Action<IArena> ArenaButtonClick;
	public event Action<IArena> RewardsButtonClick;
	public event Action<IArena> RanksButtonClick;

	private void Awake()
	{
		buyPassButton.Click += BuyPassButton_Click;
		arenaButton.Click += ArenaButton_Click;
		rewardsButton.Click += RewardsButton_Click;
		ranksButton.Click += RanksButton_Click;
		// The toggle reports changes through its onChange delegate list, not a C# event.
		EventDelegate.Add(showInfoToggle.onChange, ShowInfoToggle_Changed);
	}

	public void SetupView(IArena arena)
	{
		this.arena = arena;

		Initialize();
	}

	private void Initialize()
	{
		arenaNameLabel.text = ArenaLocUtils.GetArenaName(arena.ArenaConfigurationId);
		arenaDescriptionLabel.text = ArenaLocUtils.GetArenaDescription(arena.ArenaConfigurationId);
		backgroundTexture.mainTexture = LoadBackgroundTexture(arena.ArenaConfigurationId);
		timerView.Show(arena.CountdownTimer, TimeSpanStringFormat.ShortCoupleTimeComponent);

		pointsLabel.text = arena.Score.ToString();
		// Fraction toward the next milestone. For example, 150 of 300 gives 0.5; the float cast
		// keeps the division from truncating to 0.
		pointsProgress.value = (float) arena.Score / arena.ScoreMilestonesProvider.NextMilestoneScore;
		winStreakLabel.text = arena.WinStreak.ToString();
		multiplierLabel.text = Loc.GetFormatedTranslation("PvPScreen", "MultiplierValueFormat", arena.Multiplier);
		// Displays the required level plus one, so a stored 4 shows as 5, matching the presenter's
		// rank-too-low hint.
		lowLevelLabel.text = Loc.GetFormatedTranslation("PvPScreen", "RankTooLowFormat", arena.MinLevelRequired + 1);
		buyPassPriceView.ShowPrice(arena.ArenaEnterPrice);

		raritiesListView.Setup(arena.FightingSquad.AllowedRarities);

		SetupRankLabel();

		// A too-low level locks the tile regardless of price. Otherwise a free or already entered
		// arena is available, and a paid arena not yet entered needs a pass.
		if (arena.MinLevelAcquired)
		{
			if (arena.ArenaEnterPrice.IsZero || arena.IsEntered)
			{
				SetAvailableMode();
			}
			else
			{
				SetNeedToBuyMode();
			}
		}
		else
		{
			SetLockedMode();
		}

		// The pages are also switched directly, so a reused tile starts on the main page without
		// relying on the toggle's callback.
		showInfoToggle.value = false;
		ToggleInfoPage(false);
	}

	private void SetupRankLabel()
	{
		// Unranked players get a yellow rank label; ranked players get white.
		rankLabel.color = arena.PlayerRank.IsPlayerRanked ? Constants.Colors.WHITE : Constants.Colors.YELLOW;
		rankLabel.text = arena.PlayerRank.FormattedRankValue;
	}

	private void SetAvailableMode()
	{
		infoTableRoot.SetActive(true);
		buyPassButton.gameObject.SetActive(false);
		lowLevelLabel.gameObject.SetActive(false);
		arenaButton.gameObject.SetActive(true);
	}

	private void SetNeedToBuyMode()
	{
		infoTableRoot.SetActive(false);
		buyPassButton.gameObject.SetActive(true);
		lowLevelLabel.gameObject.SetActive(false);
		arenaButton.gameObject.SetActive(false);
	}

	private void SetLockedMode()
	{
		infoTableRoot.SetActive(false);
		buyPassButton.gameObject.SetActive(false);
		lowLevelLabel.gameObject.SetActive(true);
		// The arena button stays visible when locked; its click leads to the presenter's
		// rank-too-low hint.
		arenaButton.gameObject.SetActive(true);
	}

	private Texture LoadBackgroundTexture(string arenaId)
	{
		var resourceHelper = new ResourcesHelper(false, false);
		// Loads the background on each setup from a path built from the configuration id, for
		// example UI/CampaignBackgrounds/PvP/{id}.png.
		return resourceHelper.LoadTexture(string.Format("UI/CampaignBackgrounds/PvP/{0}.png", arenaId));
	}

	private void ToggleInfoPage(bool toggle)
	{
		mainPageRoot.SetActive(!toggle);
		infoPageRoot.SetActive(toggle);
	}

	private void OnBuyPassButtonClick(IArena arena)
	{
		if (BuyPassButtonClick != null)
		{
			BuyPassButtonClick(arena);
		}
	}

	private void OnArenaButtonClick(IArena arena)
	{
		if (ArenaButtonClick != null)
		{
			ArenaButtonClick(arena);
		}
	}

	private void OnRewardsButtonClick(IArena arena)
	{
		if (RewardsButtonClick != null)
		{
			RewardsButtonClick(arena);
		}
	}

	private void OnRanksButtonClick(IArena arena)
	{
		if (RanksButtonClick != null)
		{
			RanksButtonClick(arena);
		}
	}

	private void BuyPassButton_Click()
	{
		OnBuyPassButtonClick(arena);
	}

	private void ArenaButton_Click()
	{
		OnArenaButtonClick(arena);
	}

	private void RewardsButton_Click()
	{
		OnRewardsButtonClick(arena);
	}

	private void RanksButton_Click()
	{
		OnRanksButtonClick(arena);
	}
	
	private void ShowInfoToggle_Changed()
	{
		ToggleInfoPage(showInfoToggle.value);
	}
}
