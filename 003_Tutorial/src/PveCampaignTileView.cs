/*
 * Tile for one campaign. Initialize stores the campaign and fills the name, a background texture
 * greyed when the campaign is unavailable or disabled, one progress sprite per available
 * difficulty, the continue or reward button, a timer for temporary campaigns, and the optional
 * info widget. Awake gives each tile its own material, so the grayscale value affects only this
 * tile. On a disabled campaign, clicks on the tile or its buttons only show an in-development
 * hint; otherwise they raise Clicked, RewardClicked or ContinueButtonClick.
 */
using System;

using UnityEngine;

using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;

public sealed class PveCampaignTileView : MonoBehaviour
{
    private const int DIFFICULTIES_COUNT = 3;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UITexture backgroundTexture;

    [SerializeField]
    private UIEventButton rewardButton;

    [SerializeField]
    private UIEventButton continueButton;

    [SerializeField]
    private TimerView timerView;

    /// <summary>
    /// SetMissionProgress indexes this by difficulty position, so it needs at least as many entries
    /// as the campaign has difficulties.
    /// </summary>
    [SerializeField]
    private UISprite[] progressSprites = new UISprite[DIFFICULTIES_COUNT];

    [SerializeField]
    [OptionalProperty]
    private CampaignInfoWidget campaignInfoWidget;

    private Campaign campaign;

    #region Events

    public event Action<PveCampaignTileView> Clicked;

    public event Action<Campaign> RewardClicked;

    public event Action<Campaign> ContinueButtonClick;

    #endregion

    public string CampaignId
    {
        get { return campaign.Id; }
    }

    /// <summary>
    /// Switches this object's collider on or off; PveMissionListView turns it off while the tile
    /// sits in its placeholder, and PveCampaignListView turns it back on.
    /// </summary>
    public bool IsInteractive
    {
        get { return this.GetComponent<Collider>().enabled; }
        set { this.GetComponent<Collider>().enabled = value; }
    }

    public bool IsAvailable
    {
        get { return campaign.IsAvailable; }
    }

    private void Awake()
    {
        rewardButton.Click += RewardButton_Click;
        continueButton.Click += ContinueButton_Click;

        // A new material per tile, so the _Grayscale value set in SetBackground applies to this
        // tile alone.
        backgroundTexture.material = new Material(
            Shader.Find("Unlit/Transparent Colored Grayscale Round Corners"));
    }

    public void Initialize(Campaign campaign)
    {
        this.campaign = campaign;
        nameLabel.text = campaign.Name;        

        SetBackground();
        SetMissionProgress();
        SetupContinueButton();
        SetupTimer(campaign);
        SetupInfoWidget(campaign.Id);
    }

    private void SetupInfoWidget(string campaignId)
    {
        if (campaignInfoWidget)
        {
            campaignInfoWidget.Show(campaignId);
        }
    }

    private void SetupTimer(Campaign campaign)
    {
        // Only a TemporaryCampaign shows a timer; any other campaign hides it.
        var temporaryCampaign = campaign as TemporaryCampaign;
        if (temporaryCampaign != null)
        {
            var timerInfo = new TimerDrawInfo(temporaryCampaign, TimeSpanStringFormat.ShortCoupleTimeComponent);
            timerView.Show(timerInfo);
        }
        else
        {
            timerView.Hide(true);
        }
    }

    private void SetBackground()
    {
        this.backgroundTexture.mainTexture = LoadBackgroundTexture(CampaignProgressUtils.GetCampaignBackground(campaign.Id, campaign.Type));
        // Grayscale is 0 only when the campaign is available and not disabled, otherwise 1.
        this.backgroundTexture.material.SetFloat("_Grayscale", campaign.IsAvailable && !campaign.IsDisabled ? 0 : 1);
    }

    private Texture LoadBackgroundTexture(string textureName)
    {
        var resourcesHelper = new ResourcesHelper(false, false);
        var tex = (Texture2D)resourcesHelper.LoadTexture(string.Format("UI/CampaignBackgrounds/{0}.png", textureName));
        return tex;
    }

    private void SetMissionProgress()
    {
        // All sprites are hidden first and unavailable difficulties stay hidden; with three
        // difficulties where the second is locked, sprites 0 and 2 are shown.
        foreach (var progressSprite in progressSprites)
        {
            progressSprite.gameObject.SetActive(false);
        }

        for (int i = 0; i < campaign.CampaignDifficulties.Count; i++)
        {
            CampaignDifficulty campaignDifficulty = campaign.CampaignDifficulties[i];
            var progressSprite = progressSprites[i];

            if (campaignDifficulty.IsAvailable)
            {
                progressSprite.gameObject.SetActive(true);
                var spriteName = CampaignProgressUtils.GetSpriteName(campaignDifficulty.Status);
                progressSprite.TrySetSpritePicture(spriteName);
            }
        }
    }

    private void SetupContinueButton()
    {
        // Only one of the two buttons is visible: continue for an active campaign, reward
        // otherwise.
        if (campaign.IsCampaignActive())
        {
            continueButton.gameObject.SetActive(true);
            rewardButton.gameObject.SetActive(false);
        }
        else
        {
            continueButton.gameObject.SetActive(false);
            rewardButton.gameObject.SetActive(true);
        }
    }

    private void ShowCampaignInDevelopmentHint()
    {
        var labelText = HintLocUtils.GetInDevelopmentHint();
        Singleton<UIHintController>.Instance.ShowHint(labelText, Constants.Colors.WHITE);
    }

    #region Control event handlers

    private void RewardButton_Click()
    {
        if (campaign.IsDisabled)
        {
            ShowCampaignInDevelopmentHint();
            return;
        }

        OnRewardClick(campaign);
    }

    private void ContinueButton_Click()
    {
        if (campaign.IsDisabled)
        {
            ShowCampaignInDevelopmentHint();
            return;
        }

        OnContinueButtonClick(campaign);
    }

    /// <summary>
    /// A disabled campaign shows the hint, an active one acts like the continue button, and any
    /// other raises Clicked.
    /// </summary>
    private void OnClick()
    {
        if (campaign.IsDisabled)
        {
            ShowCampaignInDevelopmentHint();
        }
        else if (campaign.IsCampaignActive())
        {
            OnContinueButtonClick(campaign);
        }
        else
        {
            OnTileClick();
        }
    }

    private void OnTileClick()
    {
        if (Clicked != null)
        {
            Clicked(this);
        }
    }

    private void OnRewardClick(Campaign campaign)
    {
        if (RewardClicked != null)
        {
            RewardClicked(campaign);
        }
    }

    private void OnContinueButtonClick(Campaign campaign)
    {
        if (ContinueButtonClick != null)
        {
            ContinueButtonClick(campaign);
        }
    }

    #endregion
}
