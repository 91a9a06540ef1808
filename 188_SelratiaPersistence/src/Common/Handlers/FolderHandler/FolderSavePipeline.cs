/*
 * Gives new folders an ID from a shared counter before they are saved. The save pipeline holds one
 * handler, UniqueFolderIdSaveHandler. It walks the folder list and, for each non-null folder whose
 * Id is null, fetches the next counter value and stores it as a string. Folders that already have
 * an Id keep it, and null entries in the list are skipped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.FolderHandler
{
    public class FolderSavePipeline<TEntity>
        : GenericSavePipeline<TEntity>
        where TEntity : Folder
    {
        public FolderSavePipeline(UniqueFolderIdSaveHandler<TEntity> uniqueFolderIdSaveHandler)
            : base(new GenericHandler<TEntity>[] { uniqueFolderIdSaveHandler })
        {
        }
    }

    public class UniqueFolderIdSaveHandler<TEntity> : GenericHandler<TEntity> where TEntity : Folder
    {
        private readonly ICounterIdRepository counterIdRepository;
        private readonly IColibriLoggerSingleton logger;

        public UniqueFolderIdSaveHandler(
            ICounterIdRepository counterIdRepository, 
            IColibriLoggerSingleton logger)
        {
            this.counterIdRepository = counterIdRepository;
            this.logger = logger;
        }

        protected override void DoWork(IList<TEntity> folders)
        {
            foreach (var folder in folders)
            {
                if (folder != null && folder.Id == null)
                {
                    try
                    {
                        // DoWork is synchronous, so the async repository call is run on the thread
                        // pool and blocked on; starting it through Task.Run keeps its
                        // continuations off any captured synchronization context.
                        // GetAwaiter().GetResult() rethrows the original exception rather than an
                        // AggregateException.
                        var newId = Task.Run(() => counterIdRepository.GetAndUpdateFolderIdAsync(default)).GetAwaiter().GetResult();
                        folder.Id = newId.ToString();
                    }
                    catch (Exception ex)
                    {
                        // If fetching an ID fails, the error is logged and rethrown so the save
                        // does not continue with a folder that has a null Id.
                        logger.Error("Could not set new ID for folder.", ex);
                        throw;
                    }
                }
            }
        }
    }
}
