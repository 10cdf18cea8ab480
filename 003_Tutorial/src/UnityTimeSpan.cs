/*
 * Holds a duration as a number plus a unit, so it can be serialized and edited in the Inspector.
 * ToTimeSpan converts it according to the stored unit. Implicit operators convert both ways; a
 * TimeSpan is always stored as Ticks.
 */
using System;
using UnityEngine;

[System.Serializable]
public struct UnityTimeSpan
{
    public enum TimeSpanEditorSerializationFormat
    {
        /// <summary>
        /// The first member is 1, so a default-initialized struct has format 0. ToTimeSpan maps
        /// that to TimeSpan.Zero through its default branch.
        /// </summary>
        TotalMiliseconds = 1,
        TotalSeconds,
        TotalMinutes,
        TotalHours,
        TotalDays,
        Ticks
    }

    [SerializeField]
    private TimeSpanEditorSerializationFormat serializationFormat;
    [SerializeField]
    private double value;

    public UnityTimeSpan(TimeSpanEditorSerializationFormat serializationFormat, double value)
        : this()
    {
        this.serializationFormat = serializationFormat;
        this.value = value;
    }

    public UnityTimeSpan(TimeSpan timeSpan)
        : this(TimeSpanEditorSerializationFormat.Ticks, timeSpan.Ticks)
    {
    }

    public static UnityTimeSpan Zero
    {
        get { return new UnityTimeSpan(TimeSpanEditorSerializationFormat.Ticks, 0); }
    }

    public static UnityTimeSpan MinValue
    {
        get { return TimeSpan.MinValue; }
    }

    public static UnityTimeSpan MaxValue
    {
        get { return TimeSpan.MaxValue; }
    }

    public TimeSpanEditorSerializationFormat SerializationFormat
    {
        get { return this.serializationFormat; }
    }

    public double Value
    {
        get { return this.value; }
    }

    public static implicit operator TimeSpan(UnityTimeSpan timeSpan)
    {
        return timeSpan.ToTimeSpan();
    }

    public static implicit operator UnityTimeSpan(TimeSpan timeSpan)
    {
        return new UnityTimeSpan(timeSpan);
    }

    public TimeSpan ToTimeSpan()
    {
        switch (this.serializationFormat)
        {
            case TimeSpanEditorSerializationFormat.Ticks:
                // Casting to long is avoided at the top end: values at or above long.MaxValue,
                // including a stored TimeSpan.MaxValue, which rounds up as a double, map to
                // TimeSpan.MaxValue.
                return this.value >= long.MaxValue ? TimeSpan.MaxValue : TimeSpan.FromTicks((long)this.value);

            case TimeSpanEditorSerializationFormat.TotalDays:
                return TimeSpan.FromDays(this.value);

            case TimeSpanEditorSerializationFormat.TotalHours:
                return TimeSpan.FromHours(this.value);

            case TimeSpanEditorSerializationFormat.TotalMiliseconds:
                return TimeSpan.FromMilliseconds(this.value);

            case TimeSpanEditorSerializationFormat.TotalSeconds:
                return TimeSpan.FromSeconds(this.value);

            case TimeSpanEditorSerializationFormat.TotalMinutes:
                // For example, (TotalMinutes, 1.5) gives 90 seconds. The FromX methods throw
                // OverflowException when the result falls outside the TimeSpan range.
                return TimeSpan.FromMinutes(this.value);

            default:
                return TimeSpan.Zero;
        }
    }
}
