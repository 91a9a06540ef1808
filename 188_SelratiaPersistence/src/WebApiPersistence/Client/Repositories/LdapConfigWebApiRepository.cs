/*
 * Binds the LDAP configuration repository interface to the generic web API repository base, adding
 * nothing beyond passing the wrapped repository on.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class LdapConfigWebApiRepository : WebApiRepositoryBase<LdapConfig>, ILdapConfigRepository
{
    public LdapConfigWebApiRepository(IEntityWebApiRepository<LdapConfig> repository)
        : base(repository)
    {}
}
