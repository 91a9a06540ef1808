/*
 * Gives new user groups an ID before they are saved. Each non-null group whose ID is still null
 * gets the next folder ID from the counter repository, stored as a string, while groups that
 * already have an ID keep it.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Persistence.Common.Handlers;

namespace Selratia.Persistence.Common.Handlers.ColibriUserGroupHandler;

public class UniqueGroupIdSaveHandler<TEntity>(ICounterIdRepository counterIdRepository, IColibriLoggerSingleton logger)
    : GenericHandler<TEntity>
    where TEntity : ColibriUserGroup
{
    protected override void DoWork(IList<TEntity> groups)
    {
        foreach (var group in groups)
        {
            // Null entries and groups that already have an ID are skipped, so running the handler
            // again does not renumber groups.
            if (group == null || group.ID != null)
            {
                continue;
            }

            try
            {
                // DoWork is synchronous, so the async counter call runs on the thread pool and
                // blocks until it returns; each group that needs an ID takes one counter call.
                var newID = Task.Run(() => counterIdRepository.GetAndUpdateFolderIdAsync()).GetAwaiter().GetResult();
                group.ID = newID.ToString();
            }
            catch (Exception e)
            {
                logger.Error("Could not set new ID for folder.", e);
                // The failure is logged and rethrown, which stops at the first group that fails;
                // earlier groups in the list keep the IDs they were given.
                throw;
            }
        }
    }

}
