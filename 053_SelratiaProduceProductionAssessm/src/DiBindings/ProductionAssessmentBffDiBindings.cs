/*
 * Registers the production assessment BFF's services in the Selratia container: the controller,
 * the colour-difference plot service, application and user-state types, connection and database
 * helpers, and a request-scoped cache. Each binding is Scoped or Singleton. Scoped instances are
 * created per scope, while Singletons are shared by every scope for the container's lifetime. The
 * status repository comes last so that both its interface and its concrete EF6 type resolve to the
 * request-cached implementation.
 */
using Selratia.Biz.AppState.Application;
using Selratia.Biz.AppState.Connection;
using Selratia.Biz.AppState.PreLogin.Sequences;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.DependencyInjection;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.AspNet;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Services;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Caching;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Ef6Persistence.Repositories;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.DiBindings
{
    public class ProductionAssessmentBffDiBindings : ColibriDiBindings
    {
        /// <summary>
        /// Only adds registrations to the given container and resolves nothing itself.
        /// </summary>
        public override void Register(IContainer container)
        {
            // Controllers
            container.Register<Controllers.ProductionAssessmentController>(LifeStyle.Scoped);

            // Services
            container.Register<IColorDifferencePlotService, ColorDifferencePlotService>(LifeStyle.Scoped);

            container.Register<Selratia.Biz.AppState.Application.ApplicationBaseKeeper>(LifeStyle.Scoped);
            // IApplication and IPreLoginHandler are Singletons, so one instance serves all
            // requests, whereas ApplicationBaseKeeper above is Scoped and is created anew per
            // scope.
            container.Register<IApplication, ApplicationGenericWebService>(LifeStyle.Singleton);
            container.Register<IPreLoginHandler, PreLoginSequenceDummy>(LifeStyle.Singleton);
            container.Register<Selratia.Biz.AppState.Connection.UserDbConnectionKeeper>(LifeStyle.Scoped);
            container.Register<IUserDbConnection, UserDbConnectionCoreWebApplication>(LifeStyle.Scoped);
            container.Register<IDbConnectionFileRepository, DummyDbConnectionFileRepository>(LifeStyle.Scoped);
            container.Register<ICbakRestorer, DummyCbakRestorer>(LifeStyle.Scoped);
            container.Register<IDbDropCreator, DummyDbDropCreator>(LifeStyle.Scoped);
            container.Register<IApplicationRichClient, ApplicationRichClientDummy>(LifeStyle.Singleton);
            container.Register<IColibriDatabaseHelper, DummyColibriDatabaseHelper>(LifeStyle.Scoped);
            container.Register<Selratia.Framework.Architecture.IDispatcher, DummyDispatcher>(LifeStyle.Scoped);
            container.Register<Selratia.Domain.Interfaces.Ui.IMainControllerPoco, DummyMainController>(LifeStyle.Scoped);
            container.Register<IDbConnectionProvider, SettingsServiceDbConnectionProvider>(LifeStyle.Scoped);
            container.Register<Selratia.Biz.AppState.UserStateKeeper>(LifeStyle.Scoped);
            // IUserState is a Singleton shared by all scopes while UserStateKeeper is Scoped, so
            // changing either lifestyle changes whether user state is shared between requests.
            container.Register<IUserState, Selratia.Biz.AppState.UserStateBase>(LifeStyle.Singleton);

            // Per-request centralized cache: scoped reset so concurrent / sequential requests don't share.
            container.Register<RequestScopedCache>(LifeStyle.Scoped);

            // Swap the status repository to the request-cached implementation,
            // both for the interface and for the concrete EF6 repository binding.
            container.Register<IStatusRepository, RequestCachedStatusRepository>(LifeStyle.Scoped);
            // Binding the concrete StatusEf6Repository type too means classes that take that class
            // directly, rather than IStatusRepository, also receive the request-cached repository.
            container.Register<StatusEf6Repository, RequestCachedStatusRepository>(LifeStyle.Scoped);
        }
    }
}
