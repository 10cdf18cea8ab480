/*
 * Presents newly recruited soldiers as pooled cards and, on closing, plays an avatar effect for
 * each soldier starting at the collect button. Setup must come before showing: it keeps a sorted
 * copy of the summary for the effect and takes one card per soldier from the pool. Showing plays
 * the view transition and resets the scroll. Hiding returns every card to the pool before the
 * effect starts.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Unity;
using UnityEngine;

public sealed class PopupRecruitedSoldiers : Popup
{
	private const float FX_NORM_DURATION = 0.5f;

	[Tooltip("Prefab for trooper card.")]
	[SerializeField] private UIRecruitedTrooperCard trooperCardPrefab;

	[Tooltip("Root for troopers pool.")]
	[SerializeField] private Transform poolRoot;

	[Tooltip("Object responsible for layout of cards.")]
	[SerializeField] private UILayout layout;

	[SerializeField] private UIEventButton collectButton;

	[Tooltip("Object responsible for animated show/hide of the view as a whole.")]
	[SerializeField] private UITransition viewTransition;

	[SerializeField] private UIScrollView scrollView;

	[Tooltip("Object responsible for animated layout of reserve soldiers.")]
	[SerializeField] private UILayoutContentsAnimation slotsAnimation;

	private ObjectPool<UIRecruitedTrooperCard> troopersPool;
	private List<UIRecruitedTrooperCard> itemViews = new List<UIRecruitedTrooperCard>();
	private System.Collections.Generic.List<RecruitedSoldier> recruitedSoldiersSummary;

	protected override void Awake()
	{
		base.Awake();
		// The pool is created once, in Awake, from the prefab and poolRoot, and cards are taken
		// from it with the layout as their parent.
		troopersPool = new ObjectPool<UIRecruitedTrooperCard>(trooperCardPrefab, poolRoot);
		collectButton.Click += CollectButton_Click;
	}

	public void Setup(IList<RecruitedSoldier> recruitedSoldiersSummary, System.Action onClose = null)
	{
		this.recruitedSoldiersSummary = recruitedSoldiersSummary.OrderBy((s1, s2) => s1.CompareTo(s2)).ToList();
		SetOnBeforeCloseCallback(onClose);
		CreateCards(recruitedSoldiersSummary);
	}

	protected override void OnStartShow()
	{
		base.OnStartShow();
		ShowCards();
	}

	protected override void OnStartHide()
	{
		base.OnStartHide();
		Clear();
		VisualizeFx();
	}

	private void VisualizeFx()
	{
		var visualizationPosition = collectButton.transform.position;

		// One settings entry is made per soldier, and every entry starts at the collect button
		// with the same 0.5 duration.
		var visualizationSettings = recruitedSoldiersSummary.Select(r =>
			new SoldierAvatarFxVisualizationSettings(r.SoldierPassport.Signature, visualizationPosition, FX_NORM_DURATION));

		CommonSoldierAvatarsCollectVisualization.Instance.Visualize(visualizationSettings);
	}

	private void ShowCards()
	{
		viewTransition.Show();
		scrollView.ResetPosition();
	}

	private void Clear()
	{
		foreach (var item in itemViews)
		{
			troopersPool.PutObject(item);
		}

		// The list is emptied after the cards are returned, so the next Clear cannot return the
		// same cards twice.
		itemViews.Clear();
	}

	private void CreateCards(IList<RecruitedSoldier> recruitedSoldiersSummary)
	{
		foreach (var info in recruitedSoldiersSummary)
		{
			var card = GetCard(info);
			itemViews.Add(card);
		}
	}

	private UIRecruitedTrooperCard GetCard(RecruitedSoldier soldier)
	{
		var card = troopersPool.GetObject(layout.transform);
		card.Setup(soldier);
		card.transform.localScale = Vector3.one;
		card.transform.localPosition = Vector3.zero;
		// Names use the layout's child count at that moment, zero-padded to four digits; for
		// example, a count of 12 gives "0012 Soldier".
		card.name = string.Format("{0:0000} Soldier", layout.transform.childCount);
		return card;
	}

	private void CollectButton_Click()
	{
		Hide();
	}
}
