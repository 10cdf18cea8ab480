/*
 * List card for an owned soldier. Initialize fills the avatar, rating and status icons from the
 * presentation data and relays them out, and button clicks and strong presses are re-raised with
 * the soldier. Initialize must run before any press, since the handlers read PresentationData.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public class UICollectedTrooperListCard : MonoBehaviour 
{
	/// <summary>
	/// Set by the presenter: the available statuses apply only when the soldier can rank up, and
	/// the medal variant picks the enabled icon.
	/// </summary>
	public enum RankUpStatus
    {
		AvailableWithMedals,
		AvailableWithoutMedals,
		Unavailable
	}

	/// <summary>
	/// The {0} slot takes the next rank's numeric enum value.
	/// </summary>
	private const string ENABLED_RANK_ICON_MASK = "TrooperListRank{0}";
	private const string DISABLED_RANK_ICON_MASK = "TrooperListRank{0}Disabled";

	[Tooltip("Card with trooper avatar picture.")]
	[SerializeField]
	private UITrooperCard trooperCard;

	[Tooltip("Label with trooper's power.")]
	[SerializeField]
	private UILabel ratingLabel;

	[Tooltip("Table with trooper's power.")]
	[SerializeField]
	private UILayout ratingTable;

	[Tooltip("Mission status icon.")]
	[SerializeField]
	private UISprite missionStatusIcon;

	[Tooltip("Rank up status icon.")]
	[SerializeField]
	private UISprite rankUpStatusIcon;

	[Tooltip("Equipment level up status icon.")]
	[SerializeField]
	private UISprite equipmentLevelUpStatusIcon;

	[Tooltip("Layout.")]
	[SerializeField]
	private UILayout statusesLayout;

	[SerializeField]
	private UIEventButton button;

	public event System.Action<ISoldier> Click;

	public event System.Action<ISoldier> StrongPress;

	public TrooperPresentationData PresentationData { get; private set; }

	private void Awake()
	{
		button.Click += Button_Click;
		button.StrongPress += Button_StrongPress;
	}

	public void Initialize(TrooperPresentationData presentationData)
	{
		PresentationData = presentationData;

		trooperCard.Show(PresentationData.Soldier.Passport.Signature);

		ratingLabel.text = PresentationData.Soldier.Rating.ToString();
		ratingTable.Reposition();

		missionStatusIcon.gameObject.SetActive(PresentationData.IsOnMission);
		equipmentLevelUpStatusIcon.gameObject.SetActive(PresentationData.HasUpgradableEquipment);

		SetupRankUpStatus();
		// Repositioned after all icons are shown or hidden, so the layout sees the final set.
		statusesLayout.Reposition();
	}

	private void SetupRankUpStatus()
	{
		if (PresentationData.RankUpStatus == RankUpStatus.Unavailable)
		{
			rankUpStatusIcon.gameObject.SetActive(false);
		}
		else
		{
			var spriteName = PresentationData.RankUpStatus ==
			                 UICollectedTrooperListCard.RankUpStatus.AvailableWithMedals
				? ENABLED_RANK_ICON_MASK
				: DISABLED_RANK_ICON_MASK;

			rankUpStatusIcon.gameObject.SetActive(true);
			// For example, AvailableWithoutMedals with a next rank whose value is 3 yields
			// TrooperListRank3Disabled.
			rankUpStatusIcon.TrySetSpritePicture(string.Format(spriteName, (int)PresentationData.NextRank));
		}
	}

	private void Button_Click()
	{
		var handler = Click;

		if (handler != null)
		{
			handler(PresentationData.Soldier);
		}
	}

	private void Button_StrongPress()
	{
		var handler = StrongPress;

		if (handler != null)
		{
			handler(PresentationData.Soldier);
		}
	}
}
