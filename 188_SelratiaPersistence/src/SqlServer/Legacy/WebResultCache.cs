/*
 * Process-wide singleton holding one PerClientCache per client Guid, so that repeated result
 * strings for a client can be replaced by short references. Compress finds or creates the client's
 * cache, marks it used, runs garbage collection when the interval has passed, and delegates
 * without storing the text. The class also supplies the helpers and settings that PerClientCache
 * reads: the whitespace-insensitive hash, the reference prefix, elapsed seconds, the idle timeout
 * and the collection interval. Those two settings are read from configuration, with the constants
 * as defaults. Garbage collection removes clients idle past the timeout, clearing their entries,
 * and asks each remaining client to prune its own.
 */
using System;
using System.Collections.Generic;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class WebResultCache
    {
        /// <summary>
        /// 14400 seconds (four hours) by default.
        /// </summary>
        private const int MAX_CLIENT_IDLE_SECS = 4 * 60 * 60;
        /// <summary>
        /// Public and mutable, and read by PerClientCache at each check, so assigning it changes
        /// limits for all clients at once.
        /// </summary>
        public static int MaxClientIdleSecs;

        public const int MAX_CACHE_ENTRIES_PER_CLIENT = 200;

        /// <summary>
        /// 60 seconds by default.
        /// </summary>
        private const int GARBAGE_COLLECTION_INTERVAL_SECS = 1 * 60;
        public static int GarbageCollectionIntervalSecs;

        /// <summary>
        /// Prefix marking a reference. Hash 123 gives "#-123".
        /// </summary>
        public const string REFERENCE_IDENTIFIER = "#-";

        private static WebResultCache instance;
        
        private readonly IDictionary<Guid, PerClientCache> clients;

        private DateTime lastGarbageCollection;

        /// <summary>
        /// Double-checked locking on the type object creates the instance at most once, even under
        /// concurrent first calls.
        /// </summary>
        public static WebResultCache Instance()
        {
            if (instance == null)
            {
                lock (typeof(WebResultCache))
                {
                    if (instance == null)
                    {
                        instance = new WebResultCache();
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// Configuration is read during type initialization, so settings are fixed at first use
        /// unless the public fields are reassigned later.
        /// </summary>
        static WebResultCache()
        {
            MaxClientIdleSecs = MAX_CLIENT_IDLE_SECS;
            GarbageCollectionIntervalSecs = GARBAGE_COLLECTION_INTERVAL_SECS;

            InitializeDefaultGarbageParameters();
        }

        private static void InitializeDefaultGarbageParameters()
        {
            GarbageCollectionIntervalSecs = GetSettingAsIntFromRoleEnvironmentOrLocal(
                "WebResultCache_GarbageCacheCleanupIntervalSecs", GARBAGE_COLLECTION_INTERVAL_SECS);

            MaxClientIdleSecs = GetSettingAsIntFromRoleEnvironmentOrLocal(
                "WebResultCache_PerClientCacheIdleTimeoutSecs", MAX_CLIENT_IDLE_SECS);
        }

        private static int GetSettingAsIntFromRoleEnvironmentOrLocal(string configurationSettingName, int defaultValue)
        {
            return ServiceLocator.ObjectFactory
                .Create<IConfigurationManager>()
                .GetSettingAsInt(configurationSettingName, defaultValue);
        }

        private WebResultCache()
        {
            clients = new Dictionary<Guid, PerClientCache>();
            lastGarbageCollection = DateTime.UtcNow;
        }

        public static bool IsReference(string testString)
        {
            // Any string beginning with "#-" counts as a reference, including ordinary text. A
            // null argument throws.
            return testString.StartsWith(REFERENCE_IDENTIFIER);
        }
        
        /// <summary>
        /// Each non-whitespace character is weighted by its position among non-whitespace
        /// characters. Example: "a b" gives 'a'*0 + 'b'*1 = 98. Because the first character always
        /// weighs 0, "xb" also hashes to 98.
        /// </summary>
        public static int NoWhiteSpaceHashCode(string testString)
        {
            int hc = 0;

            int posi = 0;
            foreach (char chara in testString)
            {
                if (!Char.IsWhiteSpace(chara))
                {
                    hc += chara * posi;
                    posi++;
                }
            }

            return hc;
        }

        public static int SecondsSince(DateTime dateTime)
        {
            TimeSpan diffSinceLastUsed = DateTime.UtcNow.Subtract(dateTime);

            // Truncated toward zero, so 59.9 seconds counts as 59.
            return (int)diffSinceLastUsed.TotalSeconds;
        }
        
        private PerClientCache GetClientCache(Guid clientId)
        {
            PerClientCache clientCache;

            lock (clients)
            {
                if (!clients.ContainsKey(clientId))
                {
                    // Caches created here are always server-side.
                    clients[clientId] = new PerClientCache(false);
                }
                
                clientCache = clients[clientId];
            }

            // Refreshed after the lock is released, so each lookup counts as client activity.
            clientCache.UpdateLastUsedDateTime();

            if (SecondsSince(lastGarbageCollection) > WebResultCache.GarbageCollectionIntervalSecs)
            {
                GarbageCollect();
            }

            return clientCache;
        }

        private void GarbageCollect()
        {
            // Live caches are collected under the clients lock and pruned after it is released, so
            // per-client locks are never taken while it is held.
            ISet<PerClientCache> activeClientsCaches = new HashSet<PerClientCache>();

            lock (clients)
            {
                ISet<Guid> deadClients = new HashSet<Guid>();
                foreach (var idToClientPair in clients)
                {
                    if (idToClientPair.Value.IsExpired)
                    {
                        deadClients.Add(idToClientPair.Key);
                    }
                    else
                    {
                        activeClientsCaches.Add(idToClientPair.Value);
                    }
                }

                foreach (Guid deadClient in deadClients)
                {
                    clients[deadClient].Clear();
                    clients.Remove(deadClient);
                }
            }

            foreach (PerClientCache clientCache in activeClientsCaches)
            {
                clientCache.GarbageCollect();
            }

            lastGarbageCollection = DateTime.UtcNow;
        }

        public string Compress(Guid clientId, string fullString)
        {
            // Passes false, so only hashes are recorded. The first call returns the full string,
            // and later strings with the same hash return "#-" plus that hash.
            return GetClientCache(clientId).Compress(fullString, false);
        }
    }
}
