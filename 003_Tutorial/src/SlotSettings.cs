/*
 * Serializable index and priority for a soldier slot, read-only at runtime; both are -1 unless set
 * in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class SlotSettings
{

    [SerializeField]
    private int index = -1;

    [SerializeField]
    private int priority = -1;

    public int Index
    {
        get
        {
            return index;
        }
    }

    public int Priority
    {
        get
        {
            return priority;
        }
    }
}
