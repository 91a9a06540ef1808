using System.Collections.Concurrent;
using System.IO;

namespace ObriLin.Core.CacheProvider
{
    /// <summary>
    /// The cache that keeps every resource's bytes in memory after its first read. Each Get hands
    /// out a new stream over the stored bytes, so callers may read and dispose it freely.
    /// </summary>
    public class ResourceCacheProviderInMemory : IResourceCacheProvider
    {
        private readonly ConcurrentDictionary<string, byte[]> cache = new ConcurrentDictionary<string, byte[]>();

        public bool Has(string resourceNamespace, string locale) => cache.ContainsKey(Key(resourceNamespace, locale));

        public Stream Get(string resourceNamespace, string locale)
        {
            return cache.TryGetValue(Key(resourceNamespace, locale), out var bytes) ? new MemoryStream(bytes, false) : null;
        }

        /// <summary>
        /// Reads the stream from its start to its end; the callers rewind it afterwards.
        /// </summary>
        public void Cache(string resourceNamespace, string locale, Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                cache[Key(resourceNamespace, locale)] = copy.ToArray();
            }
        }

        public void ClearCache()
        {
            cache.Clear();
        }

        private static string Key(string resourceNamespace, string locale) => resourceNamespace + "|" + locale;
    }
}
