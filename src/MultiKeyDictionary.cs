/*
 * Two-level dictionary that maps a first key to an inner dictionary of second keys and values.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    new public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading a missing first key creates and stores an empty inner dictionary, so d[a][b]
            // = v works without setup.
            if (!ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> storedValue;
            TryGetValue(key, out storedValue);
            return storedValue;
        }
    }
    
    /// <summary>
    /// Unlike the indexer, this check adds nothing and returns false when the first key is absent.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> storedValue;
        TryGetValue(key1, out storedValue);
        if (storedValue == null)
            return false;
        return storedValue.ContainsKey(key2);
    }
}
