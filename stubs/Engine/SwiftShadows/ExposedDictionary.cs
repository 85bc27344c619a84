// Stand-in for Swift Shadows' ExposedDictionary (LostPolygon.SwiftShadows.Internal): a dictionary with a custom key comparer.
using System.Collections.Generic;

namespace LostPolygon.SwiftShadows.Internal
{
    public class ExposedDictionary<TKey, TValue>
    {
        readonly Dictionary<TKey, TValue> map;

        public ExposedDictionary(IEqualityComparer<TKey> comparer) { map = new Dictionary<TKey, TValue>(comparer); }

        public bool TryGetValue(TKey key, out TValue value) { return map.TryGetValue(key, out value); }
        public void Add(TKey key, TValue value) { map.Add(key, value); }
        public void Clear() { map.Clear(); }
    }
}
