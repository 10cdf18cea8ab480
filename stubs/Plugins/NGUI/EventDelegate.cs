// Stand-in for NGUI: EventDelegate, a callback in a widget's or tween's list of listeners.
using System.Collections.Generic;

/// <summary>
/// A callback kept in a list of listeners (a toggle's onChange, a tween's onFinished...): lists are
/// filled with Set or Add and run with Execute.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Runs the callback; false when there is none.</summary>
    internal bool Execute()
    {
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        var other = obj as EventDelegate;
        if (other != null)
        {
            return ReferenceEquals(this, other) || (mCallback != null && mCallback.Equals(other.mCallback));
        }
        var callback = obj as Callback;
        return callback != null && callback.Equals(mCallback);
    }

    public override int GetHashCode()
    {
        return mCallback != null ? mCallback.GetHashCode() : 0;
    }

    /// <summary>Runs every delegate of the list in order (on a copy, so a callback may change the list).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>Makes the callback the list's only delegate.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        Set(list, del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    /// <summary>Adds the callback to the list, unless it is there already.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.Equals(callback))
            {
                return existing;
            }
        }
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (!list.Contains(del))
        {
            list.Add(del);
        }
    }
}
