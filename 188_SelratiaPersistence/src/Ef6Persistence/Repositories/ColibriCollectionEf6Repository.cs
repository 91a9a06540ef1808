/*
 * Reads ColibriCollection entities through the shared EF6 base repository. A generic filter set is
 * first passed through RemoveEmptyGuids and then turned into primary-key predicates. The full
 * include set loads each collection's items.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

#pragma warning disable IDE0130
namespace Selratia.Persistence.Ef6Persistence.Repositories
#pragma warning restore IDE0130
{
    public class ColibriCollectionEf6Repository : Ef6RepositoryBase<ColibriCollection>, IColibriCollectionRepository
    {
        public ColibriCollectionEf6Repository(IEntityRepository<ColibriCollection, Guid> entityRepository) 
            : base(entityRepository)
        {
        }

        protected override IList<Expression<Func<ColibriCollection, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            // The set is changed in place first, and the key predicates are built from what
            // remains.
            RemoveEmptyGuids(filterSet);
            return GetPrimaryKeyExpressions(filterSet);
        }

        /// <summary>
        /// A full load brings in ColibriCollectionItems with each collection.
        /// </summary>
        protected override Expression<Func<ColibriCollection, object>>[] GetIncludesFull()
        {
            return new Expression<Func<ColibriCollection, object>>[]
            {
                i => i.ColibriCollectionItems
            };
        }
    }
}
