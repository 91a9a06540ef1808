/*
 * Repository for anilox rollers built on the shared EF6 base. Filtering uses only the base filter
 * fields: empty GUIDs are removed from the filter first, and the base helper then produces key and
 * name predicates. The full include set is empty, so no related entities are loaded with a roller.
 */
namespace Selratia.Persistence.Ef6Persistence.Repositories;


using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;

using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

public class AniloxRollerEf6Repository
    : Ef6RepositoryBase<AniloxRoller>, IAniloxRollerRepository
{
    public AniloxRollerEf6Repository(IEntityRepository<AniloxRoller, Guid> entityRepository)
    : base(entityRepository)
    {
    }

    protected override IList<Expression<Func<AniloxRoller, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        RemoveEmptyGuids(filterSet);
        return this.GetPrimaryKeyAndNameExpressions<AniloxRoller>(filterSet);
    }

    protected override Expression<Func<AniloxRoller, object>>[] GetIncludesFull()
    {
        return Array.Empty<Expression<Func<AniloxRoller, object>>>();
    }
}
