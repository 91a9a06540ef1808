/*
 * Builds the Simple Injector container behind the application's services. An options callback
 * configures the container, then the shared binding sets and the PDF creator bindings are added
 * and the settings service client is registered. DiContainer's scoped creator is then pointed at
 * the container. The container and its wrapper are captured from the two callbacks passed to
 * UseSelratiaBindingsWithSimpleInjector, and Create fails if either callback never supplied its
 * object.
 */
using System;
using Selratia.Auth.Infrastructure.IocBindings;
using Selratia.AspNet;
using Selratia.Auth.EfCore.Infrastructure.IocBindings;
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Biz;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework.SimpleInjector;
using Selratia.Framework.SimpleInjector.AspNetCoreExtensions.BindingExtensions;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.SettingsServer.Client;
using Microsoft.Extensions.DependencyInjection;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using Selratia.Framework.Architecture;
using Selratia.Services;

namespace Selratia.Startup.PdfCreator
{
    public static class SimpleInjectorContainerFactory
    {
        public static ISimpleInjectorContainer Create(IServiceCollection services)
        {
            Container? simpleInjectorContainer = null;
            ISimpleInjectorContainer? colibriSimpleInjectorContainer = null;

            var selratiaServices = services.UseSelratiaBindingsWithSimpleInjector(c =>
            {
                // Unregistered concrete classes are resolved on demand, and automatic verification
                // stays off.
                c.Options.ResolveUnregisteredConcreteTypes = true;
                c.Options.EnableAutoVerification = false;
                // Property selection and constructor choice both key on DInjectAttribute. The
                // constructor behaviour receives the default behaviour it replaces.
                c.Options.PropertySelectionBehavior = new PropertySelectionBehavior<DInjectAttribute>();
                c.Options.ConstructorResolutionBehavior = new UseInjectionAttributeConstructorResolutionBehaviour<DInjectAttribute>(
                    c.Options.ConstructorResolutionBehavior);
                c.Options.ResolveUnregisteredConcreteTypes = true;
                c.Options.EnableAutoVerification = false;
                simpleInjectorContainer = c;
                // A later registration of an already registered service replaces the earlier one
                // instead of throwing. This matters when the binding sets below register the same
                // service more than once.
                c.Options.AllowOverridingRegistrations = true;
            }, s =>
            {
                // The wrapper's session lifestyle maps to Simple Injector's scoped lifestyle. The
                // wrapper is kept as this method's return value.
                s.SessionLifeStyle = Lifestyle.Scoped;
                colibriSimpleInjectorContainer = s;
            });

            selratiaServices.Add<AuthBindings>();
            selratiaServices.Add<AuthEfCoreBindings>();
            selratiaServices.Add(new AuthAspNetCoreBindings(null, null));
            selratiaServices.Add<DomainBindings>();
            selratiaServices.Add<ServiceBindings>();
            selratiaServices.Add<BizBindings>();
            selratiaServices.Add<PdfCreatorStartupBindings>();

            services.AddSettingsServiceClient();

            // Stops here if the options callback never ran, before the lambda below captures a
            // null container.
            Check.NullCheck(simpleInjectorContainer, nameof(simpleInjectorContainer), nameof(Create));

            // Each DiContainer.CreateScoped call resolves through a new scope of its own. The scope
            // is not disposed on return: callers keep using the object, so its scoped dependencies
            // live as long as the object does.
            DiContainer.SetScopedCreatorLambda(type =>
            {
                return new Scope(simpleInjectorContainer).GetInstance(type);
            });

            // A null wrapper means the session callback never ran, and that is reported as an
            // exception.
            return colibriSimpleInjectorContainer ?? throw new Exception("Could not create simple injector root.");
        }
    }
}
