/*
 * Caches ColorantSetDS copies per colorant set and user group in one process-wide instance. Every
 * read first loads the COLORANTSET_CHANGE status value as a Guid. If that Guid differs from the
 * one stored at the last clear, the whole dictionary is discarded, so any change to that status
 * invalidates all entries. When the status is missing or unparsable, a fresh Guid comes back each
 * time, so every read empties the cache.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Framework.Collections;

namespace Selratia.DataLayer
{
    public class ColorantSetCache : CacheBase
    {
        // singleton pattern
        // private default constructor
        private ColorantSetCache()
        {
        }

        private static ColorantSetCache instance;
        public static ColorantSetCache Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (typeof(ColorantSetCache))
                    {
                        if (instance == null)
                            instance = new ColorantSetCache();
                    }
                }
                return instance;
            }
        }
        // end singleton


        private Guid cacheGuid;
        private readonly object cacheLock = new object();
        MDictionary<long, ColorantSetDS> cache = new MDictionary<long, ColorantSetDS>(null);
        
        public void ClearCache()
        {
            this.Clear();
        }
        protected void Clear()
        {
            lock (this.cacheLock)
            {
                // Swaps in a new dictionary rather than emptying it.
                this.cache = new MDictionary<long, ColorantSetDS>(null);
                this.cacheGuid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            }
        }
        public void Init()
        {
            Clear();
        }
        private static long MakeKey(Guid colorantSetOid, Guid userGroupOid)
        {
            // Only the hash codes are combined. With hashes 1 and -1 the key is 4294967296 + (-1)
            // = 4294967295, because the negative low part is sign-extended. Pairs whose Guids have
            // equal hash codes share one entry.
            return (((long)colorantSetOid.GetHashCode()) << 32) +  userGroupOid.GetHashCode();
        }
        public ColorantSetDS GetColorantSetDs(Guid colorantSetOid, Guid userGroupOid)
        {
            Guid statusGuid = this.GetDatabaseGuid();
            if (statusGuid != this.cacheGuid)
            {
                this.Clear();
                // Clear stored a new random Guid. Replacing it with the status value makes the
                // next read match and keep the cache.
                this.cacheGuid = statusGuid;
            }


            var key = ColorantSetCache.MakeKey(colorantSetOid, userGroupOid);
            ColorantSetDS value;
            lock (this.cacheLock)
            {
                value = this.cache.Get(key);
            }
            // Returns the cached instance itself, not a copy, so changes made by the caller reach
            // later readers.
            return value;
        }
        public void PutColorantSetDs(Guid colorantSetOid, Guid userGroupOid, ColorantSetDS colorantSetDs)
        {
            var key = ColorantSetCache.MakeKey(colorantSetOid, userGroupOid);
            lock (this.cacheLock)
            {
                // Stores a copy, so later edits to the caller's dataset do not alter the cached
                // one.
                this.cache[key] = (ColorantSetDS)colorantSetDs.Copy();
            }
        }

        private Guid GetDatabaseGuid()
        {
            var statusDs = new StatusDS();
            using (var statusDo = new StatusDO())
            {
                statusDo.GetStatusByKey(statusDs, STATUS.COLORANTSET_CHANGE);
            }
            return GuidFromStatusValue(statusDs);
        }
    }
}
