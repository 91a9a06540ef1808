/*
 * A save pipeline for user groups, built on the generic save pipeline with the unique group ID
 * handler passed in.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Persistence.Common.Handlers.ColibriUserGroupHandler;

namespace Selratia.Persistence.Common.Handlers.ColibriUserGroupHandler
{
    public class ColibriUserGroupSavePipeline<TEntity>(UniqueGroupIdSaveHandler<TEntity> uniqueIdSaveHandler) : GenericSavePipeline<TEntity>(uniqueIdSaveHandler)
        where TEntity : ColibriUserGroup
    {
    }
}
