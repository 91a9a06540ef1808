/*
 * Declares the EF6 context's generic accessor, which returns an IDbSet for any reference-type
 * entity.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.Ef6Persistence.Interfaces
{
    public partial interface IEf6DbContext : IColibriDbContext, IDisposable
    {
        IDbSet<TEntity> Set<TEntity>() where TEntity : class;
    }
}
