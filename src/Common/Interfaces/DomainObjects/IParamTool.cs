/*
 * Dictionary-like keyed access: keys, values, indexer, membership test, count and enumeration.
 */
using System.Collections.Generic;

namespace Common.Interfaces.DomainObjects
{
    public interface IParamTool<TKey, TValue> : System.Collections.IEnumerable
    {
        ICollection<TKey> Keys { get; }
        ICollection<TValue> Values { get; }
        TValue this[TKey key] { get; set; }
        bool ContainsKey(TKey key);
        int Count { get; }
    }
}
