namespace Enterprise.Tests
{
    using System;
    using Microsoft.Extensions.DependencyInjection;
    using MireMex;
    using Selratia.Colorimetry;
    using Selratia.Compute.Infrastructure;
    using Selratia.Computation;
    using Selratia.Domain;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Selratia.Services.Legacy.Windows;
    using Selratia.Spectrometer.Abstractions.Constants;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
    using Xunit;

    /// <summary>
    /// Rules the Mire driver family computes without a device (MireMex; MireRix holds no
    /// driver class, only its settings panel).
    /// </summary>
    [Collection("ServiceLocator")]
    public class DriversMireTests
    {
        /// <summary>
        /// The MireMex driver, created as the desktop's driver loader creates it, takes the
        /// spectrum conditions of every measurement from its configuration: a configuration set
        /// with filter M2 (cut-off 400) leaves exactly one conditions row, 45/0, 400 nm at step 10
        /// with 31 values, carrying that cut-off.
        /// </summary>
        [Fact]
        public void MireMexSpectrumConditionsFollowTheConfiguredFilter()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>().Add<ColorimetryBindings>().Add<ComputationBindings>().Add<C5.C5Bindings>().Add<ServiceLegacyWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            // Nobody is signed in: no permission is held (the licence check is never passed).
            services.AddSingleton<ISpectrometerColibriPermissionValidator>(new NoPermissions());
            services.AddSingleton<ISpectrometerLogger>(new SilentSpectrometerLogger());
            services.AddSingleton<ISpectroMessageBoxHelper, Selratia.Spectrometer.Windows.OnTheWayOut.SpectroMessageBoxHelper>();

            var driver = new MireMexSpectroDriver(collection.ObjectFactory);
            try
            {
                var configuration = new ExactConfigDS();
                configuration.Configuration.AddConfigurationRow(400, "Colibri", MireMexSpectroDriver.ConnectionMethodUsb, false, 1, 5d, "", "");

                driver.ConfigurationDS = configuration;

                var conditions = Assert.Single(driver.SpectrumConditions.SpectrumConditions);
                Assert.Equal(400, conditions.CutOff);
                Assert.Equal(400, conditions.FirstValue);
                Assert.Equal(10, conditions.Step);
                Assert.Equal(31, conditions.ValuesCount);
                Assert.Equal(GeometryType.GEOMETRY_45_0.Code, conditions.Geometry);
            }
            finally
            {
                driver.Dispose();
            }
        }

        private sealed class NoPermissions : ISpectrometerColibriPermissionValidator
        {
            public bool HasColibriPermission(Selratia.Permissions.Permission permission) => false;
        }
    }
}
