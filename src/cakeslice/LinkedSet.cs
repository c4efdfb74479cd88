/*
 * An ordered set: each new item goes to the front of a linked list, and its node is stored in a
 * dictionary. Add, Remove and Contains therefore run in constant time, and enumeration goes from
 * newest to oldest. The two public fields must change together, so they should only be edited
 * through these methods.
 */
using System.Collections.Generic;
using UnityEngine;

namespace cakeslice
{
  public class LinkedSet<T> : IEnumerable<T>
  {
    public LinkedList<T> list = new LinkedList<T>();
    public Dictionary<T, LinkedListNode<T>> dictionary = new Dictionary<T, LinkedListNode<T>>();

    /// <summary>
    /// A duplicate returns false and leaves the existing item where it is; it is not moved to the
    /// front.
    /// </summary>
    public bool Add(T t)
    {
      if (dictionary.ContainsKey(t))
        return false;
      else
        dictionary[t] = list.AddFirst(t);

      return true;
    }

    /// <summary>
    /// The stored node lets the list remove the item without searching for it.
    /// </summary>
    public bool Remove(T t)
    {
      if (!dictionary.ContainsKey(t))
        return false;
      else
      {
        list.Remove(dictionary[t]);
        dictionary.Remove(t);
        return true;
      }
    }

    public void Clear()
    {
      dictionary.Clear();
      list.Clear();
    }

    public bool Contains(T t)
    {
      return dictionary.ContainsKey(t);
    }

    public int Count => list.Count;

    public IEnumerator<T> GetEnumerator()
    {
      return list.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return list.GetEnumerator();
    }
  }
}
