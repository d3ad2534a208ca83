using System;
using System.Collections;
using System.Collections.Generic;

public enum ListChange
{
    Add,
    Remove,
    Update,
    Reset,
}

/// <summary>
/// The data of a list on screen: an ArrayList that tells Changed (kind, first index, count) about
/// every change, so the rows that show it can follow.
/// </summary>
public class ListCollection : ArrayList
{
    public event Action<ListChange, int, int> Changed;

    public ListCollection()
    {
    }

    public ListCollection(ICollection list) : base(list)
    {
    }

    public override int Add(object value)
    {
        int index = base.Add(value);
        Notify(ListChange.Add, index, 1);
        return index;
    }

    // AddRange comes here too.
    public override void InsertRange(int index, ICollection c)
    {
        base.InsertRange(index, c);
        Notify(ListChange.Add, index, c.Count);
    }

    // Remove comes here too.
    public override void RemoveAt(int index)
    {
        base.RemoveAt(index);
        Notify(ListChange.Remove, index, 1);
    }

    public override void Clear()
    {
        base.Clear();
        Notify(ListChange.Reset, 0, 0);
    }

    // Sort() and Sort(comparer) come here too.
    public override void Sort(int index, int count, IComparer comparer)
    {
        base.Sort(index, count, comparer);
        Notify(ListChange.Reset, 0, 0);
    }

    public void Sort(Comparison<object> comparison)
    {
        Sort(Comparer<object>.Create(comparison));
    }

    // Reverse() comes here too.
    public override void Reverse(int index, int count)
    {
        base.Reverse(index, count);
        Notify(ListChange.Reset, 0, 0);
    }

    /// <summary>
    /// Tells the rows that this item changed in place.
    /// </summary>
    public void UpdateItem(object item)
    {
        int index = IndexOf(item);
        if (index >= 0)
        {
            Notify(ListChange.Update, index, 1);
        }
    }

    private void Notify(ListChange kind, int index, int count)
    {
        if (Changed != null)
        {
            Changed(kind, index, count);
        }
    }
}
