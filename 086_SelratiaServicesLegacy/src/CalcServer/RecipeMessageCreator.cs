/*
 * Turns one recipe calculation request into several queue messages, each carrying a slice of its
 * standards. The same RecipeCalcRequest object is reused for every slice: its standards list is
 * emptied and refilled, and its name is rewritten before IQueueService builds the message content
 * and message. Each message is then sent through the request client. The caller's request is
 * therefore left holding only the last slice, with its product template's collection items
 * cleared.
 */
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;

namespace Selratia.Services.Legacy.CalcServer
{
    public class RecipeMessageCreator : IMessageCreator<RecipeCalcRequest>
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IQueueService queueService;
        private readonly ICalcServerSettingsProvider calcServerSettingsProvider;
        private const int MaxRetryCount = 10;

        public RecipeMessageCreator(IQueueService queueService, ICalcServerSettingsProvider calcServerSettingsProvider, IColibriLoggerSingleton logger)
        {
            this.queueService = queueService;
            this.calcServerSettingsProvider = calcServerSettingsProvider;
            this.logger = logger;
        }

        public Task FillContentIntoMessageCollectionAsync(IQueueClient requestClient, RecipeCalcRequest content, System.Threading.CancellationToken cancellationToken)
        {
            // Clears the product template's collection items on the request object before any
            // message content is built from it.
            content.ProductTemplate.GetColibriCollectionItems().ClearIKnowWhatIAmDoing();

            var numStdsPerRequest = calcServerSettingsProvider.NumStandardsPerRequest;
            logger.DebugFormat("Splitting request '{0}' with '{1}' standards into '{2}' chunks.", content.Name, content.Standards.Count, numStdsPerRequest);

            foreach (var stds in content.Standards.DivideInto(numStdsPerRequest))
            {
                content.Standards.Clear();

                // Uses the slice directly when it is already a list, otherwise copies it, so it
                // can be counted for the name and enumerated once.
                var standards = stds as System.Collections.Generic.IList<Selratia.Domain.DbEntities.SampleAggregate.Standard> ?? System.Linq.Enumerable.ToList(stds);
                foreach (var standard in standards)
                {
                    content.Standards.Add(standard);
                }
                // A slice of 3 standards gives the name 'request_with_3_standards'; the original
                // request name is not kept.
                content.Name = "request_with_" + standards.Count + "_standards";

                var messageContent = queueService
                        .GetMessageContent(content,
                                           content.Name,
                                           content.Id,
                                           content.Issuer,
                                           System.Environment.MachineName,
                                           System.Convert.ToString(System.Environment.CurrentManagedThreadId), 
                                           content.ColibriTaskOid,
                                           System.Guid.Empty, System.Guid.Empty, System.DateTime.MinValue); // no node has taken the request yet
                
                var message = queueService.GetMessage(messageContent);

                // Retry if necessary
                var messageSent = false;
                // Up to 10 immediate send attempts, with no pause between them.
                for (var i = 0; i < MaxRetryCount; i++)
                {
                    messageSent = requestClient.TrySend(message, cancellationToken);
                    if (messageSent)
                    {
                        break;
                    }
                }

                // A failed slice throws out of the method, so later slices are never sent while
                // earlier slices were already sent.
                if (!messageSent)
                {
                    throw new System.Exception("Could not add message! " + content.Name + ", " + content.Id);
                }
                
            }

            // All the work above runs synchronously, so the returned task is already complete.
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
