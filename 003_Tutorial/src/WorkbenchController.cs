/*
 * Singleton for chest opening at the workbench. ShowChest takes a chest view from a pool and sets
 * it up. OpenChest runs a timed sequence that shakes the camera, lays out the reward cards and
 * shows the first card. While contents are showing, each tap hides the current card and shows the
 * next one, or finishes when none are left. A State field decides whether taps count, and a
 * counter raised on every reset lets delayed steps from an older opening skip themselves.
 */
using System;
using Dranera.Unity;
using Dranera.Unity.Extension;
using UnityEngine;
using UnityEngine.Serialization;

public sealed class WorkbenchController : Singleton<WorkbenchController>
{
    private const float DELAY_BEFORE_SHOWING_REWARDS = 1f;
    /// <summary>
    /// With instant steps taking no time, OpenChest shakes at 0.7 s, sets up cards at 0.8 s and
    /// shows the first card at 1.2 s.
    /// </summary>
    private const float DELAY_BEFORE_CHEST_OPEN = .4f;
    private const float DELAY_BEFORE_SHOW_CARDS = .1f;
    private const float DELAY_BEFORE_CAMERA_SHAKE = .7f;

    private const float CAMERA_SHAKE_DURATION = .1f;
    private const float CAMERA_SHAKE_STRENGTH = .5f;

    [SerializeField]
    private Transform chestRoot = null;

    [SerializeField]
    private Transform poolRoot = null;

    [SerializeField]
    private PoolItem[] objectsPrefabs = null;

    [FormerlySerializedAs("box")]
    [SerializeField]
    private TapInteractiveObject interactiveObject = null;

    [SerializeField]
    private CardsDeckAnimationController cardsDeckAnimationController = null;

    private ChestView activeChestView = null;

    private State currentState;

    private SingleFingerGestures fingerGestures;

    /// <summary>
    /// Created in Start, so ShowChest before Start would find no pool; views are fetched by the id
    /// "Chest" plus the chest name.
    /// </summary>
    private CacheObjectsPool cache;

    private Chest chest;

    /// <summary>
    /// Generation counter raised by every ResetWorkbench; OpenChest's delayed steps compare it with
    /// the value they captured.
    /// </summary>
    private int openingSequence;

    protected override void Awake()
    {
        base.Awake();
        // Fetched in Awake because Unity calls OnEnable, which subscribes to Tap, right after
        // Awake and before Start.
        fingerGestures = LazyPersistentSingleton<SingleFingerGestures>.Instance;
    }

    private void Start()
    {
        cache = new CacheObjectsPool(poolRoot, objectsPrefabs);
    }

    private void OnEnable()
    {
        fingerGestures.Tap += SingleFingerGestures_Tap;
    }

    private void OnDisable()
    {
        fingerGestures.Tap -= SingleFingerGestures_Tap;
    }

    /// <summary>
    /// While the workbench is active, the tap object's own interactivity is switched off;
    /// Deactivate switches it back on.
    /// </summary>
    public void Activate()
    {
        ResetWorkbench();
        interactiveObject.IsInteractive = false;
    }

    public void Deactivate()
    {
        ResetWorkbench();
        FinishAllCards();
        // NotActive makes the tap handler ignore taps until a chest is shown and opened again.
        currentState = State.NotActive;
        interactiveObject.IsInteractive = true;
    }

    public event Action ChestContentsViewed;

    public event Action ChestOpened;

    private IInventoryReadAccess<Chest> ChestsInventory
    {
        get { return GameContext.Game.Player.GetInventoryAccess<Chest>(); }
    }

    public void ShowChest(Chest chest)
    {
        // Any state other than ActiveEmpty, including NotActive and ReadyToOpenChest, clears the
        // cards and runs FinishOpeningChest, so ChestOpened and ChestContentsViewed are raised
        // before the new chest appears.
        if (currentState != State.ActiveEmpty)
        {
            FinishAllCards();
            FinishOpeningChest();
        }

        activeChestView = GetCachedChestView(chest);
        activeChestView.Reset();
        activeChestView.Setup(chest);

        currentState = State.ReadyToOpenChest;
    }

