/*
 * Picks, each time it is called, between an EF6-backed repository and a Web API proxy repository
 * for the same repository contract, and creates the chosen one through the supplied
 * IObjectFactory. Every public method makes the choice with IsWebApiCase: the Web API type is used
 * only when the app type reports IsColibri and the user database connection reports
 * IsWebApiDbAccess, and the EF6 type otherwise. Overloads that take a DependencyContext never read
 * it and forward to their matching overload. The TRepository variants cast the result of the
 * entity-typed versions, and GetRepositoryType makes the same choice but returns the Type instead
 * of an instance.
 */
using System;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.Common;
using Selratia.Persistence.Ef6Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.Repositories;
using Selratia.Root.Extensions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using SimpleInjector;

namespace Selratia.Root.Persistence.SimpleInjector;

public static class ColibriSimpleInjectorRepositoryFactory
{
    /// <summary>
    /// The &amp;&amp; style short-circuit matters here: IUserDbConnection is only resolved from the
    /// factory when the app is Colibri, so non-Colibri apps never need that service registered and
    /// always get the EF6 branch.
    /// </summary>
    private static bool IsWebApiCase(IObjectFactory objectFactory)
    {
        var appType = objectFactory.Create<IAppType>();
        if (!appType.IsColibri)
            return false;

        var userConnection = objectFactory.Create<IUserDbConnection>();
        return userConnection.IsWebApiDbAccess;
    }

