// Stand-in for the TinyCache library, which no package registry serves: only the members this
// program calls, handing the storage on to Microsoft.Extensions.Caching.Memory. An entry is
// stored when its value is set.
using System;
using Ms = Microsoft.Extensions.Caching.Memory;

namespace TinyCache
{
    public class MemoryCacheOptions
    {
    }

    public interface IMemoryCache
    {
        CacheEntry CreateEntry(object key);

        bool TryGetValue(object key, out object value);
    }

    public class CacheEntry
    {
        internal CacheEntry(Ms.IMemoryCache store, object key)
        {
            Store = store;
            Key = key;
        }

        internal Ms.IMemoryCache Store { get; }

        public object Key { get; }

        public object Value { get; internal set; }

        public TimeSpan? AbsoluteExpirationRelativeToNow { get; internal set; }
    }

    public class MemoryCache : IMemoryCache
    {
        private readonly Ms.MemoryCache store = new Ms.MemoryCache(new Ms.MemoryCacheOptions());

        public MemoryCache(MemoryCacheOptions options)
        {
        }

        public CacheEntry CreateEntry(object key) => new CacheEntry(store, key);

        public bool TryGetValue(object key, out object value) => store.TryGetValue(key, out value);
    }
}

namespace TinyCache.Extensions
{
    public static class CacheExtensions
    {
        public static CacheEntry SetAbsoluteExpiration(this CacheEntry entry, TimeSpan relative)
        {
            entry.AbsoluteExpirationRelativeToNow = relative;
            return entry;
        }

        public static CacheEntry SetValue(this CacheEntry entry, object value)
        {
            entry.Value = value;
            var options = new Ms.MemoryCacheEntryOptions { AbsoluteExpirationRelativeToNow = entry.AbsoluteExpirationRelativeToNow };
            Ms.CacheExtensions.Set(entry.Store, entry.Key, value, options);
            return entry;
        }

        public static T GetOrCreate<T>(this IMemoryCache cache, object key, Action<CacheEntry> factory)
        {
            if (cache.TryGetValue(key, out object found))
                return (T)found;

            var entry = cache.CreateEntry(key);
            factory(entry);
            return (T)entry.Value;
        }
    }
}
