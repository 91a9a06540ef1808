/*
 * Samples metrics of a remote queue through QueueHelper, stores them as six Status rows, and reads
 * those rows back into a QueueStatusTuple. Both the watch and read overrides go through GetStates.
 * GetStates loads the request-queue or answer-queue Status set from the repository and picks six
 * entries by Oid, in a fixed order that both deconstructions rely on. The watch path overwrites
 * each entry's StatusValue with a string form of the metric, or "Error" on failure, and saves
 * those same objects. The read path turns the strings back into numbers and a date. ErrorCount and
 * MaxErrorCount come from the base class and carry state across calls.
 */
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Services.Legacy.CalcCommons;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;

namespace Selratia.Services.Legacy.ServiceBus
{
    public class RemoteQueueStatusService : AbstractQueueStatusService, IRemoteQueueStatusService
    {
        /// <summary>
        /// Adds no state of its own; every dependency goes to the base class, which supplies the
        /// Log, QueueHelper, StatusRepository, ErrorCount and other members used below.
        /// </summary>
        public RemoteQueueStatusService(IColibriLoggerSingleton log, IStatusRepository statusRepository, IQueueHelper queueHelper, ISerializationService serializationService, IDateTimeService dateTimeService, QueueStatusKeeper queueStatusKeeper) :
            base(log, statusRepository, queueHelper, serializationService, dateTimeService, queueStatusKeeper)
        {
        }

        /// <inherit />
        protected override async Task InternalWatchQueueStatusAsync(IQueueClient queueClient, CancellationToken cancellationToken, QueueStatusPrivate queueStatusPrivate)
        {
            // GetStates runs outside the try block, so a repository failure, a missing Status
            // entry or an unknown queue value propagates to the caller instead of producing
            // "Error" values.
            var (numMessageStatus, numActiveMessageStatus, numDeadLetterMessageStatus, numScheduledMessageStatus, queueUpdatedAtStatus, queueSizeInBytesStatus) = await GetStates(queueStatusPrivate).ConfigureAwait(false);


            try
            {
                // Counts are stored as strings via Convert.ToString; InternalReadQueueStatusAsync
                // turns them back into longs with GetLongFromString.
                numMessageStatus.StatusValue = Convert.ToString(QueueHelper.GetNumMessages(queueClient));
                numActiveMessageStatus.StatusValue = Convert.ToString(QueueHelper.GetNumActiveNumMessages(queueClient));
                // The dead-letter count is not queried; on every successful sample its entry is
                // set to an empty string.
                numDeadLetterMessageStatus.StatusValue = "";
                numScheduledMessageStatus.StatusValue = Convert.ToString(QueueHelper.GetNumScheduledMessageCount(queueClient));
                // The last-updated time is serialized with the BlobDeblob context, and the read
                // path parses it back with DateTimeService.GetDateTimeFromSerializedString.
                queueUpdatedAtStatus.StatusValue = SerializationService.Serialize(QueueHelper.GetLastUpdatedDateTime(queueClient), SerializationContext.BlobDeblob);
                queueSizeInBytesStatus.StatusValue = Convert.ToString(QueueHelper.GetSizeInBytes(queueClient));
            }
            catch (Exception ex)
            {

                Log.ErrorFormat("Could not retrieve details of the Remote Queue. Error message: '{0}'.", ex);
                // A failure on any metric overwrites all six entries with "Error", including
                // entries the try block had already filled before it threw.
                numMessageStatus.StatusValue = "Error";
                numActiveMessageStatus.StatusValue = "Error";
                numDeadLetterMessageStatus.StatusValue = "Error";
                numScheduledMessageStatus.StatusValue = "Error";
                queueUpdatedAtStatus.StatusValue = "Error";
                queueSizeInBytesStatus.StatusValue = "Error";

                ErrorCount++;
                // ErrorCount grows by one per failure and is not reset here, so once it passes
                // MaxErrorCount every later failure returns before saving. For example, with
                // MaxErrorCount at 3, failures one to three still save the "Error" values, and the
                // fourth and later failures skip the save.
                if (ErrorCount > MaxErrorCount)
                {
                    Log.Error("Exceeded maxErrorCount. Stop.");
                    return;
                }
            }

            // Any value other than RequestQueue is labelled AnswerQueue here; GetStates has
            // already thrown for values outside the two known ones.
            Log.DebugFormat("Writing Status about '{0}' into database.", queueStatusPrivate == QueueStatusPrivate.RequestQueue ? "RequestQueue" : "AnswerQueue");
            Log.DebugFormat("numMessageStatus.StatusValue: {0}", numMessageStatus.StatusValue);
            Log.DebugFormat("numActiveMessageStatus.StatusValue: {0}", numActiveMessageStatus.StatusValue);
            Log.DebugFormat("numDeadLetterMessageStatus.StatusValue: {0}", numDeadLetterMessageStatus.StatusValue);
            Log.DebugFormat("numScheduledMessageStatus.StatusValue: {0}", numScheduledMessageStatus.StatusValue);
            Log.DebugFormat("queueUpdatedAtStatus.StatusValue: {0}", queueUpdatedAtStatus.StatusValue);
            Log.DebugFormat("queueSizeInBytesStatus.StatusValue: {0}", queueSizeInBytesStatus.StatusValue);

            // Saves back the six Status objects from GetStates, which were changed in place above;
            // the cancellation token is used only for this save.
            await StatusRepository.SaveAsync([
                numMessageStatus,
                numActiveMessageStatus,
                numDeadLetterMessageStatus,
                numScheduledMessageStatus,
                queueUpdatedAtStatus,
                queueSizeInBytesStatus
            ], cancellationToken).ConfigureAwait(false);
        }

