using System.Collections.Generic;

public static class GameExtension
{
    /// <summary>
    /// The value of the key, or the default value when the key is missing.
    /// </summary>
    public static TValue TryGet<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
    {
        TValue value;
        dic.TryGetValue(key, out value);
        return value;
    }

    /// <summary>
    /// The item at the index, or the default value when the index is out of range.
    /// </summary>
    public static T TryGet<T>(this List<T> list, int index)
    {
        if (index < 0 || index >= list.Count)
            return default(T);
        return list[index];
    }
}
