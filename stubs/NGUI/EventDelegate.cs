// Stand-in for NGUI's EventDelegate (the NGUI library is not here): a callback in a button's or a
// tween's list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;
    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            del.Execute();
            if (del.oneShot) list.Remove(del);
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        return Add(list, callback);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    /// <summary>
    /// A callback already in the list is added again here; NGUI's Add returns the existing entry
    /// instead.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }
}
