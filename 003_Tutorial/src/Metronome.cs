/*
 * A persistent singleton, hidden in the hierarchy, that raises Tick about once per second of
 * scaled game time, checked every Update.
 */
using System;
using Dranera.Troopers.Unity.Scheduler;
using UnityEngine;

public sealed class Metronome : PersistentGenericSingleton<Metronome>, IMetronome
{
    private const float TICK_TIME = 1f;

    private float lastTimeStamp;

    public float TickIntervalSeconds
    {
        get
        {
            return TICK_TIME;
        }
    }

    public event Action Tick;

    protected override void Awake()
    {
        base.Awake();

        this.lastTimeStamp = Time.time;
        this.gameObject.hideFlags = HideFlags.HideInHierarchy;
    }

    private void Update()
    {
        // The test is strictly greater, and the stamp resets to the current time, so overshoot is
        // dropped. For example, frames at 0.9 s and 1.05 s tick at 1.05 s, and the next tick comes
        // after 2.05 s.
        if (Time.time - this.lastTimeStamp > this.TickIntervalSeconds)
        {
            this.lastTimeStamp = Time.time;
            this.OnTick();
        }
    }

    private void OnTick()
    {
        Action handler = this.Tick;
        if (handler != null)
        {
            handler();
        }
    }
}
