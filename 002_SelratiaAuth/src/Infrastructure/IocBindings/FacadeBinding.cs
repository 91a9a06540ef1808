/*
 * Maps each auth interface to its implementation in the container with an explicit lifestyle. Both
 * configuration providers are scoped, so each scope resolves its own instance over IConfiguration.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Configurations;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.Infrastructure.Configurations;
using Selratia.Framework.Crypto;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Auth.Infrastructure.IocBindings;

internal static class FacadeBinding
{
    internal static void Register(IContainer container)
    {
        container.Register<IPasswordEncryptor, PasswordEncryptor>(LifeStyle.Scoped);
        container.Register<ILdapService, LdapFacade>(LifeStyle.Scoped);

        container.Register<IJwtTokenFactory, JwtTokenFactory>(LifeStyle.Transient);
        container.Register<IJwtTokenReader, JwtTokenReader>(LifeStyle.Transient);

        container.Register<IAadb2cConfigurationProvider, Aadb2cConfigurationProvider>(LifeStyle.Scoped);
        container.Register<ISamlSsoConfigurationProvider, SamlSsoConfigurationProvider>(LifeStyle.Scoped);

        container.Register<ISessionFactory, SessionFactory>(LifeStyle.Scoped);
        container.Register<IClaimsIdentityFactory, ClaimsIdentityFactory>(LifeStyle.Scoped);
        container.Register<ISessionHandler, SessionHandler>(LifeStyle.Scoped);
        container.Register<ISessionIdFactory, SessionIdFactory>(LifeStyle.Transient);
        // SessionIdFactory is also registered as its concrete type, so it can be resolved directly
        // as well as through ISessionIdFactory. The random generator and hash service below follow
        // the same pattern.
        container.Register<SessionIdFactory>(LifeStyle.Transient);
        container.Register<IDateTimeFactory, DateTimeFactory>(LifeStyle.Transient);
        container.Register<ISessionFacade, SessionFacade>(LifeStyle.Scoped);

        container.Register<ISecureRandomGenerator, SecureRandomGenerator>(LifeStyle.Transient);
        container.Register<SecureRandomGenerator>(LifeStyle.Transient);
        container.Register<IHashService, HashService>(LifeStyle.Transient);
        container.Register<HashService>(LifeStyle.Transient);

        // Registered only as its concrete type and as a singleton, so one instance is shared for
        // the container's lifetime, and any scoped dependency it takes would be captured by it.
        container.Register<UserGroupFacade>(LifeStyle.Singleton);
    }
}
