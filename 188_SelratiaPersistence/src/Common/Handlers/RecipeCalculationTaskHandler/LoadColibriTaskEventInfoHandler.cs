/*
 * Restores the event info of completed recipe calculations. For each task, every
 * RecipeCalcCompleted event with a non-empty EventInfoBlob has that blob decompressed and
 * deserialized into RecipeCalcCompletedInfo. Tasks run in parallel up to the degree the options
 * provider supplies, while the events of one task are handled in order on one thread. A failure is
 * logged and touches only its own task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.RecipeCalculationTaskHandler
{
    public class LoadColibriTaskEventInfoHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : ColibriTask
    {
        readonly IColibriLoggerSingleton logger;
        readonly IStreamCompressor streamCompressor;
        readonly ISerializationService serializationService;
        /// <summary>
        /// One ParallelOptions per handler instance; only MaxDegreeOfParallelism is set, in the
        /// constructor, and a value of -1 means no cap.
        /// </summary>
        readonly ParallelOptions parallelOptions = new ParallelOptions();

        public LoadColibriTaskEventInfoHandler(IStreamCompressor streamCompressor, ISerializationService serializationService, IParallelOptionsProvider parallelOptionsProvider, IColibriLoggerSingleton logger)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
            this.logger = logger;
            parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
        }

        protected override void DoWork(IList<TEntity> colibriTasks)
        {
            Parallel.ForEach(colibriTasks, parallelOptions, colibriTask =>
            {
                try
                {
                    foreach (var colibriTaskEvent in colibriTask.ColibriTaskEvents)
                    {
                        // Events of other types, and completed events with an empty blob, keep
                        // their EventInfo as it is.
                        if (colibriTaskEvent is RecipeCalcCompleted recipeCalcCompleted &&                      
                            !string.IsNullOrEmpty(recipeCalcCompleted?.EventInfoBlob))
                        {
                            recipeCalcCompleted.EventInfo = DeBlob(recipeCalcCompleted);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // An exception ends the loop over this task's events, so that task's later
                    // events stay unloaded, but other tasks continue and DoWork itself does not
                    // throw.
                    logger.Error("Load task blob failed.", exception);
                }
            });
        }

        RecipeCalcCompletedInfo DeBlob(RecipeCalcCompleted recipeCalcCompleted)
        {
            var stream = streamCompressor.DeCompressIntoStream(recipeCalcCompleted.EventInfoBlob);
            return serializationService.Deserialize<RecipeCalcCompletedInfo>(stream, SerializationContext.BlobDeblob);
        }
    }
}
