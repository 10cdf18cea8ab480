/*
 * Floating card that follows a soldier in the battle scene, showing its trooper card and the
 * per-soldier setup actions. Initialize stores the soldier and squad controller. Show then runs a
 * staged coroutine that fills in data, lays out, fades the panel in, reveals the card and finally
 * the action buttons. Update keeps the card pinned to the stored world position while it is
 * visible. Using a consumable reports it through ConsumableUsed and replays Show to rebuild the
 * actions, while choosing Replace opens squad editing and hides the panel.
 */
using System;
using System.Collections;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class TrooperActionsContextFloatingView : MonoBehaviour
{
    /// <summary>
    /// Local x of the widget under the left pivot; the right pivot mirrors it using the widget
    /// width.
    /// </summary>
    private const float WIDGET_OFFSET = -150f;
    
    [SerializeField] 
    private UITrooperCardWithHealth trooperCard;

    [SerializeField]
    private UISprite background;

    [SerializeField]
    private UIWidget widget;
    
    [SerializeField]
    private UITable table;

    [SerializeField] 
    private UITransition appearTransition;

    [SerializeField] 
    private BattleSetupActionsView consumableActionsView;

    [SerializeField]
    private UIAdaptiveWidget adaptiveWidget;

    /// <summary>
    /// Fractions of the screen that the projected anchor is clamped into; the default covers the
    /// whole screen.
    /// </summary>
    [SerializeField]
    private Rect screenBounds = new Rect(0f, 0f, 1f, 1f);
    
    [SerializeField]
    private Vector3 positionOffset = Vector3.one;

    private Vector3 lastShowPosition;
    private Dranera.Troopers.Common.Tuple<ISoldier, float> missionSoldier;
    private ISquadMetaController squadMetaController;
    private Coroutine showCoroutine;
    private bool isAnimationInProgress;

    public event Action<int, ConsumableItemName> ConsumableUsed;

    public bool IsVisible { get; private set; }

    /// <summary>
    /// False while the show sequence is still animating, even though IsVisible is already set.
    /// </summary>
    public bool IsCompletelyVisible
    {
        get { return IsVisible && !isAnimationInProgress; }
    }

    private void Awake()
    {
        // Subscribed once in Awake; the panel starts out with the left-pivot layout.
        consumableActionsView.ConsumableSelected += ConsumableActionsView_ConsumableSelected;
        consumableActionsView.ActionSelected += BattleSetupActionsView_ActionSelected;
        SetLeftPivot();
    }

    private void Update()
    {
        if (IsVisible)
        {
            SetViewPosition(lastShowPosition);
        }
    }

    private void Start()
    {
        HideAllItems();
    }

    /// <summary>
    /// Must be called before Show, because ApplyData reads both values when the show coroutine
    /// runs.
    /// </summary>
    public void Initialize(Dranera.Troopers.Common.Tuple<ISoldier, float> missionSoldier, ISquadMetaController squadMetaController)
    {
        this.missionSoldier = missionSoldier;
        this.squadMetaController = squadMetaController;
        
    }

    public void Show(Vector3 worldPosition)
    {
        lastShowPosition = worldPosition;
        IsVisible = true;

        // A new Show restarts the whole sequence, including reapplying the data.
        if (showCoroutine != null)
        {
            StopCoroutine(showCoroutine);
        }
        showCoroutine = StartCoroutine(ShowCoroutine());
    }

    public void Hide()
    {
        // Calling this on a panel that is already hidden does nothing.
        if (IsVisible)
        {
            IsVisible = false;
            if (showCoroutine != null)
            {
                StopCoroutine(showCoroutine);
                showCoroutine = null;
            }
            appearTransition.Hide(false);
            isAnimationInProgress = false;
            HideAllItems();
        }
    }

    private void ApplyData()
    {
        trooperCard.Initialize(missionSoldier.First.Passport.Signature, missionSoldier.First.Rating, missionSoldier.Second);

        var canHeal = squadMetaController.CanHeal(missionSoldier.First.Passport.Id);
        var canRevive = squadMetaController.CanRevive(missionSoldier.First.Passport.Id);

        consumableActionsView.Initialize(squadMetaController, canHeal, canRevive);
    }

    private void Reset()
    {
        trooperCard.GetComponent<UITransition>().Show(true);
        appearTransition.Show(true);
    }
    
    private void SetViewPosition(Vector3 worldPosition)
    {
        var viewPosition = CalculateViewPosition(worldPosition);

        // A projected point left of the parent's origin uses the left pivot and an unflipped
        // background; any other point flips to the right pivot.
        if (viewPosition.x < 0)
        {
            SetLeftPivot();
        }
        else
        {
            SetRightPivot();
        }
        
        transform.localPosition = viewPosition;
    }

    private void HideAllItems()
    {
        consumableActionsView.Hide();
        trooperCard.GetComponent<UITransition>().Hide(true);
    }

    private IEnumerator ShowCoroutine()
    {
        isAnimationInProgress = true;
        // Items are shown instantly while alpha is 0, so the table and adaptive widget lay out
        // with all content present; they are hidden again before the panel becomes visible.
        adaptiveWidget.alpha = 0;

        ApplyData();
        Reset();

        yield return null;

        table.Reposition();
        adaptiveWidget.Reposition();
        SetViewPosition(lastShowPosition);

        yield return null;

        HideAllItems();

        adaptiveWidget.alpha = 1;
        appearTransition.Show(false);

        // The card waits for the panel's appear animation and the action buttons wait for the
        // card's, so the three appear one after another.
        yield return new WaitForSeconds(appearTransition.AnimDuration);

        var cardTransition = trooperCard.GetComponent<UITransition>();
        cardTransition.Show(false);

        yield return new WaitForSeconds(cardTransition.AnimDuration);

        consumableActionsView.Show();
        isAnimationInProgress = false;
    }
    
    private Vector2 CalculateViewPosition(Vector3 pivot)
    {
        var screenPosition = Camera.main.WorldToScreenPoint(pivot + positionOffset);
        // For example, bounds (0.1, 0.1, 0.8, 0.8) on a 1920-wide screen clamp x to between 192
        // and 1728 pixels.
        screenPosition = ConstrainScreenPointWithBounds(screenPosition, screenBounds);

        // The clamped screen point goes back through the overlay UI camera and then into the
        // parent's local space.
        var position = UICamerasQueue.OverlayCamera.ScreenToWorldPoint(screenPosition);
        var localPosition = transform.parent.InverseTransformPoint(position);
        localPosition.z = transform.position.z;

        return localPosition;
    }

    private Vector3 ConstrainScreenPointWithBounds(Vector3 screenPoint, Rect bounds)
    {
        var constrainedPoint = screenPoint;

        constrainedPoint.x = Mathf.Clamp(screenPoint.x, Screen.width * bounds.xMin, Screen.width * bounds.xMax);
        constrainedPoint.y = Mathf.Clamp(screenPoint.y, Screen.height * bounds.yMin, Screen.height * bounds.yMax);

        return constrainedPoint;
    }

    private void SetLeftPivot()
    {
        background.flip = UIBasicSprite.Flip.Nothing;

        var position = widget.transform.localPosition;
        widget.transform.localPosition = new Vector3(WIDGET_OFFSET, position.y, position.z);
    }

    private void SetRightPivot()
    {
        background.flip = UIBasicSprite.Flip.Horizontally;

        var position = widget.transform.localPosition;
        // With a 400-wide widget this places it at x -250 instead of -150.
        widget.transform.localPosition = new Vector3(-(widget.width + WIDGET_OFFSET), position.y, position.z);
    }

    #region EventHandlers

    private void ConsumableActionsView_ConsumableSelected(ConsumableItemName consumableItemName)
    {
        OnConsumableUsed(consumableItemName);
        // Data is reapplied so the counts and heal or revive availability reflect the used item
        // before the panel is shown again.
        ApplyData();
        Show(lastShowPosition);
    }

    private void BattleSetupActionsView_ActionSelected(BattleSetupActionName actionName)
    {
        var progress = GameContext.Game.Player.PvEProgress;
        MenuScreensController.Battle.ShowPvERaidFightingSquadEditing(progress.FightingSquad);
        Hide();
    }

    #endregion

    private void OnConsumableUsed(ConsumableItemName consumableItemName)
    {
        var handler = ConsumableUsed;
        if (handler != null)
        {
            handler(missionSoldier.First.Passport.Id, consumableItemName);
        }
    }
}
