using System;
using System.Collections.Concurrent;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro
{
    /// <summary>
    /// Databrowser entries may rely on the prismapro product names. 
    /// To avoid duplicates and to get an overview about comcolor product entries from colibri
    /// we store the data in a dictionary.
    /// </summary>
    public class PrismaProDataCache : IDisposable
    {
        private readonly ConcurrentDictionary<string, string> productCodeCache;

        public PrismaProDataCache()
        {
            productCodeCache = new ConcurrentDictionary<string, string>();
        }

        /// <summary>
        /// Codes are built from the first character of the name plus the entry count at call time,
        /// e.g. "Alkyd" with 3 cached entries becomes "A3". An empty name throws when its first
        /// character is read.
        /// </summary>
        public string GetPrismaProProductCode(string colibriProductName)
        {
            var idBase = productCodeCache.Count;
            string GetProductIdentifier(string code) => $"{code[0]}{idBase++}";
            // GetOrAdd keeps the first code stored for a name; under concurrent calls two new
            // names can get the same number.
            return productCodeCache.GetOrAdd(colibriProductName, GetProductIdentifier);
        }

        public void Dispose()
        {
            productCodeCache.Clear();
        }
    }
}
