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
            list.RemoveAll(e => e.observer == observer);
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
        list.RemoveAll(e => e.once);
        foreach (Entry entry in entries)
        {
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
        if (!list.Exists(e => e.observer == observer))
        {
            list.Add(new Entry { observer = observer, once = once });
        }
    }
}