    public static IRepository<TEntity> GetRepository<TEntity, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory)
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
        where TEf6Repository : Ef6RepositoryBase<TEntity>
        where TWebApiRepository : WebApiRepositoryBase<TEntity>
    {
        // For example, with IsColibri true and IsWebApiDbAccess false, IsWebApiCase returns false
        // and TEf6Repository is created; only both flags true selects TWebApiRepository.
        return !IsWebApiCase(objectFactory)
            ? (IRepository<TEntity>)objectFactory.Create<TEf6Repository>()
            : (IRepository<TEntity>)objectFactory.Create<TWebApiRepository>();
    }

    /// <summary>
    /// Unlike GetRepository, no entity constraint applies here; the compiler only guarantees that
    /// both implementations are classes assignable to T, so the casts cannot fail.
    /// </summary>
    public static T GetGenericRepository<T, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory)
        where TEf6Repository : class, T
        where TWebApiRepository : class, T
    {
        return !IsWebApiCase(objectFactory)
            ? (T)objectFactory.Create<TEf6Repository>()
            : (T)objectFactory.Create<TWebApiRepository>();
    }

    /// <summary>
    /// The DependencyContext is accepted and ignored, so callers that pass one get exactly the
    /// result of the two-argument-less overload.
    /// </summary>
    public static IRepository<TEntity> GetRepository<TEntity, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory, DependencyContext arg)
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
        where TEf6Repository : Ef6RepositoryBase<TEntity>
        where TWebApiRepository : WebApiRepositoryBase<TEntity>
    {
        return GetRepository<TEntity, TEf6Repository, TWebApiRepository>(objectFactory);
    }

    public static TRepository GetRepository<TRepository, TEntity, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory, DependencyContext arg)
        where TRepository : IRepository<TEntity>
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
        where TEf6Repository : Ef6RepositoryBase<TEntity>
        where TWebApiRepository : WebApiRepositoryBase<TEntity>
    {
        // The created repository is only known to derive from Ef6RepositoryBase<TEntity> or
        // WebApiRepositoryBase<TEntity>, so this cast succeeds only if that concrete type also
        // implements TRepository; otherwise it throws InvalidCastException at run time.
        return (TRepository)GetRepository<TEntity, TEf6Repository, TWebApiRepository>(objectFactory, arg);
    }

    public static TRepository GetRepository<TRepository, TEntity, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory)
        where TRepository : IRepository<TEntity>
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
        where TEf6Repository : Ef6RepositoryBase<TEntity>
        where TWebApiRepository : WebApiRepositoryBase<TEntity>
    {
        return (TRepository)GetRepository<TEntity, TEf6Repository, TWebApiRepository>(objectFactory);
    }

    /// <summary>
    /// Used for repositories with no entity type parameter; the constraints require the EF6 type to
    /// carry IEf6Repository and the Web API type IWebApiProxyRepository, and both must be
    /// assignable to TRepository.
    /// </summary>
    public static TRepository GetRepositoryWithoutEntity<TRepository, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory)
        where TEf6Repository : class, IEf6Repository, TRepository
        where TWebApiRepository : class, IWebApiProxyRepository, TRepository
    {
        return !IsWebApiCase(objectFactory)
            ? (TRepository)objectFactory.Create<TEf6Repository>()
            : (TRepository)objectFactory.Create<TWebApiRepository>();
    }

    public static TRepository GetRepositoryWithoutEntity<TRepository, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory, DependencyContext arg)
        where TEf6Repository : class, IEf6Repository, TRepository
        where TWebApiRepository : class, IWebApiProxyRepository, TRepository
    {
        return GetRepositoryWithoutEntity<TRepository, TEf6Repository, TWebApiRepository>(objectFactory);
    }

    /// <summary>
    /// Wrapper overloads accept any classes marked with IEf6Repository or IWebApiProxyRepository
    /// that implement IRepository&lt;TEntity&gt;, rather than requiring the Ef6RepositoryBase or
    /// WebApiRepositoryBase base classes.
    /// </summary>
    public static IRepository<TEntity> GetRepositoryWrapper<TEntity, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory, DependencyContext arg)
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
        where TEf6Repository : class, IEf6Repository, IRepository<TEntity>
        where TWebApiRepository : class, IWebApiProxyRepository, IRepository<TEntity>
    {
        return GetRepositoryWrapper<TEntity, TEf6Repository, TWebApiRepository>(objectFactory);
    }

    public static IRepository<TEntity> GetRepositoryWrapper<TEntity, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory)
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
        where TEf6Repository : class, IEf6Repository, IRepository<TEntity>
        where TWebApiRepository : class, IWebApiProxyRepository, IRepository<TEntity>
    {
        return !IsWebApiCase(objectFactory)
            ? (IRepository<TEntity>)objectFactory.Create<TEf6Repository>()
            : (IRepository<TEntity>)objectFactory.Create<TWebApiRepository>();
    }

    public static TRepository GetRepositoryWrapper<TRepository, TEntity, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory)
        where TRepository : IRepository<TEntity>
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
        where TEf6Repository : class, IEf6Repository, TRepository
        where TWebApiRepository : class, IWebApiProxyRepository, TRepository
    {
        // Here both implementations are constrained to TRepository, so this cast holds for
        // whichever branch was created.
        return (TRepository)GetRepositoryWrapper<TEntity, TEf6Repository, TWebApiRepository>(objectFactory);
    }

    public static TRepository GetRepositoryWrapper<TRepository, TEntity, TEf6Repository, TWebApiRepository>(IObjectFactory objectFactory, DependencyContext arg)
        where TRepository : IRepository<TEntity>
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
        where TEf6Repository : class, IEf6Repository, TRepository
        where TWebApiRepository : class, IWebApiProxyRepository, TRepository
    {
        return (TRepository)GetRepositoryWrapper<TEntity, TEf6Repository, TWebApiRepository>(objectFactory, arg);
    }

    /// <summary>
    /// Returns a Type without constructing either repository, though IAppType and, when Colibri,
    /// IUserDbConnection are still created to make the choice; typeFactoryContext is not read.
    /// </summary>
    public static Type GetRepositoryType<TRepository, TEntity, TEf6Repository, TWebApiRepository>(
        IObjectFactory objectFactory,
        TypeFactoryContext typeFactoryContext)
        where TRepository : IRepository<TEntity>
        where TEntity : ModelBase, ITrackable, IEntity<Guid>
        where TEf6Repository : Ef6RepositoryBase<TEntity>
        where TWebApiRepository : WebApiRepositoryBase<TEntity>
    {
        return !IsWebApiCase(objectFactory)
            ? typeof(TEf6Repository)
            : typeof(TWebApiRepository);
    }
}
