// Stand-in for the NGUI UI library: EventDelegate, the callback entries in a widget's onChange list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Calls the callback; false when there is none.</summary>
    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>Runs every delegate in the list, over a copy so a callback may change the list.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var del in list.ToArray())
        {
            if (del != null) del.Execute();
        }
    }
}
