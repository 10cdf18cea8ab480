/*
 * Lays out a row of reward cards for a chest and reveals them one at a time. SetupCards takes
 * views from ChestCardViewsPool, queues them, spreads the anchors by chest size and places the
 * cards evenly between them. ShowNextCard then dequeues a card, plays its bring-in and slides the
 * rest so the next card sits on the right anchor. HideCurrentCard must run before another card can
 * be shown, and it returns the shown card to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardsDeckAnimationController : MonoBehaviour
{
    private const float SHIFT_TIME = 0.2f;

    [SerializeField]
    private Transform left;
    [SerializeField]
    private Transform right;
    [SerializeField]
    private Transform cardsRoot;
    [SerializeField]
    private ChestCardViewsPool chestCardViewsPool;

    /// <summary>
    /// Holds the cards not yet brought in, front first, while itemViews keeps the full set for
    /// layout.
    /// </summary>
    private readonly Queue<ChestCardView> cardsToShow = new Queue<ChestCardView>();
    /// <summary>
    /// Half-width of the row for each chest size: the left anchor moves to minus this x and the
    /// right anchor to plus it.
    /// </summary>
    private readonly Dictionary<ChestView.ChestSize, float> bordersOffset = new Dictionary<ChestView.ChestSize, float> {
        { ChestView.ChestSize.Small, 0.09f },
        { ChestView.ChestSize.Medium, 0.16f },
        { ChestView.ChestSize.Large, 0.21f }
    };
    private List<ChestCardView> itemViews = new List<ChestCardView>();
    private ChestCardView currentCard;

    /// <summary>
    /// Starts at the card count and drops by one only when a shown card is hidden, so it still
    /// counts the current card.
    /// </summary>
    public int CardsLeftToShow
    {
        get;
        private set;
    }

    public void SetupCards(ApplicableReward applicableReward, ChestView.ChestSize chestSize)
    {
        Clear();

        itemViews.AddRange(chestCardViewsPool.GetChestCards(applicableReward));
        foreach (var view in itemViews)
        {
            cardsToShow.Enqueue(view);
        }
        CardsLeftToShow = itemViews.Count;

        SetupCardsDeckSize(chestSize);
        PlaceCards();
    }

    public void Clear()
    {
        // Hiding first sends the current card back to the pool, since it has already left
        // cardsToShow and the loop below would miss it.
        HideCurrentCard();
        foreach (var card in cardsToShow)
        {
            chestCardViewsPool.PutView(card);
        }
        itemViews.Clear();
        cardsToShow.Clear();
        CardsLeftToShow = 0;
    }

    public void HideCurrentCard()
    {
        if (currentCard != null)
        {
            currentCard.Hide();

            chestCardViewsPool.PutView(currentCard);

            CardsLeftToShow--;
            currentCard = null;
        }
    }

    public void ShowNextCard()
    {
        // A card still on screen blocks the next one, so callers hide it first.
        if (currentCard == null && cardsToShow.Count > 0)
        {
            currentCard = cardsToShow.Dequeue();
            currentCard.BringIn();

            // Shifting only when cards remain keeps Peek off an empty queue.
            if (cardsToShow.Count > 0)
            {
                ShiftCards();
            }
        }
    }

    public bool IsCurrentCardInProgress()
    {
        if (currentCard != null)
        {
            return currentCard.IsInProgress;
        }
        return false;
    }

    /// <summary>
    /// Expects a current card, because the field is used without a null check.
    /// </summary>
    public void SpeedUp()
    {
        currentCard.SpeedUp();
    }

    private void PlaceCards()
    {
        int cardsCount = itemViews.Count;
        var cardPosition = left.localPosition;
        // Gives the spacing between neighbours. With Medium (0.16) and 5 cards, left.x is -0.16
        // and right.x is 0.16, so cardWidth is -0.32 / 4 = -0.08, and subtracting it puts the
        // cards at x = -0.16, -0.08, 0, 0.08, 0.16.
        var cardWidth = (left.localPosition.x - right.localPosition.x) / (cardsCount - 1);

        foreach (var card in itemViews)
        {
            card.transform.parent = cardsRoot;
            card.transform.localPosition = cardPosition;
            card.transform.localRotation = Quaternion.identity;
            cardPosition -= new Vector3(cardWidth, 0, 0);

            card.InitialLoop();
        }
    }

    private void SetupCardsDeckSize(ChestView.ChestSize chestSize)
    {
        var newBordersOffset = bordersOffset[chestSize];
        left.localPosition = new Vector3(-newBordersOffset, left.localPosition.y, left.localPosition.z);
        right.localPosition = new Vector3(newBordersOffset, right.localPosition.y, right.localPosition.z);
    }

    private void ShiftCards()
    {
        // Offset from the next card to the right anchor in world space; moving every queued card
        // by its negative lands that card on the anchor and keeps the spacing of the others.
        var shiftVector = cardsToShow.Peek().transform.position - right.position;

        foreach (var card in cardsToShow)
        {
            iTween.MoveTo(card.gameObject, card.transform.position - shiftVector, SHIFT_TIME);
        }
    }
}
