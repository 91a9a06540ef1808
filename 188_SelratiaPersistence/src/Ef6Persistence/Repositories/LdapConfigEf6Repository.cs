/*
 * Repository for LdapConfig that gives Ef6RepositoryBase only primary-key filtering and no
 * eager-load paths. All other query behaviour comes from the base class.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class LdapConfigEf6Repository : Ef6RepositoryBase<LdapConfig>, ILdapConfigRepository
{
    public LdapConfigEf6Repository(IEntityRepository<LdapConfig, Guid> entityRepository) : base(entityRepository)
    {
    }

    protected override IList<Expression<Func<LdapConfig, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        return GetPrimaryKeyExpressions(filterSet);
    }

    /// <summary>
    /// An empty array means that full-include requests load nothing beyond the LdapConfig rows
    /// themselves.
    /// </summary>
    protected override Expression<Func<LdapConfig, object>>[] GetIncludesFull()
    {
        return Array.Empty<Expression<Func<LdapConfig, object>>>();
    }
}
