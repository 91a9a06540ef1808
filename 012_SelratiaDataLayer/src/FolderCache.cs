/*
 * Keeps one process-wide folder tree per folder type, each with a marker Guid. FolderDO stores a
 * tree after loading it. It reuses the tree only while that marker equals the one in the Status
 * table, which GetAllDatabaseGuids and GetDatabaseGuid read through StatusDO. Init empties the
 * cache when the user group list differs from the one the trees were loaded for. Trees and markers
 * are read and replaced under one lock, so the two dictionaries change together.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;

namespace Selratia.DataLayer
{
    /// <summary>
    /// Improve loading performance by caching the result of the usp_Select_Folder_ByType_ByColibriUserGroup
    /// procedure per folder type.
    /// </summary>
    public class FolderCache : CacheBase
    {
        /// <summary>
        /// Created lazily by Instance and then shared by every caller.
        /// </summary>
        private static FolderCache instance;
        /// <summary>
        /// Group list the current entries belong to; null after ClearCache, so the next Init with
        /// any non-null list clears again.
        /// </summary>
        private string cacheUserGroupList;
        private readonly object cacheLock = new object();
        private MDictionary<FolderType.FolderTypeEnum, FolderDS> cache;
        private Dictionary<FolderType.FolderTypeEnum, Guid> modificationGuid;

        private FolderCache()
        {
        }

        public static FolderCache Instance
        {
            get
            {
                // The outer test skips the lock once the instance exists; the inner test stops two
                // racing threads from each constructing one.
                if (instance == null)
                    lock (typeof(FolderCache))
                    {
                        if (instance == null)
                            instance = new FolderCache();
                    }

                return instance;
            }
        }

        public void ClearCache()
        {
            Clear(null);
        }

        private void Clear(string userGroupList)
        {
            lock (cacheLock)
            {
                cache = new MDictionary<FolderType.FolderTypeEnum, FolderDS>(null);

                // Reset under cacheLock, so a concurrent PutFolderDs or GetCacheGuid sees the
                // markers change together with the cache.
                modificationGuid = new Dictionary<FolderType.FolderTypeEnum, Guid>();
            }

            cacheUserGroupList = userGroupList;
        }

        public void Init(string userGroupList)
        {
            // Example: after filling for list A, Init(A) keeps every entry, while Init(B) empties
            // trees and markers and records B.
            if (userGroupList != cacheUserGroupList)
                Clear(userGroupList);
        }

        /// <summary>
        /// Gibt die gecachte Foldertree liste zurück
        /// </summary>
        public FolderDS GetFolderDs(FolderType folderType)
        {
            lock (cacheLock)
            {
                // FolderDO treats a null result as no cached tree for that type.
                return cache.Get(folderType.Enum);
            }
        }

        /// <summary>
        /// Setze einen Foldertree
        /// </summary>
        public void PutFolderDs(FolderType folderType, Guid guid, FolderDS foldersDs)
        {
            lock (cacheLock)
            {
                // Stores a DataSet Copy, so later edits to the caller's dataset do not change the
                // cached tree.
                cache[folderType.Enum] = (FolderDS) foldersDs.Copy();
                modificationGuid[folderType.Enum] = guid;
            }
        }

        public Guid GetCacheGuid(FolderType folderType)
        {
            lock (cacheLock)
            {
                if (modificationGuid.TryGetValue(folderType.Enum, out Guid g))
                {
                    return g;
                }
            }

            // A type without a marker gets a fresh sequential Guid, which will not match a stored
            // database marker, so the caller reloads.
            return SequentialGuidCreator.NewGuid();
        }

        public IDictionary<FolderType.FolderTypeEnum, Guid> GetAllDatabaseGuids()
        {
            var statusDs = new StatusDS();
            using (StatusDO statusDo = new StatusDO())
            {
                statusDo.GetAllStatus(statusDs);
            }
            
            IDictionary<FolderType.FolderTypeEnum, Guid>  result = new Dictionary<FolderType.FolderTypeEnum, Guid>( );
            // Rows whose key FromFolderCacheKey maps to Unknown are skipped, so the result can
            // lack types; FolderDO then asks GetDatabaseGuid for each missing one.
            foreach (StatusDS.StatusRow s in statusDs.Status)
            {
                FolderType ft = FolderType.FromFolderCacheKey(s.StatusKey);
                if(FolderType.Unknown!=ft)
                {
                    Guid g = StringToGuid(s.StatusValue);
                    result[ft.Enum] = g;
                }
            }

            return result;
        }

        public Guid GetDatabaseGuid(FolderType folderType)
        {
            var statusDs = new StatusDS();
            using (StatusDO statusDo = new StatusDO())
            {
                statusDo.GetStatusByKey(statusDs, folderType.FolderCacheStatusGuid);
            }

            // Reads only the status row under the type's FolderCacheStatusGuid key and converts it
            // with GuidFromStatusValue from CacheBase.
            return GuidFromStatusValue(statusDs);
        }
    }
}
