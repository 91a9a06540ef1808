/*
 * Stores resource streams keyed by resource namespace and locale, with lookup and clearing.
 */
using System.IO;

namespace ObriLin.Core.CacheProvider
{
    public interface IResourceCacheProvider
    {
        bool Has(string resourceNamespace, string locale);
        Stream Get(string resourceNamespace, string locale);
        void Cache(string resourceNamespace, string locale, Stream stream);
        void ClearCache();
    }
}
