/*
 * Hands out repositories of type T on demand: each read of Repository calls the injected object
 * factory's Create, so the proxy keeps only the factory and holds no repository reference.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Persistence
{
    public class RepositoryProxy<T> : IRepositoryProxy<T> where T : class, ISuperBaseRepository
    {
        private readonly IObjectFactory _objectFactory;

        public RepositoryProxy(IObjectFactory objectFactory)
        {
            _objectFactory = objectFactory;
        }

        public T Repository
        {
            get { return _objectFactory.Create<T>(); }
        }
    }
}
