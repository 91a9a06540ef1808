/*
 * Builds a dependency injection container with the options and module bindings the desktop uses,
 * then resolves a sample service from each module inside an async scope. Build also returns the
 * raw SimpleInjector container captured from the configuration callback. This lets a test add the
 * registrations the desktop's own bindings would make before anything is resolved. A further test
 * checks that the desktop logger adapter passes on a message carrying JSON without treating its
 * braces as placeholders.
 */
using System;
using System.Linq;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SimpleInjector;
using Selratia.Framework.SimpleInjector.Extensions;
using Selratia.LocalApp;
using Selratia.Produce.ProductionAssessment.Client.Bindings;
using Selratia.Root.Services;
using Selratia.Services;
using Selratia.Services.Legacy;
using Selratia.Services.Legacy.Windows;
using SimpleInjector;
using SimpleInjector.Advanced;
using SimpleInjector.Lifestyles;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The service parts' bindings in a container built as the desktop's SimpleInjectorContainerFactory builds it.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ServicesContainerTests
    {
        /// <summary>
        /// Returns the wrapped container from Complete together with the raw Container. The tests
        /// use only the raw one, because it exposes Register, GetInstance and scoping directly.
        /// </summary>
        private static (ISimpleInjectorContainer Built, Container Container) Build()
        {
            Container container = null;
            var builder = ColibriDependencyInjection.Build()
                .UseSimpleInjector(c =>
                    {
                        c.Options.PropertySelectionBehavior =
                            new PropertySelectionBehavior<Selratia.Domain.Constants.DInjectAttribute>();
                        c.Options.ConstructorResolutionBehavior =
                            new UseInjectionAttributeConstructorResolutionBehaviour<Selratia.Domain.Constants.DInjectAttribute>(
                                c.Options.ConstructorResolutionBehavior);
                        // Concrete classes that no module registers are still created on request,
                        // so a service can depend on a plain class without a binding.
                        c.Options.ResolveUnregisteredConcreteTypes = true;
                        // SimpleInjector would otherwise verify the whole container on the first
                        // resolve. Several registrations here depend on services that only the
                        // desktop's own bindings provide, so full verification would fail even
                        // though the services the tests resolve are complete.
                        c.Options.EnableAutoVerification = false;
                        // Later bindings replace earlier ones instead of throwing. The order of
                        // the Bind calls below therefore decides which implementation wins, for
                        // example ServiceLegacyWindowsBindings' config reader over
                        // ServiceLegacyBindings'.
                        c.Options.AllowOverridingRegistrations = true;
                        // Scoped registrations, including the session lifestyle set below, resolve
                        // only inside AsyncScopedLifestyle.BeginScope. That is why each test opens
                        // a scope before resolving.
                        c.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();
                        // The raw container is captured here and must be set by the time the
                        // logger and the HTTP client factory are registered below; otherwise those
                        // calls hit a null reference.
                        container = c;
                    },
                    s => { s.SessionLifeStyle = Lifestyle.Scoped; })
                .Bind<Selratia.Auth.Infrastructure.IocBindings.AuthBindings>()
                .Bind<Selratia.Auth.EfCore.Infrastructure.IocBindings.AuthEfCoreBindings>()
                .Bind(new Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection.AuthAspNetCoreBindings(null, null))
                .Bind<Selratia.Domain.DomainBindings>()
                .Bind<ServiceBindings>()
                .Bind<Selratia.Services.Hub.HubBindings>()
                .Bind<ServiceLegacyBindings>()
                .Bind<ServiceLegacyWindowsBindings>()
                .Bind<RootServiceBindings>()
                .Bind<Selratia.Services.Pdf.ServicePdfBindings>()
                .Bind<Selratia.Services.ReportConverter.ServiceReportConverterBindings>()
                .Bind<Selratia.Services.SpectroAbstraction.ServicesSpectroAbstractionBindings>()
                .Bind<Selratia.Biz.BizBindings>()
                .Bind<LocalLicensingBindings>()
                .Bind<Selratia.Computation.ComputationBindings>()
                .Bind<Selratia.Computation.Matching.ComputationMatchingBindings>()
                .Bind<Selratia.Persistence.PersistenceBindings>()
                .Bind<Selratia.Persistence.WinForms.Windows.PersistenceWinFormsBindings>()
                .Bind<Selratia.Root.Persistence.SimpleInjector.DiBindings.RootPersistenceBindingsForRichClient>()
                .Bind<Selratia.Library.Backend.LibraryBackendBindings>()
                .Bind<Selratia.Specify.Application.Bindings.SpecifyApplicationBindings>()
                .Bind<LocalAppBindings>()
                .Bind<PwiClientBindings>()
                .Bind<ConfigurationBindings>();
            // These are registered on the raw container after every module binding. With
            // overriding allowed, they take precedence over any earlier registration for the same
            // services.
            RootServiceBindingsStatic.DoServiceBindingsLogger(container, ConfigurationBindings.Configuration, Lifestyle.Scoped);
            container.Register<System.Net.Http.IHttpClientFactory, Selratia.Services.Http.StaticHttpClientFactory>(Lifestyle.Singleton);
            return (builder.Complete(), container);
        }

        [Fact]
        public void MainServicesOfEachServicePartResolveFromTheDesktopContainer()
        {
            // The modules the desktop binds that are built are bound; what only its own bindings register
            // (IAppType, IUserState, IColibriClaimsPrincipalProvider ...) is not, so services that
            // need those are left out here.
            var (_, container) = Build();
            // SimpleInjector locks the container on the first resolve, so all registrations are
            // made beforehand. The scope is needed because the session lifestyle is scoped.
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // ServiceBindings: singletons that hold the logger and the Transient product-info helper.
                Assert.Same(container.GetInstance<Selratia.Domain.Interfaces.Services.IColibriLoggerSingleton>(),
                    container.GetInstance<Selratia.Domain.Interfaces.Services.IColibriLoggerSingleton>());
                Assert.NotNull(container.GetInstance<Selratia.Licensing.Abstractions.IColibriLicensingHttpClient>());
                Assert.IsType<Selratia.Services.ImportExport.ExportExceptionHandler>(
                    container.GetInstance<Selratia.Domain.Interfaces.Services.ImportExport.IExportExceptionHandler>());
                // ServiceLegacyBindings: the node settings the calculation node starts from (server and node themselves need the
                // persistence module's repositories or hit the logger mismatch).
                Assert.IsType<Selratia.Services.Legacy.CalcNode.ColibriCalcNodeSettingsProvider>(
                    container.GetInstance<Selratia.Domain.Interfaces.Services.ICalcNodeSettingsProvider>());
                // ServiceLegacyWindowsBindings override ServiceLegacyBindings' stand-in for the config reader.
                Assert.IsType<Selratia.Services.Legacy.Database.ConfigReader>(container.GetInstance<Selratia.Domain.Interfaces.Persistence.IConfigReader>());
                // LocalAppBindings
                Assert.IsType<DummySessionTypeProvider>(container.GetInstance<Selratia.Licensing.Abstractions.ISessionTypeProvider>());
                // PwiClientBindings
                Assert.NotNull(container.GetInstance<Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces.IColorimetryEngine>());
                // ConfigurationBindings' configuration (RootServiceBindings' IPropertyTypeService
                // picks its implementation through the persistence module's IUserDbConnection).
                Assert.NotNull(container.GetInstance<Microsoft.Extensions.Configuration.IConfiguration>());
            }
        }
    
        [Fact]
        public void PersistenceBindingsHandTheDesktopTheEf6RepositoriesForALocalDatabase()
        {
            // ColibriMainBindings register the desktop's app type and connection state this way.
            var (_, container) = Build();
            // These registrations must come before the scope below, because SimpleInjector refuses
            // new registrations once an instance has been resolved. A delegate registration
            // without a lifestyle is transient, so every resolve calls the lambda again.
            container.Register<Selratia.Startup.Common.Abstractions.IAppType>(() => Selratia.Startup.Common.AppType.Colibri);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IApplication, Selratia.Biz.AppState.Application.ApplicationRichClient>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IUserState, Selratia.Biz.AppState.UserStateLocale>(Lifestyle.Singleton);
            container.Register<Selratia.Services.SettingsServer.ISettingsServiceClientService, Selratia.Services.SettingsServer.RichClientSettingsServiceClientService>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider, Selratia.Services.Legacy.Auth.ColibriRichClientClaimsPrincipalProvider>(Lifestyle.Singleton);
            // GivenConnection returns a fixed connection string, so the database connection chain
            // can be built without the desktop's own provider.
            container.Register<Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IDbConnectionProvider, GivenConnection>(Lifestyle.Singleton);
            container.Register<Selratia.Domain.Interfaces.Persistence.IUserDbConnection, Selratia.Biz.AppState.Connection.UserDbConnectionRichClient>(Lifestyle.Singleton);
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // The folder repository is expected to be the Ef6 implementation once the app
                // type, user state and connection registrations above are present.
                Assert.IsType<Selratia.Persistence.Ef6Persistence.Repositories.FolderEf6Repository>(
                    container.GetInstance<Selratia.Domain.Interfaces.Persistence.Repositories.IFolderRepository>());
            }
        }
    
        /// <summary>Stands for the desktop's private RichClientDbConnectionProvider (the user's readonly connection).</summary>
        private sealed class GivenConnection : Selratia.Auth.Abstractions.ExternalApiV1.Interfaces.IDbConnectionProvider
        {
            public System.Threading.Tasks.Task<string> GetConnectionStringAsync(System.Threading.CancellationToken ct = default) =>
                System.Threading.Tasks.Task.FromResult("Server=127.0.0.1;Database=Colibri");
        }

        /// <summary>
        /// Collects the formatted text of each InfoFormat call instead of writing it anywhere, so
        /// the test sees exactly what reached the logger.
        /// </summary>
        private sealed class FormattingLogger : Selratia.Framework.Logging.DummyLogger, Selratia.Domain.Interfaces.Services.IColibriLoggerSingleton
        {
            public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();

            // Formats as the program's log4net-backed logger does.
            public override void InfoFormat(string format, params object[] args) => Lines.Add(string.Format(format, args));
        }

        [Fact]
        public void LocalAppLoggerWritesAMessageHoldingJsonAsItIs()
        {
            var target = new FormattingLogger();
            Microsoft.Extensions.Logging.ILogger<Selratia.ImportExportTools.Infrastructure.Cxf.CxF3Reader> logger = new ColibriDotNetLogger(target);

            // The argument contains braces. If the message already filled in from the template
            // were passed to InfoFormat as its format string, string.Format would read those
            // braces as placeholders and throw a FormatException.
            Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(logger, "Read {Json}", "{\"name\":\"Red\"}");

            // Assert.Single also proves the call produced exactly one line.
            Assert.Equal("Read {\"name\":\"Red\"}", Assert.Single(target.Lines));
        }
    }
}
