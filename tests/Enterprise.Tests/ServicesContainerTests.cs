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
    /// The service parts' bindings in a container built as 242's SimpleInjectorContainerFactory builds it.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ServicesContainerTests
    {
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
                        c.Options.ResolveUnregisteredConcreteTypes = true;
                        c.Options.EnableAutoVerification = false;
                        c.Options.AllowOverridingRegistrations = true;
                        c.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();
                        container = c;
                    },
                    s => { s.SessionLifeStyle = Lifestyle.Scoped; })
                .Bind<ServiceBindings>()
                .Bind<ServiceLegacyBindings>()
                .Bind<ServiceLegacyWindowsBindings>()
                .Bind<RootServiceBindings>()
                .Bind<LocalLicensingBindings>()
                .Bind<LocalAppBindings>()
                .Bind<PwiClientBindings>()
                .Bind<ConfigurationBindings>();
            RootServiceBindingsStatic.DoServiceBindingsLogger(container, ConfigurationBindings.Configuration, Lifestyle.Scoped);
            return (builder.Complete(), container);
        }

        [Fact]
        public void MainServicesOfEachServicePartResolveFromTheDesktopContainer()
        {
            // Only the service parts' modules are bound; services whose constructors need the
            // repositories, factories and calculators of the persistence, domain and computation
            // modules (IFolderRepository, IColorantSetRepository, IColorCoordinateCalculator,
            // IColibriClaimsPrincipalProvider ...) are left out here. So are the 132 singletons that
            // take IColibriLoggerSingleton: 132 registers that logger Transient, and SimpleInjector
            // refuses a singleton holding a transient (lifestyle mismatch) - see the report.
            var (_, container) = Build();
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                // 132
                Assert.IsType<Selratia.Services.ImportExport.ExportExceptionHandler>(
                    container.GetInstance<Selratia.Domain.Interfaces.Services.ImportExport.IExportExceptionHandler>());
                // 086: the node settings the calculation node starts from (server and node themselves need the
                // persistence module's repositories or hit the logger mismatch).
                Assert.IsType<Selratia.Services.Legacy.CalcNode.ColibriCalcNodeSettingsProvider>(
                    container.GetInstance<Selratia.Domain.Interfaces.Services.ICalcNodeSettingsProvider>());
                // 122 overrides 086's stand-in for the config reader.
                Assert.IsType<Selratia.Services.Legacy.Database.ConfigReader>(container.GetInstance<Selratia.Domain.Interfaces.Persistence.IConfigReader>());
                // 155
                Assert.IsType<DummySessionTypeProvider>(container.GetInstance<Selratia.Licensing.Abstractions.ISessionTypeProvider>());
                // 025
                Assert.NotNull(container.GetInstance<Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces.IColorimetryEngine>());
                // 007: ConfigurationBindings' configuration (RootServiceBindings' IPropertyTypeService
                // picks its implementation through the persistence module's IUserDbConnection).
                Assert.NotNull(container.GetInstance<Microsoft.Extensions.Configuration.IConfiguration>());
            }
        }
    }
}
