/*
 * Stores and reads the calculation server's estimated node count, estimated node-task count and
 * last update time as three rows of the status table. The watch step overwrites the values of the
 * existing rows and saves them together. The read step turns them back into numbers and a date for
 * a ServerStatusTuple. Both methods override AbstractServerStatusService hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples;

namespace Selratia.Services.Legacy.CalcServer
{
    public class RemoteServerStatusService : AbstractServerStatusService, IRemoteServerStatusService
    {
        public RemoteServerStatusService(IColibriLoggerSingleton log, INodeTaskSurveillance nodeTaskSurveillance, IStatusRepository statusSaveLoadServices, ISerializationService serializationService, IDateTimeService dateTimeService) : base(log, nodeTaskSurveillance, statusSaveLoadServices, serializationService, dateTimeService)
        {
        }
        protected override async Task InternalWatchServerStatusAsync(CancellationToken cancellationToken)
        {
            var estimatedNumNodes = GetEstimatedNumberOfNodes();
            var estimatedNumNodeTasks = GetEstimatedNumberOfNodeTasks();

            // Rows are fetched, not created, so each must already exist: First throws
            // InvalidOperationException when a key is missing. The fetch takes no cancellation
            // token.
            var statuses = await StatusRepository.GetCalcServerStatusesAsync().ConfigureAwait(false);

            var estimatedNumCalcNodesStatus = statuses.First(s => s.Oid == StatusKey.EstimatedNumCalcNodesGuid);
            var estimatedNumCalcThreadsStatus = statuses.First(s => s.Oid == StatusKey.EstimatedNumCalcThreadsGuid);
            var lastServerUpdateStatus = statuses.First(s => s.Oid == StatusKey.LastServerUpdateGuid);

            // Counts become plain strings, e.g. 4 becomes '4'. The update time is serialized with
            // the BlobDeblob context and read back through DateTimeService.
            estimatedNumCalcNodesStatus.StatusValue  = Convert.ToString(estimatedNumNodes);
            estimatedNumCalcThreadsStatus.StatusValue = Convert.ToString(estimatedNumNodeTasks);
            lastServerUpdateStatus.StatusValue       = SerializationService.Serialize(GetLastServerUpdate(), SerializationContext.BlobDeblob);

            // All three rows go to the repository in a single SaveAsync call.
            await StatusRepository.SaveAsync(new List<Status>
                {
                    estimatedNumCalcNodesStatus,
                    estimatedNumCalcThreadsStatus,
                    lastServerUpdateStatus
                }, cancellationToken).ConfigureAwait(false);
        }

        protected override async Task<ServerStatusTuple> InternalReadServerStatusAsync(CancellationToken cancellationToken)
        {
            // Reads the same three rows by the same keys as the watch step, with the same
            // requirement that each exists.
            var statuses = await StatusRepository.GetCalcServerStatusesAsync().ConfigureAwait(false);

            string estimatedNumNodesAsString       = statuses.First(s => s.Oid == StatusKey.EstimatedNumCalcNodesGuid).StatusValue;
            int?   estimatedNumNodes               = IntFromString(estimatedNumNodesAsString);
            string estimatedNumNodeTasksAsString   = statuses.First(s => s.Oid == StatusKey.EstimatedNumCalcThreadsGuid).StatusValue;
            var    estimatedNumNodeTasks           = IntFromString(estimatedNumNodeTasksAsString);
            var    lastSuccessfulUpdateServerStatus = statuses.First(s => s.Oid == StatusKey.LastServerUpdateGuid);

            // Argument order is update time, node-task count, node count, which is the reverse of
            // the order the counts are read above.
            return new ServerStatusTuple(DateTimeService.GetDateTimeFromSerializedString(lastSuccessfulUpdateServerStatus.StatusValue),
                                         estimatedNumNodeTasks,
                                         estimatedNumNodes);
        }
    }

}
