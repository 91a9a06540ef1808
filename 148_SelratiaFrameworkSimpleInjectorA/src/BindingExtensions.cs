namespace Selratia.Framework.SimpleInjector.AspNetCoreExtensions.BindingExtensions
{
    using System;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.Logging;
    using Selratia.Framework.SimpleInjector.Extensions;
    using global::SimpleInjector;
    using global::SimpleInjector.Integration.ServiceCollection;
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>
    /// Entry points that hand an ASP.NET Core service collection over to Simple Injector. Every
    /// overload funnels into the one taking a logger and an options action, so changes to setup
    /// order belong there.
    /// </summary>
    public static class BindingExtensions
    {
        /// <summary>
        ///     Replaces the DI container in the Asp.Net Core application with SimpleInjector via its MS DI integration and also
        ///     runs the specified lambdas that can customize the SimpleInjector container instance before and after it is used.
        ///     Enables Selratia bindings.
        ///     see https://simpleinjector.org/aspnetcore for details.
        /// </summary>
        /// <param name="services">Services collection in the Asp.Net Core application</param>
        /// <param name="containerAction">
        ///     Specified which lambda will be run over the SimpleInjector container instance before it is used by the Selratia
        ///     Framework
        /// </param>
        /// <param name="ourContainerAction">
        ///     Specifies which lambda will be run over the SimpleInjectorContainer instance that is an
        ///     IServiceProvider accepted by Selratia Framework API.
        /// </param>
        public static ISelratiaServiceCollection UseSelratiaBindingsWithSimpleInjector(
            this IServiceCollection services,
            Action<Container>? containerAction = default,
            Action<ISimpleInjectorContainer>? ourContainerAction = default)
        {
            // Defaults to a ConsoleLogger, so bootstrapping diagnostics go to the console unless
            // an overload that takes a logger is used.
            return UseSelratiaBindingsWithSimpleInjector(services,
                new ConsoleLogger(), containerAction, ourContainerAction);
        }

        /// <summary>
        ///     Replaces the DI container in the Asp.Net Core application with SimpleInjector via its MS DI integration and also
        ///     runs the specified lambdas that can customize the SimpleInjector container instance before and after it is used.
        ///     Enables Selratia bindings.
        ///     see https://simpleinjector.org/aspnetcore for details.
        /// </summary>
        /// <param name="services">Services collection in the Asp.Net Core application</param>
        /// <param name="optionsAction">
        ///     Specifies customized integration setup options to be used with SimpleInjector via its MS DI
        ///     Integration
        /// </param>
        /// <param name="containerAction">
        ///     Specified which lambda will be run over the SimpleInjector container instance before it is used by the Selratia
        ///     Framework
        /// </param>
        /// <param name="ourContainerAction">
        ///     Specifies which lambda will be run over the SimpleInjectorContainer instance that is an
        ///     IServiceProvider accepted by Selratia Framework API.
        /// </param>
        public static ISelratiaServiceCollection UseSelratiaBindingsWithSimpleInjector(
            this IServiceCollection services,
            Action<SimpleInjectorAddOptions> optionsAction,
            Action<Container>? containerAction = default,
            Action<ISimpleInjectorContainer>? ourContainerAction = default)
        {
            // Same as the parameterless-logger overload, but the caller's options action replaces
            // the default AspNetCore and controller activation setup.
            return UseSelratiaBindingsWithSimpleInjector(services, new ConsoleLogger(),
                optionsAction, containerAction, ourContainerAction);
        }

        /// <summary>
        ///     Replaces the DI container in the Asp.Net Core application with SimpleInjector via its MS DI integration and also
        ///     runs the specified lambdas that can customize the SimpleInjector container instance before and after it is used.
        ///     Enables Selratia bindings.
        ///     see https://simpleinjector.org/aspnetcore for details.
        /// </summary>
        /// <param name="services">Services collection in the Asp.Net Core application</param>
        /// <param name="logger">Logger used by Selratia Framework to diagnose bootstrapping issues</param>
        /// <param name="containerAction">
        ///     Specified which lambda will be run over the SimpleInjector container instance before it is used by the Selratia
        ///     Framework
        /// </param>
        /// <param name="ourContainerAction">
        ///     Specifies which lambda will be run over the SimpleInjectorContainer instance that is an
        ///     IServiceProvider accepted by Selratia Framework API.
        /// </param>
        public static ISelratiaServiceCollection UseSelratiaBindingsWithSimpleInjector(
            this IServiceCollection services,
            IColibriLogger logger,
            Action<Container>? containerAction = default,
            Action<ISimpleInjectorContainer>? ourContainerAction = default)
        {
            // When no options action is given, the integration enables ASP.NET Core request
            // scoping and controller activation through Simple Injector. A caller who passes their
            // own options action replaces this default entirely, so it must add these calls itself
            // if controllers should still be resolved by the container.
            return UseSelratiaBindingsWithSimpleInjector(services, logger, options =>
            {
                options.AddAspNetCore()
                    .AddControllerActivation();
            }, containerAction, ourContainerAction);
        }

        /// <summary>
        ///     Replaces the DI container in the Asp.Net Core application with SimpleInjector via its MS DI integration and also
        ///     runs the specified lambdas that can customize the SimpleInjector container instance before and after it is used.
        ///     Enables Selratia bindings.
        ///     see https://simpleinjector.org/aspnetcore for details.
        /// </summary>
        /// <param name="services">Services collection in the Asp.Net Core application</param>
        /// <param name="logger">Logger used by Selratia Framework to diagnose bootstrapping issues</param>
        /// <param name="optionsAction">
        ///     Specifies customized integration setup options to be used with SimpleInjector via its MS DI
        ///     Integration
        /// </param>
        /// <param name="containerAction">
        ///     Specified which lambda will be run over the SimpleInjector container instance before it is used by the Selratia
        ///     Framework
        /// </param>
        /// <param name="ourContainerAction">
        ///     Specifies which lambda will be run over the SimpleInjectorContainer instance that is an
        ///     IServiceProvider accepted by Selratia Framework API.
        /// </param>
        public static ISelratiaServiceCollection UseSelratiaBindingsWithSimpleInjector(
            this IServiceCollection services,
            IColibriLogger logger,
            Action<SimpleInjectorAddOptions> optionsAction,
            Action<Container>? containerAction = default,
            Action<ISimpleInjectorContainer>? ourContainerAction = default)
        {
            // All other overloads end here; this is the only place the container is created,
            // customized and handed to the Selratia binding layer, and the result of Complete is
            // what callers get back.
            return ColibriDependencyInjection.Build()
                .UseSimpleInjector(c =>
                {
                    // The caller's container action runs before AddSimpleInjector, so
                    // registrations and container options it sets are in place before the ASP.NET
                    // Core integration is wired to this container.
                    containerAction?.Invoke(c);
                    // The integration is wired inside the UseSimpleInjector callback so it targets
                    // the very container instance the Selratia binding layer builds on, not a
                    // separately created one.
                    services.AddSimpleInjector(c, optionsAction);
                }, ourContainerAction)
                .Complete();
        }
    }
}
