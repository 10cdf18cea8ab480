/*
 * Abstract base for the squad-editing screen, which shows a reserve soldier grid next to a
 * FightingSquadView of slots. Setup stores its inputs and snapshots the squad with SaveState. It
 * then has the subclass build the fighting slots and reserve views, and lays out the grid;
 * RefreshView tears everything down and repeats the same build. Accept asks the subclass to
 * validate, writes the slot setup into the squad and raises EditAccepted. Cancel restores the
 * snapshot and raises EditCanceled. Trooper views come from the factory and are handed back to it
 * in ResetView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class FightingSquadEditingView : MonoBehaviour
{
    /// <summary>
    /// Button navigating to the battle scene.
    /// </summary>
    [Tooltip("Button navigating to the battle scene.")]
    [SerializeField]
    protected UIEventButton acceptButton;

    /// <summary>
    /// Button navigating to the previous screen.
    /// </summary>
    [Tooltip("Button navigating to the previous screen.")]
    [SerializeField]
    protected UIEventButton cancelButton;

    /// <summary>
    /// Object responsible for layout of reserve soldiers grid.
    /// </summary>
    [Tooltip("Object responsible for layout of reserve soldiers grid.")]
    [SerializeField]
    protected UIDoubleFillingDirectionsGrid reserveSoldiersGridLayout;

    /// <summary>
    /// Object responsible for animated layout of reserve soldiers.
    /// </summary>
    [Tooltip("Object responsible for animated layout of reserve soldiers.")]
    [SerializeField]
    protected UILayoutContentsAnimation reserveSlotsAnimation;

    /// <summary>
    /// Scroll view with soldiers.
    /// </summary>
    [Tooltip("Scroll view with soldiers.")]
    [SerializeField]
    protected UIScrollView scrollView;

    /// <summary>
    /// Fighting Squad view.
    /// </summary>
    [Tooltip("Fighting Squad view.")]
    [SerializeField]
    protected FightingSquadView fightingSquadView;

    /// <summary>
    /// Object responsible for layout of all reserve soldiers.
    /// </summary>
    [Tooltip("Object responsible for layout of all reserve soldiers.")]
    [SerializeField]
    protected UILayout reserveSoldiersLayout;

    /// <summary>
    /// Maximum troopers count in grid with single row
    /// </summary>
    [Tooltip("Maximum troopers count in grid with single row")]
    [SerializeField]
    protected int maxTroopersCountInFirstRow = 7;

    /// <summary>
    /// Views registered for clicks. ResetView unsubscribes each one and returns it to the factory.
    /// </summary>
    protected readonly List<SquadTrooperView> itemViews = new List<SquadTrooperView>();
    protected IPlayerFightingSquad fightingSquad;
    protected IEnumerable<IPlayerSoldier> allSoldiers;
    protected FightingSquadTrooperViewFactory avatarFactory;

    public event Action EditAccepted;
    public event Action EditCanceled;
    public event Action<ISoldier> TrooperClicked;

    #region Public implementation

    /// <summary>
    /// Rebuilt from the slots on every read, mapping each occupied slot index to its soldier's
    /// passport.
    /// </summary>
    public Dictionary<int, ISoldierPassport> SquadSetup
    {
        get
        {
            return fightingSquadView.SquadSetup;
        }
    }

    public FightingSquadEditingSlotView[] GetFightingSquadEditingSlotViews()
    {
        return fightingSquadView.SquadSlots;
    }

    protected virtual void Awake()
    {
        this.cancelButton.Click += this.CancelButton_Click;
        this.acceptButton.Click += this.AcceptButton_Click;
        this.reserveSoldiersGridLayout.AnimatedReposotionFinished += this.ReserveSoldiersGridLayout_AnimatedReposotionFinished;
        this.reserveSoldiersLayout.Repositioned += this.ReserveSoldiersLayout_Repositioned;
    }

    protected abstract void SetupFightingSlots();

    protected abstract void SetupReserveSoldiersSlots();

    protected abstract bool ValidateAcceptingSquad();

    public virtual void Setup(IEnumerable<IPlayerSoldier> allSoldiers, IPlayerFightingSquad fightingSquad, FightingSquadTrooperViewFactory avatarFactory, bool needToResetFightingSquad = false)
    {
        this.avatarFactory = avatarFactory;
        this.allSoldiers = allSoldiers;
        this.fightingSquad = fightingSquad;
        // The state is saved before the optional Reset, so a later cancel restores the squad as it
        // was when editing began, not the cleared one.
        this.fightingSquad.SaveState();
        if (needToResetFightingSquad)
        {
            this.fightingSquad.Reset();
        }
        SetupFightingSlots();
        this.SetupReserveSoldiersSlots();
        this.RepositionReserveSlots(true);
    }

    public virtual void ResetView()
    {
        this.fightingSquadView.ResetState();
        // Each view is unsubscribed before it is returned, so it no longer reports clicks to this
        // screen.
        foreach (var itemView in itemViews)
        {
            itemView.Click -= this.TrooperView_Click;
            this.avatarFactory.ReturnView(itemView);
        }
        itemViews.Clear();
    }

    public void RefreshView(bool animated = true)
    {
        // ResetView runs first so the old views are released before the subclass builds new ones.
        this.ResetView();
        SetupFightingSlots();
        SetupReserveSoldiersSlots();
        this.RepositionReserveSlots(animated);
    }

    public virtual void UpdateSoldiersRating()
    {
        foreach (var item in itemViews)
        {
            item.UpdateView();
        }
        this.fightingSquadView.UpdateTotalSquadRating(false);
    }

    public void AddTrooperToGrid(SquadTrooperView trooperView)
    {
        // Registers the view so its clicks reach TrooperClicked and so ResetView later
        // unsubscribes it and returns it to the factory.
        trooperView.Click += this.TrooperView_Click;
        itemViews.Add(trooperView);
    }
    #endregion

    #region Protected implementation

    protected SquadTrooperView GetTrooperView(IPlayerSoldier soldier)
    {
        var trooperView = this.avatarFactory.GetView(soldier);
        trooperView.SetSoldier(soldier);
        // Places the new view under the reserve grid at unit scale and zero local position, with
        // the angle drag restriction used outside slots.
        trooperView.transform.parent = this.reserveSoldiersGridLayout.transform;
        trooperView.transform.localScale = Vector3.one;
        trooperView.transform.localPosition = Vector3.zero;
        trooperView.EnableAngleDragRestriction();
        trooperView.Click += this.TrooperView_Click;

        return trooperView;
    }

    protected void RepositionReserveSlots(bool animated = true)
    {
        // The grid's row setup has to come before Reposition. The scroll update is deferred one
        // frame and resets the scroll position only when animated is true.
        this.SetupSoldiersGrid();
        this.reserveSoldiersGridLayout.Reposition();
        this.reserveSlotsAnimation.ShowContents(animated);
        this.RepositionListDelayed(animated);
        this.reserveSoldiersLayout.Reposition();
    }

    protected void ProcessTrooperViewClick(ISoldier soldier)
    {
        this.reserveSlotsAnimation.ShowContents(false);
        this.UpdateSoldierDisposition();
        this.OnTrooperClicked(soldier);
    }
    #endregion

    #region Private implementation

    private IEnumerator RepositionListCoroutine(bool resetPosition)
    {
        yield return null;
        this.UpdateScrollView(resetPosition);
    }

    private void UpdateScrollView(bool resetPosition)
    {
        this.scrollView.SetCentered();
        // Always centers the list. The scroll position is reset only when asked and when the list
        // does not fit.
        if (resetPosition && !this.scrollView.IsFitList())
        {
            this.scrollView.ResetPosition();
        }
    }

    private void RepositionListDelayed(bool resetPosition = false)
    {
        StartCoroutine(this.RepositionListCoroutine(resetPosition));
    }

    private void SetupSoldiersGrid()
    {
        // With the default of 7, five troopers give one row of 7 horizontally filled columns. Nine
        // troopers give two rows with one horizontal column.
        this.reserveSoldiersGridLayout.RowsCount = itemViews.Count <= this.maxTroopersCountInFirstRow ? 1 : 2;
        this.reserveSoldiersGridLayout.HorizontalFillingColumnsCount = itemViews.Count <= this.maxTroopersCountInFirstRow ? 7 : 1;
    }

    private void SynchronizeFightingSquad()
    {
        // The slot layout is written into the squad first, and only then is the squad
        // synchronized.
        this.fightingSquad.SetFighters(this.SquadSetup);
        this.fightingSquad.SynchronizeFightingSquad();
    }

    private void UpdateSoldierDisposition()
    {
        // The disposition update is skipped when no PlayerSoldiersDisposition instance exists.
        if (Singleton<PlayerSoldiersDisposition>.Instance != null)
        {
            Singleton<PlayerSoldiersDisposition>.Instance.FightersDisposition.SetFightingSquad(this.fightingSquad);
            Singleton<PlayerSoldiersDisposition>.Instance.FightersDisposition.ShowSoldiers();
        }
    }

    private void ReserveSoldiersGridLayout_AnimatedReposotionFinished()
    {
        // Layout events reschedule the scroll update with resetPosition false, so they re-center
        // the list without resetting the scroll.
        this.RepositionListDelayed();
    }

    private void ReserveSoldiersLayout_Repositioned()
    {
        this.RepositionListDelayed();
    }

    private void AcceptButton_Click()
    {
        // If validation fails, nothing is written to the squad and no event is raised.
        if (this.ValidateAcceptingSquad())
        {
            this.SynchronizeFightingSquad();
            this.UpdateSoldierDisposition();

            this.OnEditAccepted();
        }
    }

    private void CancelButton_Click()
    {
        // Returns the squad to the snapshot taken in Setup, discarding changes that slot events
        // wrote in the meantime.
        this.fightingSquad.RestoreState();
        this.OnEditCanceled();
    }

    private void TrooperView_Click(ISoldier soldier)
    {
        this.ProcessTrooperViewClick(soldier);
    }

    private void OnEditAccepted()
    {
        var handler = this.EditAccepted;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnEditCanceled()
    {
        var handler = this.EditCanceled;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnTrooperClicked(ISoldier soldier)
    {
        var handler = this.TrooperClicked;
        if (handler != null)
        {
            handler(soldier);
        }
    }
    #endregion
}
