using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.EfCore.Infrastructure.IocBindings;
using Selratia.Auth.Infrastructure.IocBindings;
using Selratia.DORRORO.Colibri.Root;
using Selratia.Biz;
using Selratia.Computation;
using Selratia.Computation.Matching;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SimpleInjector;
using Selratia.Framework.SimpleInjector.Extensions;
using Selratia.Library.Backend;
using Selratia.LocalApp;
using Selratia.Persistence;
using Selratia.Persistence.WinForms.Windows;
using Selratia.Services;
using Selratia.Services.Http;
using Selratia.Services.Legacy;
using Selratia.Specify.Application.Bindings;
using Selratia.Domain.WinForms.Windows;
using Selratia.Root.Services;
using System.Net.Http;

namespace Selratia.Startup.DORRORO.WindowsService;

public static class SimpleInjectorContainerFactory
{
    public static ISimpleInjectorContainer Create()
    {
        SimpleInjector.Container? simpleInjectorContainer = null;
        SimpleInjector.Lifestyle mySessionLifeStyle = SimpleInjector.Lifestyle.Singleton;

        // The options below are applied in the configure callback, and that callback also hands
        // out the raw container that is used after the fluent chain.
        SelratiaDiBuilderSimpleInjector builder = ColibriDependencyInjection.Build()
            .UseSimpleInjector(c => {
                c.Options.AllowOverridingRegistrations = true;
                // Concrete classes that are not registered, such as the keepers, are resolved on
                // demand instead of failing.
                c.Options.ResolveUnregisteredConcreteTypes = true;
                c.Options.EnableAutoVerification = false;//false
                // Only properties and constructors marked with DInjectAttribute are used for
                // injection.
                c.Options.PropertySelectionBehavior = new PropertySelectionBehavior<DInjectAttribute>();
                c.Options.ConstructorResolutionBehavior =
                    new UseInjectionAttributeConstructorResolutionBehaviour<DInjectAttribute>(
                        c.Options.ConstructorResolutionBehavior);
                c.Options.ResolveUnregisteredConcreteTypes = true;
                c.Options.EnableAutoVerification = false;//false
                // With the flowing scoped lifestyle, scoped services are resolved through a scope
                // instance rather than an ambient one; the creator lambda below does so.
                c.Options.DefaultScopedLifestyle = SimpleInjector.Lifestyles.AsyncScopedLifestyle.Flowing;
                simpleInjectorContainer = c;
            }, s => { s.SessionLifeStyle = mySessionLifeStyle; })
            .Bind<AuthBindings>()
            .Bind<AuthEfCoreBindings>()
            .Bind(new AuthAspNetCoreBindings(null, null))
            .Bind<DomainBindings>()
            .Bind<ServiceBindings>()
            .Bind<ServiceLegacyBindings>()
            .Bind<BizBindings>()
            .Bind<LocalLicensingBindings>()
            .Bind<ComputationBindings>()
            .Bind<ComputationMatchingBindings>()
            .Bind<ComputationMatchingLoggingBindings>()
            .Bind<PersistenceBindings>()
            .Bind<Ef6PersistenceBindings>()
            .Bind<PersistenceWinFormsBindings>()
            .Bind<LibraryBackendBindings>()
            .Bind<SpecifyApplicationBindings>()
            .Bind<B01Bindings>()
            .Bind<B01WindowsServiceBindings>()
            .Bind<DomainWinFormsWindowsBindings>()
            .Bind<ConfigurationBindings>();

            // These are registered directly on the container after the bindings; the
            // null-forgiving operator assumes the configure callback has already run.
            RootServiceBindingsStatic.DoServiceBindingsLogger(simpleInjectorContainer!, ConfigurationBindings.Configuration, SimpleInjector.Lifestyle.Singleton);
            simpleInjectorContainer!.Register<IHttpClientFactory, StaticHttpClientFactory>(SimpleInjector.Lifestyle.Singleton);

        ISimpleInjectorContainer injectorContainer = builder.Complete();
        // Each scoped creation resolves through a new scope of its own (the flowing lifestyle
        // resolves scoped services only through a scope). The scope is not disposed on return:
        // callers keep using the object, some keep it in a field, so its scoped dependencies live
        // as long as the object does.
        DiContainer.SetScopedCreatorLambda(type =>
        {
            return new SimpleInjector.Scope(simpleInjectorContainer).GetInstance(type);
        });

        return injectorContainer;
    }
}
