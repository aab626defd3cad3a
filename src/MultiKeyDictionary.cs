/*
 * Two-level dictionary: the indexer creates an empty inner dictionary for a missing outer key, and
 * the two-key ContainsKey returns false when the outer key is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>> {
  public new Dictionary<T2, T3> this[T1 key] {
    get {
      if (!ContainsKey(key))
        this.Add(key, new Dictionary<T2, T3>());

      Dictionary<T2, T3> value;
      TryGetValue(key, out value);
      return value;
    }
  }

  public bool ContainsKey(T1 key1, T2 key2) {
    Dictionary<T2, T3> value;
    TryGetValue(key1, out value);

    if (value == null)
      return false;

    return value.ContainsKey(key2);
  }
}
