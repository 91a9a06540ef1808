/*
 * Repository for usage entities whose filter predicates come only from primary keys, built after
 * the filter set has been passed through RemoveEmptyGuids. Nothing related is eager-loaded.
 */
using System.Linq.Expressions;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class ColibriUsageEf6Repository : Ef6RepositoryBase<ColibriUsage>, IColibriUsageRepository
{
    public ColibriUsageEf6Repository(IEntityRepository<ColibriUsage, Guid> entityRepository) : base(entityRepository)
    {
    }

    protected override IList<Expression<Func<ColibriUsage, bool>>> GetPredicateExpression(
        Domain.EntitySearchParameters.FilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);

        return GetPrimaryKeyExpressions<ColibriUsage>(filterSet);
    }


    protected override Expression<Func<ColibriUsage, object>>[] GetIncludesFull()
    {
        // An empty array means a full load returns the entity alone, with no navigation
        // properties.
        return [];
    }
}
