using System.IO;

namespace ObriLin.Core.CacheProvider
{
    /// <summary>
    /// The cache that keeps nothing: every resource is read again each time it is asked for.
    /// </summary>
    public class ResourceCacheProviderNone : IResourceCacheProvider
    {
        public bool Has(string resourceNamespace, string locale) => false;

        public Stream Get(string resourceNamespace, string locale) => null;

        public void Cache(string resourceNamespace, string locale, Stream stream)
        {
        }

        public void ClearCache()
        {
        }
    }
}