    public void OpenChest(ApplicableReward applicableReward)
    {
        Logger.Log("Opening current chest.", LogTag.CONTROLLERS);
        currentState = State.OpeningChest;
        // Captured now, so a reset during the waits makes the card setup and the open steps do
        // nothing.
        int sequence = openingSequence;
        ExecutingAction[] actions = new ExecutingAction[]
        {
                new WaitForSecondsAction(DELAY_BEFORE_CAMERA_SHAKE),
                new FunctionalityAction(() => Singleton<MilitaryBaseCameraManager>.Instance.ShakeCamera(CAMERA_SHAKE_DURATION, CAMERA_SHAKE_STRENGTH)),
                new WaitForSecondsAction(DELAY_BEFORE_SHOW_CARDS),
                new FunctionalityAction(()=> { if (sequence == openingSequence) cardsDeckAnimationController.SetupCards(applicableReward, activeChestView.Size); }),
                new WaitForSecondsAction(DELAY_BEFORE_CHEST_OPEN),
                new FunctionalityAction(() => { if (sequence == openingSequence) OpenChestView(); })
        };


        ExecutingAction.ExecuteSequence(actions);
    }

    private void FinishAllCards()
    {
        cardsDeckAnimationController.Clear();
    }

    /// <summary>
    /// A tap while the current card is still animating only speeds it up. Otherwise the card is
    /// hidden and the next one shown, or the opening finishes when no cards are left.
    /// </summary>
    private void HideCurrentCardAndTryShowNextCard()
    {
        if (!cardsDeckAnimationController.IsCurrentCardInProgress())
        {
            cardsDeckAnimationController.HideCurrentCard();

            if (cardsDeckAnimationController.CardsLeftToShow > 0)
            {
                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ChestNextCard);
                cardsDeckAnimationController.ShowNextCard();
            }
            else
            {
                FinishOpeningChest();
            }
        }
        else
        {
            cardsDeckAnimationController.SpeedUp();
        }
    }

    /// <summary>
    /// The id is built from the chest name, e.g. ChestName.Librarian gives "ChestLibrarian"; the
    /// pooled object is cast to ChestView and moved under chestRoot.
    /// </summary>
    private ChestView GetCachedChestView(Chest chest)
    {
        string chestId = string.Format("Chest{0}", chest.Name);
        ChestView result = (ChestView)cache.GetObject(chestId);
        result.transform.SetParent(chestRoot);

        return result;
    }

    private void OpenChestView()
    {
        // The state is set before showing the first card so that later taps pass the check in the
        // tap handler.
        currentState = State.ShowingContents;
        HideCurrentCardAndTryShowNextCard();
    }

    private void ResetWorkbench()
    {
        if (activeChestView != null)
        {
            activeChestView.Hide();
            // The view goes back to the pool and the field is cleared.
            cache.PutObject(activeChestView);
            activeChestView = null;
        }

        // Raised even with no active view, so any pending OpenChest steps see a different value
        // and skip.
        openingSequence++;
        currentState = State.ActiveEmpty;
    }

    /// <summary>
    /// Resetting first means ChestOpened and ChestContentsViewed handlers see ActiveEmpty and no
    /// active view.
    /// </summary>
    private void FinishOpeningChest()
    {
        ResetWorkbench();
        OnChestOpened();
        OnChestContentsViewed();
    }

    private void SingleFingerGestures_Tap(Vector2 position)
    {
        if (currentState == State.ShowingContents)
        {
            // The reference is kept because showing the last card finishes the opening and clears
            // activeChestView; the tap clip then plays on the view just hidden.
            ChestView tappedView = activeChestView;
            HideCurrentCardAndTryShowNextCard();
            tappedView.Tap();
        }
    }

    private void OnChestContentsViewed()
    {
        if (ChestContentsViewed != null)
            ChestContentsViewed();
    }

    private void OnChestOpened()
    {
        if (ChestOpened != null)
            ChestOpened();
    }

    /// <summary>
    /// currentState starts as NotActive, the default first member, until Activate or ShowChest
    /// changes it.
    /// </summary>
    private enum State
    {
        NotActive,
        ActiveEmpty,
        ReadyToOpenChest,
        OpeningChest,
        ShowingContents
    }
}
