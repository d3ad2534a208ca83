/*
 * Keeps a list of observers for each notification type, each either permanent or once-only. Add
 * ignores an observer that is already in the type's list, and RemoveObserver drops it.
 * NotifyAnObserver calls the list with one data object, removing the once-only entries before any
 * observer runs.
 */
using System.Collections.Generic;

/// <summary>
/// Base of the game's models: observers registered by notification type.
/// </summary>
public class Model : IModel
{
    private class Entry
    {
        public NotificationObserver observer;
        public bool once;
    }

    private Dictionary<string, List<Entry>> mObservers = new Dictionary<string, List<Entry>>();

    public Model()
    {
    }

    public void AddObserver(string type, NotificationObserver observer)
    {
        Add(type, observer, false);
    }

    /// <summary>
    /// The observer runs on the next notification of this type and is then removed.
    /// </summary>
    public void AddOnceObserver(string type, NotificationObserver observer)
    {
        Add(type, observer, true);
    }

    public void RemoveObserver(string type, NotificationObserver observer)
    {
        List<Entry> list;
        if (mObservers.TryGetValue(type, out list))
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                // Delegates compare equal when they share a method and target, so a newly made
                // delegate for the same handler still matches. Walking backwards keeps RemoveAt
                // from skipping entries.
                if (list[i].observer == observer)
                {
                    list.RemoveAt(i);
                }
            }
        }
    }

    public bool HasObserver(string type)
    {
        List<Entry> list;
        return mObservers.TryGetValue(type, out list) && list.Count > 0;
    }

    public void NotifyAnObserver(string type, object data = null)
    {
        List<Entry> list;
        if (!mObservers.TryGetValue(type, out list) || list.Count == 0)
        {
            return;
        }
        // Observers may add or remove observers while they run, so a copy is walked.
        Entry[] entries = list.ToArray();
        // Once-only entries leave the list before any observer runs, so one that re-adds itself
        // during its call stays registered for the next notification.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].once)
            {
                list.RemoveAt(i);
            }
        }
        foreach (Entry entry in entries)
        {
            // A permanent entry that an earlier observer removed during this walk is skipped,
            // while once-only entries in the copy always run. Observers added during the walk wait
            // for the next notification.
            if (entry.once || list.Contains(entry))
            {
                entry.observer(data);
            }
        }
    }

    private void Add(string type, NotificationObserver observer, bool once)
    {
        List<Entry> list;
        if (!mObservers.TryGetValue(type, out list))
        {
            list = new List<Entry>();
            mObservers[type] = list;
        }
        foreach (Entry entry in list)
        {
            if (entry.observer == observer)
            {
                return;
            }
        }
        Entry added = new Entry();
        added.observer = observer;
        added.once = once;
        list.Add(added);
    }
}
