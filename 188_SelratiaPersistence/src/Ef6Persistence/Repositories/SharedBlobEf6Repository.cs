/*
 * SharedBlob repository that filters only by primary key and eagerly loads no navigation
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Ef6Persistence;
using Selratia.Persistence.Ef6Persistence.Context;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class SharedBlobEf6Repository(IEntityRepository<SharedBlob, Guid> entityRepository) : Ef6RepositoryBase<SharedBlob>(entityRepository), ISharedBlobRepository
{
    /// <summary>
    /// Empty array: no related entities are included.
    /// </summary>
    protected override Expression<Func<SharedBlob, object>>[] GetIncludesFull()
    {
        return new Expression<Func<SharedBlob, object>>[]
        {
        };
    }

    protected override IList<Expression<Func<SharedBlob, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        // Runs before the key predicates are built and gets the caller's own filter set, so any
        // change it makes remains after the call.
        RemoveEmptyGuids(filterSet);
        
        return GetPrimaryKeyExpressions(filterSet);
    }
}
