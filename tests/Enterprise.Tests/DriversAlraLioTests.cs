namespace Enterprise.Tests
{
    using System;
    using System.Reflection;
    using AlraLio964;
    using AlraLioCi64UV;
    using AlraLioSP68;
    using Microsoft.Extensions.DependencyInjection;
    using Selratia.Colorimetry;
    using Selratia.Compute.Infrastructure;
    using Selratia.Computation;
    using Selratia.Domain;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Selratia.Services.Legacy.Windows;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
    using Selratia.Spectrometer.Localization.Abstractions;
    using Selratia.Spectrometer.Legacy.Abstractions;
    using Xunit;

    /// <summary>
    /// Rules the AlraLio driver families compute without a device: the Ci6x family (its base and
    /// the Ci64UV) and the serial-line family (SP68, 530, 964).
    /// </summary>
    [Collection("ServiceLocator")]
    public class DriversAlraLioTests
    {
        /// <summary>
        /// A stored Ci6x spectrum comes from the device as space-separated percent values: each
        /// becomes a fraction (45.2 gives 0.452), and a token that does not parse becomes 0. The
        /// rule is private to the base (it runs inside the download, which needs the device
        /// library), so it is reached by reflection on the Ci64UV driver's base.
        /// </summary>
        [Fact]
        public void Ci6xStoredSpectrumReplyBecomesFractions()
        {
            var getYData = typeof(AlraLioCi64UVSpectroDriver).BaseType!
                .GetMethod("GetYData", BindingFlags.NonPublic | BindingFlags.Static)!;

            var spectrum = (double[])getYData.Invoke(null, new object[] { "45.2 50 n/a 100.0000" })!;

            Assert.Equal(new[] { 0.452, 0.5, 0.0, 1.0 }, spectrum);
        }

        /// <summary>
        /// The serial-line drivers, created as the desktop's driver loader creates them, refuse
        /// the connection check when no instrument answers on the line (no CTS): the check
        /// returns false with the "not connected or switched off" text.
        /// </summary>
        [Fact]
        public void SerialDriversRefuseTheConnectionCheckWithoutAnInstrument()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>().Add<ColorimetryBindings>().Add<ComputationBindings>().Add<C5.C5Bindings>().Add<ServiceLegacyWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            // As the desktop's main bindings register them for the drivers.
            services.AddSingleton<ISpectrometerLogger>(new SilentSpectrometerLogger());
            services.AddSingleton<ISpectroMessageBoxHelper, Selratia.Spectrometer.Windows.OnTheWayOut.SpectroMessageBoxHelper>();

            foreach (var type in new[] { typeof(AlraLioSP68SpectroDriver), typeof(AlraLio964SpectroDriver) })
            {
                var driver = (ISpectroDriverConnectSync)Activator.CreateInstance(type, collection.ObjectFactory)!;

                Assert.False(driver.CheckConnection(out var message, true));
                Assert.Equal(SpectroLiteralsResx.InstrumentNotConnectedOrSwitchOff, message);
                ((IDisposable)driver).Dispose();
            }
        }
    }
}
