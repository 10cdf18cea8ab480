/*
 * Pools NGUI hints, launches them, and keeps rising hints from overlapping hints that have already
 * settled. ShowHint takes a hint from the object pool, parents it under the active parent and
 * calls Show, and ShowFinished returns it to the pool. While more than one hint is active, Update
 * looks for a moving hint near its final height. It then attaches a settled hint to that moving
 * hint, so the rising hint carries the settled one upward.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class UIHintController : Singleton<UIHintController>
{
    private const float DEFAULT_SHOWING_TIME = 0.5f;
    private const float DELAY_BETWEEN_HINTS = 0.2f;
    private const float HINT_SCALE = 1f;
    private const int DEFAULT_FONT_SIZE = 80;
    private const float APPEARING_TIME = .4f;
    private const float DISAPPEARING_TIME = 3.5f;

    [SerializeField]
    private Transform poolPivot;
    [SerializeField]
    private Transform activeHintsParent;
    [SerializeField]
    private Transform defaultHintBoundPivot;
    [SerializeField]
    private float minOffsetBetweenHints = 120f;
    [SerializeField]
    private float finalHintHeighOffset = 700f;
    [SerializeField]
    private UIHint hintPrefab;

    private List<UIHint> activeHints;
    private ObjectPool<UIHint> hintsPool;

    protected override void Awake()
    {
        base.Awake();
        this.Initialize();
    }
    
    private void Update()
    {
        if (this.activeHints.Count > 1)
        {
            this.EnsureHintsSynchronousMovement();  
        }
    }

    public void ShowHint(string message, Color color)
    {
        // Uses the default pivot, the serialized 700 rise and 120 spacing, and a 0.5 s showing
        // time.
        ShowHint(this.defaultHintBoundPivot.position, message, color, this.finalHintHeighOffset, this.minOffsetBetweenHints, DEFAULT_FONT_SIZE, APPEARING_TIME, DISAPPEARING_TIME, DEFAULT_SHOWING_TIME);
    }

    public void ShowHint(string message, Color color, Vector3 hintPosition, int fontSize = DEFAULT_FONT_SIZE, float apearingTime = APPEARING_TIME, float disappearingTime = DISAPPEARING_TIME)
    {
        // Positioned hints use a fixed rise of 100 and a spacing of 80, and showingTime keeps its
        // 0.5 s default.
        var hintHeighOffset = 100;
        var offsetBetweenHints = DEFAULT_FONT_SIZE;
        this.ShowHint(hintPosition, message, color, hintHeighOffset, offsetBetweenHints, fontSize, apearingTime, disappearingTime);
    }

    private void ShowHint(Vector3 hintPosition, string message, Color color, float hintHeighOffset, float offsetBetweenHints, int fontSize = DEFAULT_FONT_SIZE, float apearingTime = APPEARING_TIME, float disappearingTime = DISAPPEARING_TIME, float showingTime = DEFAULT_SHOWING_TIME)
    {
        UIHint hint = this.GetHint();
        // Read before PrepareHintToShow adds this hint, so the delay depends only on hints already
        // active.
        float showDelay = this.GetHintShowingDelay();
        this.PrepareHintToShow(hint, message, color, fontSize);
        hint.Show(offsetBetweenHints, hintPosition, hintHeighOffset, showDelay, showingTime, apearingTime, disappearingTime);
    }

    private void Initialize()
    {
        this.hintsPool = new ObjectPool<UIHint>(this.hintPrefab, this.poolPivot);
        this.activeHints = new List<UIHint>();
    }

    private UIHint GetHint()
    {
        UIHint hint = this.hintsPool.GetObject(this.poolPivot);
        hint.transform.localScale = new Vector3(HINT_SCALE, HINT_SCALE, 1f);
        return hint;
    }

    private void EnsureHintsSynchronousMovement()
    {
        // Because highestY starts at 0, a moving hint at or below local y 0 is never chosen.
        var highestY = 0f;
        UIHint highestHint = null;
        var shownHint = 0;
        foreach (var hint in this.activeHints)
        {
            if (hint.IsShown)
            {
                shownHint++;
                continue;
            }

            var y = hint.CachedTransform.localPosition.y;
            // True once the hint is within its own spacing of the final height.
            bool isNearFinalHeight = y + hint.MinOffsetBetweenHints >= hint.FinalHintHeighOffset;
            if (!isNearFinalHeight)
            {
                continue;
            }

            if (y > highestY)
            {
                highestY = y;
                highestHint = hint;
            }
        }

        // Attaching a settled hint adds a child and makes childCount exceed 1, which stops the
        // same hint from adopting another every frame.
        if (highestHint && highestHint.transform.childCount == 1 && shownHint > 0)
        {
            this.MakeHintParentForOtherHints(highestHint);
        }          
    }

    private void MakeHintParentForOtherHints(UIHint hint)
    {
        // After the ascending sort, First is the settled hint with the lowest world y.
        var orderedHints = this.activeHints.Where(h => h.IsShown).OrderBy(h => h.transform.position.y).ToList();
        var topHint = orderedHints.First();

        topHint.transform.parent = hint.transform;
        // The settled hint's local y becomes its spacing, so it rides that distance above the
        // rising hint and keeps its local x.
        topHint.transform.localPosition = new Vector3(topHint.transform.localPosition.x, topHint.MinOffsetBetweenHints, 0f);
    }

    private void PrepareHintToShow(UIHint hint, string message, Color color, int fontSize = DEFAULT_FONT_SIZE)
    {
        hint.transform.parent = this.activeHintsParent;
        this.activeHints.Add(hint);
        hint.ShowFinished += this.Hint_ShowFinished;
        hint.Setup(message, color, fontSize);
    }

    private float GetHintShowingDelay()
    {
        // A flat 0.2 s applies whenever any hint is active, however many there are.
        return this.activeHints.Count > 0 ? DELAY_BETWEEN_HINTS : 0f;
    }

    private void ReturnHintToPool(UIHint hint)
    {
        this.activeHints.Remove(hint);
        this.hintsPool.PutObject(hint);
    }

    private void Hint_ShowFinished(UIHint hint)
    {
        hint.ShowFinished -= this.Hint_ShowFinished;
        this.ReturnHintToPool(hint);
    }
}