        /// <inherit />
        protected override async Task<QueueStatusTuple> InternalReadQueueStatusAsync(CancellationToken cancellationToken, QueueStatusPrivate queueStatusPrivate)
        {
            // The variables carry request-queue names but hold the answer-queue entries when
            // AnswerQueue is passed.
            var (numMessagesStatus, numActiveMessageCountStatus, numDeadLetterMessagesStatus, numScheduledMessageCountStatus, requestQueueUpdatedAtStatus, requestQueueSizeInBytesStatus) = await GetStates(queueStatusPrivate).ConfigureAwait(false);

            var numMessages = GetLongFromString(numMessagesStatus);
            var numActiveMessageCount = GetLongFromString(numActiveMessageCountStatus);

            var numScheduledMessageCount = GetLongFromString(numScheduledMessageCountStatus);

            var requestQueueSizeInBytes = GetLongFromString(requestQueueSizeInBytesStatus);
            // After a failed sample this entry holds "Error" rather than a serialized date.
            var queueUpdatedAtDateTime = DateTimeService.GetDateTimeFromSerializedString(requestQueueUpdatedAtStatus.StatusValue);
            var numDeadLetterMessages = GetLongFromString(numDeadLetterMessagesStatus);
            
            // The arguments follow the QueueStatusTuple constructor: dead letters, then scheduled
            // count, then size, then the update time.
            var result = new QueueStatusTuple(numMessages, numActiveMessageCount, numDeadLetterMessages, numScheduledMessageCount, requestQueueSizeInBytes, queueUpdatedAtDateTime);
            return result;
        }

        /// <summary>
        /// Picks six entries from the chosen queue's Status set by their Oid keys. The tuple order
        /// is messages, active, dead-letter, scheduled, updated-at, size; both deconstructions
        /// depend on it, so reordering it silently swaps values.
        /// </summary>
        private async Task<Tuple<Status, Status, Status, Status, Status, Status>> GetStates(QueueStatusPrivate queueStatusPrivate)
        {
            Status numMessagesStatus;
            Status numActiveMessageCountStatus;
            Status numDeadLetterMessagesStatus;
            Status numScheduledMessageCountStatus;
            Status requestQueueUpdatedAtStatus;
            Status requestQueueSizeInBytesStatus;
            switch (queueStatusPrivate)
            {
                case QueueStatusPrivate.RequestQueue:
                    var requestQueueStatuses = await StatusRepository.GetRequestQueueStatusesAsync().ConfigureAwait(false);
                    // First throws InvalidOperationException when the loaded set has no entry with
                    // that Oid.
                    numMessagesStatus = requestQueueStatuses.First(s => s.Oid == StatusKey.NumMessagesInRequestQueueGuid);
                    numActiveMessageCountStatus = requestQueueStatuses.First(s => s.Oid == StatusKey.NumActiveMessageCountInRequestQueueGuid);
                    numDeadLetterMessagesStatus = requestQueueStatuses.First(s => s.Oid == StatusKey.NumDeadLetterMessagesInRequestQueueGuid);
                    numScheduledMessageCountStatus = requestQueueStatuses.First(s => s.Oid == StatusKey.NumScheduledMessageCountInRequestQueueGuid);
                    requestQueueUpdatedAtStatus = requestQueueStatuses.First(s => s.Oid == StatusKey.RequestQueueUpdatedAtGuid);
                    requestQueueSizeInBytesStatus = requestQueueStatuses.First(s => s.Oid == StatusKey.RequestQueueSizeInBytesGuid);
                    break;
                case QueueStatusPrivate.AnswerQueue:
                    var answerQueueStatuses = await StatusRepository.GetAnswerQueueStatusesAsync().ConfigureAwait(false);
                    numMessagesStatus = answerQueueStatuses.First(s => s.Oid == StatusKey.NumMessagesInAnswerQueueGuid);
                    numActiveMessageCountStatus = answerQueueStatuses.First(s => s.Oid == StatusKey.NumActiveMessageCountInAnswerQueueGuid);
                    numDeadLetterMessagesStatus = answerQueueStatuses.First(s => s.Oid == StatusKey.NumDeadLetterMessagesInAnswerQueueGuid);
                    numScheduledMessageCountStatus = answerQueueStatuses.First(s => s.Oid == StatusKey.NumScheduledMessageCountInAnswerQueueGuid);
                    requestQueueUpdatedAtStatus = answerQueueStatuses.First(s => s.Oid == StatusKey.AnswerQueueUpdatedAtGuid);
                    requestQueueSizeInBytesStatus = answerQueueStatuses.First(s => s.Oid == StatusKey.AnswerQueueSizeInBytesGuid);
                    break;
                default:
                    // Only RequestQueue and AnswerQueue map to stored Status keys; any other value
                    // throws here.
                    throw new Exception("Wrong QueueStatus given: " + queueStatusPrivate);
            }

            return new Tuple<Status, Status, Status, Status, Status, Status>(numMessagesStatus, numActiveMessageCountStatus, numDeadLetterMessagesStatus, numScheduledMessageCountStatus, requestQueueUpdatedAtStatus, requestQueueSizeInBytesStatus);
        }
    }
}
