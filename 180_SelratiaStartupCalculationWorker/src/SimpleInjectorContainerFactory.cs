/*
 * Builds the SimpleInjector-backed container for the worker. Configuration is read from
 * environment variables and command-line arguments, and its ForceColibriInMemoryQueue value is
 * passed to the worker bindings. The bindings classes are applied in the listed order with
 * overriding allowed, and the worker's own bindings come last, so a service they register replaces
 * an earlier registration of it. After Complete, a global lambda is installed that resolves a type
 * inside a fresh async scope closed as soon as resolution returns.
 */
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.EfCore.Infrastructure.IocBindings;
using Selratia.Auth.Infrastructure.IocBindings;
using Selratia.Biz;
using Selratia.Computation;
using Selratia.Computation.Matching;
using Selratia.Domain.Constants;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SimpleInjector;
using System;
using Selratia.Framework.SimpleInjector.Extensions;
using Selratia.Library.Backend;
using Selratia.Persistence;
using Selratia.LocalApp;
using Selratia.Services;
using Selratia.Services.Legacy;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using Selratia.Specify.Application.Bindings;
using Microsoft.Extensions.Configuration;
using System.Net.Http;
using Selratia.Root.Services;
using Selratia.Services.Http;
using SimpleInjector.Advanced;

namespace Selratia.Startup.CalculationWorker;

public static class SimpleInjectorContainerFactory
{
    public static ISimpleInjectorContainer Create(string[]? args = null)
    {
        Container? container = null;
        // Services that use the session lifestyle become singletons in this container.
        var mySessionLifeStyle = SimpleInjector.Lifestyle.Singleton;
        // The command line is added after environment variables, so for the same key it wins; for
        // example --ForceColibriInMemoryQueue true overrides an environment value of false.
        var configur = new ConfigurationBuilder().AddEnvironmentVariables().AddCommandLine(args ?? Array.Empty<string>()).Build();
        var builder = ColibriDependencyInjection.Build().UseSimpleInjector(c =>
            {
                // Unregistered concrete classes are still resolved, and DInjectAttribute marks the
                // constructors and properties used for injection.
                c.Options.ResolveUnregisteredConcreteTypes = true;
                c.Options.EnableAutoVerification = false;
                c.Options.PropertySelectionBehavior = new PropertySelectionBehavior<DInjectAttribute>();
                c.Options.ConstructorResolutionBehavior = new UseInjectionAttributeConstructorResolutionBehaviour<DInjectAttribute>(
                    c.Options.ConstructorResolutionBehavior);
                c.Options.ResolveUnregisteredConcreteTypes = true;
                c.Options.EnableAutoVerification = false;
                c.Options.AllowOverridingRegistrations = true;
                c.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();
                // The raw container is kept so code after the builder chain can register on it and
                // begin scopes on it; it is null until this callback runs.
                container = c;
                c.RegisterInstance<IConfiguration>(configur);
            }, s => { s.SessionLifeStyle = mySessionLifeStyle; })
            .Bind<AuthBindings>()
            .Bind<AuthEfCoreBindings>()
            .Bind(new AuthAspNetCoreBindings())
            .Bind<DomainBindings>()
            .Bind<ServiceBindings>()
            .Bind<ServiceLegacyBindings>()
            .Bind<BizBindings>()
            .Bind<LocalLicensingBindings>()
            .Bind<ComputationBindings>()
            .Bind<ComputationMatchingBindings>()
            .Bind<ComputationMatchingLoggingBindings>()
            .Bind<PersistenceBindings>()
            .Bind<LibraryBackendBindings>()
            .Bind<SpecifyApplicationBindings>()
            .Bind<Ef6PersistenceBindings>()
            .Bind<C7Bindings>()
            .Bind(new CalculationWorkerBindings(configur.GetValue<bool?>("ForceColibriInMemoryQueue") ?? false));
        RootServiceBindingsStatic.DoServiceBindingsLogger(container!, ConfigurationBindings.Configuration, Lifestyle.Singleton);
        container!.Register<IHttpClientFactory, StaticHttpClientFactory>(Lifestyle.Singleton);
        var simpleInjectorContainer = builder.Complete();
        // Each call opens its own async scope, so scoped services created for the call belong to
        // that scope and are released when it closes, while the returned object is still handed
        // back.
        DiContainer.SetScopedCreatorLambda(type =>
        {
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                return simpleInjectorContainer.ObjectFactory.Create(type);
            }
        });
        return simpleInjectorContainer;
    }
}
