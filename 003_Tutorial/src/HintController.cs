/*
 * Pools and launches world-space hints. ShowHint takes a hint from the queue or instantiates the
 * prefab, and moves it under the active parent. It then configures the label and the flight
 * spread, and calls Show with a delay that grows with the number of active hints bound to the same
 * transform. On ShowFinished the controller unsubscribes, drops the hint from the active list and
 * parks it under the pool pivot. Initialize deactivates the pool pivot, so parked hints stay
 * hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class HintController : Singleton<HintController>
{
    [Tooltip("Parent for hint objects, which are not currently visible.")]
    [SerializeField]
    private Transform poolPivot;

    [Tooltip("Parent for hint objects, which are currently visible.")]
    [SerializeField]
    private Transform activeHintsParent;

    [Tooltip("Prefab of the hint.")]
    [SerializeField]
    private GameObject hintPrefab;

    private List<Hint> activeHintsList;
    private Queue<Hint> hintsPool;

    [Tooltip("Default scale of hints, controlled by this hint controller.")]
    [SerializeField]
    private float hintScale = 1f;

    [Tooltip("Default delay between showing of two hints.")]
    [SerializeField]
    private float defaultDelayBetweenHints = 0.2f;

    public HintController()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        this.Initialize();
    } 

    private void OnDisable()
    {
        foreach (Hint hint in this.hintsPool)
        {
            Destroy(hint);
        }

        this.hintsPool.Clear();
    }

    public void ShowHint(Transform boundTransform, string message, Color color, float showingTime, string spriteName = null, float scaleModifier = 1f)
    {
        var hint = this.GetHint();
        this.SetupHintGameObject(hint, boundTransform.position);
        this.SetupHintView(hint, message, color, spriteName);
        this.SetupHintFlightBehaviour(hint, boundTransform);
        // This counts only other hints on this transform. The new hint is already in the list, but
        // its BoundTransform is null until Show assigns it.
        int activeHintsCount = this.GetActiveHintsCount(boundTransform);
        float showingDelay = this.GetHintShowingDelay(activeHintsCount);
        hint.Show(boundTransform, showingDelay, showingTime, scaleModifier);
    }

    private void Initialize()
    {
        // Inactive children are included, so hints placed under the pool pivot in the scene seed
        // the queue and get the configured scale.
        var hints = this.poolPivot.GetComponentsInChildren<Hint>(true);
        foreach (Hint hint in hints)
        {
            hint.transform.localScale = new Vector3(this.hintScale, this.hintScale, 1f);
        }

        this.hintsPool = new Queue<Hint>(hints);
        this.activeHintsList = new List<Hint>(this.hintsPool.Count);
        this.poolPivot.gameObject.SetActive(false);
    }

    private Hint GetHint()
    {
        // An empty pool falls back to instantiating the prefab, so the pool grows to the peak
        // number of hints shown at once.
        Hint hint = this.hintsPool.Count > 0 ? this.hintsPool.Dequeue() : this.CreateHint();
        return hint;
    }

    private Hint CreateHint()
    {
        GameObject hintGameObject = GameObject.Instantiate(this.hintPrefab);
        hintGameObject.transform.parent = this.poolPivot;
        hintGameObject.transform.localScale = new Vector3(this.hintScale, this.hintScale, 1f);
        Hint hint = hintGameObject.GetComponent<Hint>();
        return hint;
    }

    private void SetupHintView(Hint hint, string message, Color color, string spriteName)
    {
        hint.ShowFinished += this.Hint_ShowFinished;
        hint.Setup(message, color, spriteName);
    }

    private void SetupHintFlightBehaviour(Hint hint, Transform boundTransform)
    {
        LinearFlightBehaviour linearFlightBehaviour;
        // GetComponent is used when FlightBehaviour has not been set yet. The cast requires the
        // hint's flight component to be a LinearFlightBehaviour.
        if(hint.FlightBehaviour == null)
        {
            linearFlightBehaviour = hint.GetComponent<LinearFlightBehaviour>();
        }
        else
        {
            linearFlightBehaviour = (LinearFlightBehaviour)hint.FlightBehaviour;
        }
        int activeHintsCount = this.GetActiveHintsCount(boundTransform);
        float dispersionRadius = this.GetHintsDispersionRadius(activeHintsCount);
        linearFlightBehaviour.SetDispersionRadius(dispersionRadius);
    }

    private float GetHintShowingDelay(int activeHintsCount)
    {
        // This is a linear stagger. With the default 0.2 s, a hint whose transform already has two
        // active hints waits 0.4 s.
        return activeHintsCount * this.defaultDelayBetweenHints;
    }

    private float GetHintsDispersionRadius(int activeHintsCount)
    {
        if(activeHintsCount >= 1)
        {
            // This is acosh(n) times 0.25 plus 0.35. One other hint gives 0.35. Two give ln(2 +
            // √3) ≈ 1.317, so 0.25 × 1.317 + 0.35 ≈ 0.68. Growth slows as n rises.
            return (Mathf.Log(activeHintsCount + Mathf.Sqrt((activeHintsCount * activeHintsCount) - 1)) * 0.25f) + 0.35f;
        }      
        return 0f;
    }

    private int GetActiveHintsCount(Transform boundTransform)
    {
        return this.activeHintsList.Count(hint => hint.BoundTransform == boundTransform);
    }

    private void SetupHintGameObject(Hint hint, Vector3 position)
    {
        this.activeHintsList.Add(hint);
        hint.transform.position = position;
        hint.transform.parent = this.activeHintsParent;
    }

    private void ReturnHintToPool(Hint hint)
    {
        // Resets parent, position and scale, so a later GetHint receives the same state as a
        // freshly created hint.
        this.activeHintsList.Remove(hint);
        hint.transform.parent = this.poolPivot;
        hint.transform.localPosition = Vector3.zero;
        hint.transform.localScale = new Vector3(this.hintScale, this.hintScale, 1f);
        this.hintsPool.Enqueue(hint);
    }

    private void Hint_ShowFinished(Hint hint)
    {
        // This pairs with the subscription in SetupHintView, so a reused hint calls this handler
        // once per show instead of once per past show.
        hint.ShowFinished -= this.Hint_ShowFinished;
        this.ReturnHintToPool(hint);
    }
}
