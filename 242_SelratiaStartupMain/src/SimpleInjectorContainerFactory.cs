/*
 * Builds the application's dependency injection container on SimpleInjector. It sets the container
 * options, applies the binding modules in order, adds logger and HTTP client factory
 * registrations, completes the builder, and installs a creator that resolves each type inside its
 * own async scope. The SimpleInjector Container is captured from the configuration callback so
 * that registrations can be made on it directly.
 */
using System.Net.Http;
using CIELab3D.ConvexHull;
using Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection;
using Selratia.Auth.EfCore.Infrastructure.IocBindings;
using Selratia.Auth.Infrastructure.IocBindings;
using Selratia.Biz;
using Selratia.Biz.Diagnostics.Windows;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Computation;
using Selratia.Computation.Matching;
using Selratia.Domain;
using Selratia.Domain.WinForms.Windows;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SimpleInjector;
using Selratia.Framework.SimpleInjector.Extensions;
using Selratia.Framework.Windows;
using Selratia.ImportExportTools.Infrastructure.IocBindings;
using Selratia.Library.Backend;
using Selratia.LocalApp;
using Selratia.LocalApp.Windows;
using Selratia.Persistence;
using Selratia.Persistence.Demo;
using Selratia.Persistence.WinForms.Windows;
using Selratia.Produce.ProductionAssessment.Client.Bindings;
using Selratia.Reporting;
using Selratia.Root.Persistence.SimpleInjector.DiBindings;
using Selratia.Root.Plugins;
using Selratia.Root.ObriLin;
using Selratia.Root.Services;
using Selratia.Services;
using Selratia.Services.Configuration;
using Selratia.Services.Hub;
using Selratia.Services.Http;
using Selratia.Services.Legacy;
using Selratia.Services.Legacy.Windows;
using Selratia.Services.Pdf;
using Selratia.Services.ReportConverter;
using Selratia.Services.SpectroAbstraction;
using Selratia.Specify.Application.Bindings;
using Selratia.Ui;
using Selratia.Ui.Forms;
using Selratia.Ui.Message.Windows;
using SimpleInjector;
using SimpleInjector.Advanced;
using SimpleInjector.Lifestyles;

namespace Selratia.Startup.Main;

public static class SimpleInjectorContainerFactory
{
    // ReSharper disable once FunctionComplexityOverflow
    public static ISimpleInjectorContainer Create()
    {
        // Set only inside the UseSimpleInjector callback; the later Register call uses it with !
        // and would throw a NullReferenceException if that callback had not run by then.
        Container? container = null;

        var builder = ColibriDependencyInjection.Build()
            .UseSimpleInjector(c =>
                {
                    // Concrete classes that nobody registered are still created on request, and
                    // the container is not verified automatically on first resolve.
                    c.Options.ResolveUnregisteredConcreteTypes = true;
                    c.Options.EnableAutoVerification = false;

                    c.Options.PropertySelectionBehavior =
                        new PropertySelectionBehavior<Domain.Constants.DInjectAttribute>();

                    // Receives the current behaviour as its argument, so it must be set before
                    // anything else replaces ConstructorResolutionBehavior.
                    c.Options.ConstructorResolutionBehavior =
                        new UseInjectionAttributeConstructorResolutionBehaviour<Domain.Constants.DInjectAttribute>(
                            c.Options.ConstructorResolutionBehavior);

                    c.Options.ResolveUnregisteredConcreteTypes = true;
                    c.Options.EnableAutoVerification = false;
                    // A later registration of the same service replaces an earlier one instead of
                    // throwing, so registration order decides which implementation wins, as with
                    // the IHttpClientFactory registration below.
                    c.Options.AllowOverridingRegistrations = true;
                    // Scoped services live for one async scope; the scoped creator below opens
                    // such scopes.
                    c.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();
                    container = c;
                },
                s => { s.SessionLifeStyle = ObriLinLiveStyle.SessionLiveStyle; }
            )
            .Bind<AuthBindings>()
            .Bind<AuthEfCoreBindings>()
            .Bind(new AuthAspNetCoreBindings(null, null))
            .Bind<DomainBindings>()
            .Bind<ServiceBindings>()
            .Bind<HubBindings>()
            .Bind<ServiceLegacyBindings>()
            .Bind<ServiceLegacyWindowsBindings>()
            .Bind<SelratiaFrameworkWindowsBindings>()
            .Bind<RootServiceBindings>()
            .Bind<ServicePdfBindings>()
            .Bind<ServiceReportConverterBindings>()
            .Bind<ServicesSpectroAbstractionBindings>()
            .Bind<BizBindings>()
            .Bind<ImportExportBindings>()
            .Bind<LocalLicensingBindings>()
            .Bind<LocalLicensingWindowsBindings>()
            .Bind<ComputationBindings>()
            .Bind<ComputationMatchingBindings>()
            .Bind<ComputationMatchingLoggingBindings>()
            .Bind<PersistenceBindings>()
            .Bind<PersistenceDemoBindings>()
            .Bind<PersistenceWinFormsBindings>()
            .Bind<RootPersistenceBindingsForRichClient>()
            .Bind<UiBindings>()
            .Bind<ColibriUiFormsBindings>()
            .Bind<LibraryBackendBindings>()
            .Bind<SpecifyApplicationBindings>()
            .Bind<C5.C5Bindings>()
            .Bind<C7Bindings>()
            .Bind<C7WindowsBindings>()
            .Bind<C8Bindings>()
            .Bind<global::C15.C15Bindings>()
            .Bind<global::C15.Windows.C15WindowsBindings>()
            .Bind<UiMessageWindowsBindings>()
            .Bind<C1Bindings>()
            .Bind<C1WindowsBindings>()
            .Bind<C13WindowsBindings>()
            .Bind<PowerBiBindings>()
            .Bind<BizLocalSettingsBindings>()
            .Bind<BizLocalSettingsWindowsBindings>()
            .Bind<BizDiagnosticsWindowsBindings>()
            .Bind<PwiClientBindings>()
            .Bind<CieLab3DConvexHullBindings>()
            .Bind<DomainWinFormsWindowsBindings>()
            .Bind<ColibriMainBindings>()
            .Bind(new PluginBindings(new LocalConfigurationManager()))
            .Bind<ConfigurationBindings>();

        // Runs after all Bind calls but before Complete, and reuses
        // ConfigurationBindings.Configuration and the same session lifestyle.
        RootServiceBindingsStatic.DoServiceBindingsLogger(container!,
            ConfigurationBindings.Configuration,
            ObriLinLiveStyle.SessionLiveStyle);

        // One StaticHttpClientFactory is shared by every consumer for the container's lifetime.
        container!.Register<IHttpClientFactory, StaticHttpClientFactory>(Lifestyle.Singleton);
        Selratia.Framework.SimpleInjector.ISimpleInjectorContainer iSimpleInjectorContainer = builder.Complete();

        // Each type passed to this lambda is created inside a fresh async scope, which is disposed
        // as soon as Create returns. Scoped dependencies are therefore new for each call, and any
        // disposable scoped ones are already disposed when the caller receives the result.
        DiContainer.SetScopedCreatorLambda(type =>
        {
            using (AsyncScopedLifestyle.BeginScope(container!))
            {
                return iSimpleInjectorContainer.ObjectFactory.Create(type);
            }
        });
        return iSimpleInjectorContainer;
    }
}
