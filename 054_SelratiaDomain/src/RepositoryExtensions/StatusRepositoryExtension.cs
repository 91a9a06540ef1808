/*
 * Reads system status rows by key through the status repository and shapes them for callers. Each
 * public method builds a FilterSet of status keys and sends one GetByFilterAsync query. The queue
 * and calc-server lookups then pass the result list to AddNonExistingStatuses, which adds an
 * in-memory placeholder for every requested key the database did not return. The version lookups
 * instead parse the fetched values into integers through GetSchemaVersionInfo, so a missing or
 * non-numeric value becomes -1 rather than an error.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions
{
    public static class StatusRepositoryExtension
    {
        public static async Task<IList<Status>> GetByOidsAsync(this IStatusRepository statusRepository,
            ICollection<Guid> primaryKeys, CancellationToken cancellationToken = default)
        {
            // An empty key collection returns a new empty list without querying the repository.
            if (primaryKeys.Count == 0)
            {
                return new List<Status>();
            }

            FilterSet cs = new(primaryKeys);

            var result = await statusRepository
                .GetByFilterAsync(cs, cancellationToken)
                .ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Unlike GetByOidsAsync, this takes no token and queries with CancellationToken.None, so
        /// it cannot be cancelled.
        /// </summary>
        public static async Task<IList<Status>> GetRequestQueueStatusesAsync(this IStatusRepository statusRepository)
        {
            var requestQueueOids = new[]
            {
                StatusKey.RequestQueueUpdatedAtGuid,
                StatusKey.RequestQueueSizeInBytesGuid,
                StatusKey.NumMessagesInRequestQueueGuid,
                StatusKey.NumActiveMessageCountInRequestQueueGuid,
                StatusKey.NumDeadLetterMessagesInRequestQueueGuid,
                StatusKey.NumScheduledMessageCountInRequestQueueGuid
            };

            var cs = new FilterSet(requestQueueOids);

            var result = await statusRepository.GetByFilterAsync(cs, CancellationToken.None).ConfigureAwait(false);

            // Mutates result in place, so the returned list has an entry for each of the six keys
            // even when some rows are absent from the database.
            AddNonExistingStatuses(requestQueueOids, result);

            return result;
        }

        public static async Task<IList<Status>> GetAnswerQueueStatusesAsync(this IStatusRepository statusRepository)
        {
            var answerQueueOids = new[]
            {
                StatusKey.AnswerQueueUpdatedAtGuid,
                StatusKey.AnswerQueueSizeInBytesGuid,
                StatusKey.NumMessagesInAnswerQueueGuid,
                StatusKey.NumActiveMessageCountInAnswerQueueGuid,
                StatusKey.NumDeadLetterMessagesInAnswerQueueGuid,
                StatusKey.NumScheduledMessageCountInAnswerQueueGuid
            };

            var cs = new FilterSet(answerQueueOids);

            var result = await statusRepository.GetByFilterAsync(cs, CancellationToken.None).ConfigureAwait(false);

            // Same in-place completion as the request-queue lookup, over the six answer-queue
            // keys.
            AddNonExistingStatuses(answerQueueOids, result);

            return result;
        }

        public static async Task<IList<Status>> GetCalcServerStatusesAsync(this IStatusRepository statusRepository)
        {
            var calcServerStatusOids = new[]
            {
                StatusKey.EstimatedNumCalcThreadsGuid, 
                StatusKey.EstimatedNumCalcNodesGuid, 
                StatusKey.LastServerUpdateGuid
            };

            var cs = new FilterSet(calcServerStatusOids);

            var result = await statusRepository.GetByFilterAsync(cs, CancellationToken.None).ConfigureAwait(false);

            // Completes the list over the three calc-server keys, the same way as the queue
            // lookups.
            AddNonExistingStatuses(calcServerStatusOids, result);

            return result;
        }

        public static async Task<DboSchemaVersionInfo> GetDbVersionAsync(this IStatusRepository statusRepository,
            CancellationToken ct = default)
        {
            var cs = new FilterSet([
                STATUS.SchemaVersion,
                STATUS.StoredProceduresVersion,
                StatusKey.DboSchemaVersionStatus,
            ]);

            var result = await statusRepository.GetByFilterAsync(cs, ct).ConfigureAwait(false);

            // The three fetched rows are turned into integers. For example, a missing
            // DboSchemaVersionStatus row yields -1 for that field.
            return GetSchemaVersionInfo(result);
        }

        /// <summary>
        ///     Returns the extended database version information which contains the
        ///     dbo schema version (SchemaVersion, StoredProceduresVersion, DboSchemaVersionStatus) and the revision information.
        /// </summary>
        public static async Task<ExtendedDatabaseVersionInfo> GetExtendedDatabaseVersionInfoAsync(this IStatusRepository statusRepository,
            CancellationToken ct = default)
        {
            // Asks for the three schema keys plus the five revision keys in one query, so both
            // parts of the result come from a single read.
            var cs = new FilterSet([
                STATUS.SchemaVersion,
                STATUS.StoredProceduresVersion,
                StatusKey.DboSchemaVersionStatus,
                STATUS.Major,
                STATUS.Minor,
                STATUS.Build,
                STATUS.Revision,
                STATUS.Flags
            ]);

            var result = await statusRepository.GetByFilterAsync(cs, ct).ConfigureAwait(false);

            return GetExtendedDatabaseVersionInfo(result);
        }

        private static ExtendedDatabaseVersionInfo GetExtendedDatabaseVersionInfo(IList<Status> statusEntries)
        {
            // Builds the schema part first. SchemaVersion and StoredProceduresVersion are then
            // parsed again below and passed to the constructor a second time as plain integers.
            var dboSchemaVersionInfo = GetSchemaVersionInfo(statusEntries);

            // get version entries from DB
            var flags = statusEntries.FirstOrDefault(i =>
                            i.Oid == STATUS.Flags)?.StatusValue ?? "";

            var majorAsStr = statusEntries?.FirstOrDefault(i =>
                                 i.Oid == STATUS.Major)?.StatusValue ?? "";

            // Missing rows fall back to "", which does not parse, so absent and non-numeric values
            // both map to -1. For example, "12" gives 12, while "abc" or no row gives -1.
            var major = int.TryParse(majorAsStr, out var val) ? val : -1;

            var minorAsStr = statusEntries?.FirstOrDefault(i =>
                                 i.Oid == STATUS.Minor)?.StatusValue ?? "";

            // The shared out variable val is reused for each parse. It is read only when TryParse
            // succeeds, so earlier values do not leak into later ones.
            var minor = int.TryParse(minorAsStr, out val) ? val : -1;

            var buildAsStr = statusEntries?.FirstOrDefault(i =>
                                 i.Oid == STATUS.Build)?.StatusValue ?? "";

            var build = int.TryParse(buildAsStr, out val) ? val : -1;

            var revisionAsStr = statusEntries?.FirstOrDefault(i =>
                                    i.Oid == STATUS.Revision)?.StatusValue ?? "";

            var revision = int.TryParse(revisionAsStr, out val) ? val : -1;

            var schemaVersionAsStr = statusEntries?.FirstOrDefault(i =>
                                         i.Oid == STATUS.SchemaVersion)?.StatusValue ?? "";

            var schemaVersion = int.TryParse(schemaVersionAsStr, out val) ? val : -1;

            var storedProceduresVersionAsStr = statusEntries?.FirstOrDefault(i =>
                                                   i.Oid == STATUS.StoredProceduresVersion)?.StatusValue ?? "";

            var storedProceduresVersion = int.TryParse(storedProceduresVersionAsStr, out val) ? val : -1;


            // create return value
            return new ExtendedDatabaseVersionInfo(
                dboSchemaVersionInfo,
                flags,
                major,
                minor,
                build,
                revision,
                schemaVersion,
                storedProceduresVersion);
        }

        /// <summary>
        /// The null-conditional access lets a null list pass through, in which case all three
        /// fields become -1. If a key appears more than once, the first matching entry wins.
        /// </summary>
        private static DboSchemaVersionInfo GetSchemaVersionInfo(IList<Status> statusEntries)
        {
            // get version entries from DB
            var schemaVersionAsStr = statusEntries?.FirstOrDefault(i =>
                                         i.Oid == STATUS.SchemaVersion)?.StatusValue ?? "";

            var storedProceduresVersionAsStr = statusEntries?.FirstOrDefault(i =>
                                                   i.Oid == STATUS.StoredProceduresVersion)?.StatusValue ?? "";

            var dboSchemaStatusAsStr = statusEntries?.FirstOrDefault(i =>
                                           i.Oid == StatusKey.DboSchemaVersionStatus)?.StatusValue ?? "";

            // convert string to int
            var schemaVersion = int.TryParse(schemaVersionAsStr, out var val) ? val : -1;
            var storedProceduresVersion = int.TryParse(storedProceduresVersionAsStr, out val) ? val : -1;
            // The status value uses the same -1 fallback as the two version numbers.
            var dboSchemaStatus = int.TryParse(dboSchemaStatusAsStr, out val) ? val : -1;
            
            // create return value
            return DboSchemaVersionInfo.Create(schemaVersion, storedProceduresVersion, dboSchemaStatus);
        }

        /// <summary>
        /// Compares each requested key against the fetched rows by Oid and appends a placeholder
        /// only for those not found. The statuses collection must accept Add, because it is the
        /// very list returned to the caller.
        /// </summary>
        private static void AddNonExistingStatuses(IEnumerable<Guid> requestQueueOids, ICollection<Status> statuses)
        {
            // A logger is resolved through the service locator on every call. It is used only to
            // trace missing keys at debug level.
            IColibriLogger logger = ServiceLocator.ObjectFactory.CreateLogger(typeof(StatusRepositoryExtension));

            foreach (var requestQueueOid in requestQueueOids)
            {
                // This is a linear scan for each key, which is adequate for the handful of keys
                // these methods pass.
                var status = statuses.FirstOrDefault(s => s.Oid == requestQueueOid);
                if (status != null)
                {
                    continue;
                }

                logger.Debug(
                    $"Could not find StatusKey '{requestQueueOid}' on database and will now create new Status.");

                status = CreateNewStatus(requestQueueOid);
                statuses.Add(status);
            }
        }

        /// <summary>
        /// Creates a Status through the factory and gives it the requested key and the literal
        /// value "&lt;?&gt;". Nothing here saves it, so it exists only in the returned list.
        /// </summary>
        private static Status CreateNewStatus(Guid key)
        {
            var status = ServiceLocator.ObjectFactory.Create<Interfaces.Factory.IStatusFactory>().CreateStatus();
            status.Oid = key;
            status.StatusValue = "<?>";
            return status;
        }
    }
}
