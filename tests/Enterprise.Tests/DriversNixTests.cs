namespace Enterprise.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using AlteRio;
    using FennoVan.Model;
    using Microsoft.Extensions.DependencyInjection;
    using NixSpectro2;
    using Selratia.BusinessObject;
    using Selratia.Colorimetry;
    using Selratia.Compute.Infrastructure;
    using Selratia.Computation;
    using Selratia.Domain;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.EncryptionDecryption;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Selratia.Services.Legacy.Windows;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
    using Selratia.Spectrometer.Legacy.Abstractions;
    using Xunit;

    /// <summary>
    /// Rules the spectrometer drivers AlteRio (213), FennoVan FD-5/FD-7 (223) and Nix Spectro 2
    /// (240) compute without a device.
    /// </summary>
    [Collection("ServiceLocator")]
    public class DriversNixTests
    {
        private static IObjectFactory DesktopObjectFactory()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>().Add<ColorimetryBindings>().Add<ComputationBindings>().Add<C5.C5Bindings>().Add<ServiceLegacyWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            // As the desktop's main bindings (242) register them for the drivers.
            services.AddSingleton<ISpectrometerLogger>(new SilentSpectrometerLogger());
            services.AddSingleton<ISpectroMessageBoxHelper, Selratia.Spectrometer.Windows.OnTheWayOut.SpectroMessageBoxHelper>();
            return collection.ObjectFactory;
        }

        /// <summary>
        /// The AlteRio's spectrum reply holds 31 tab-separated percent values (400-700 nm) with '.'
        /// as decimal point; each is divided by 100, added to the spectrum and reported as data
        /// arrived. A reply shorter than 10 characters adds nothing. The reply parse is private and
        /// only a device answer reaches it, so it is called by reflection.
        /// </summary>
        [Fact]
        public void AlteRioReplyBecomesTheSpectrum()
        {
            var driver = (AlteRioSpectroDriver)Activator.CreateInstance(typeof(AlteRioSpectroDriver), DesktopObjectFactory())!;
            var spectrum = new SpectrumBO();
            ((ISpectroDriver)driver).Spectrum = spectrum;
            var statuses = new List<MeasureStatusEventArgs.MeasurementStatus>();
            driver.MeasureStatus += (_, e) => statuses.Add(e.Status);

            var type = typeof(AlteRioSpectroDriver);
            var reply = type.GetField("spectrumString", BindingFlags.Instance | BindingFlags.NonPublic)!;
            var parse = type.GetMethod("GetMeasuredSpectrum", BindingFlags.Instance | BindingFlags.NonPublic)!;

            reply.SetValue(driver, "12.5");
            parse.Invoke(driver, null);
            Assert.Empty(spectrum.Spectrum);
            Assert.False(driver.IsSpectrumAvailable());

            var percent = Enumerable.Range(0, 31).Select(i => 20 + i * 2.25).ToArray();
            reply.SetValue(driver, string.Join("\t", percent.Select(v => v.ToString("0.00", CultureInfo.InvariantCulture))) + "\t\r");
            parse.Invoke(driver, null);

            var row = Assert.Single(spectrum.Spectrum);
            var values = SpectrumEncryptDecrypt.SpectrumStringToArray(row.YData);
            Assert.Equal(31, values.Length);
            for (var i = 0; i < 31; i++)
            {
                Assert.Equal(percent[i] / 100, values[i], 10);
            }
            Assert.Equal(MeasureStatusEventArgs.MeasurementStatus.DataArrived, Assert.Single(statuses));
            Assert.True(driver.IsSpectrumAvailable());
        }

        /// <summary>
        /// An FD-5/FD-7 certification colour keeps at most eight ASCII characters of its name in
        /// the device's byte layout; the name and the enabled switch survive a round trip through
        /// those bytes, and a switched-off colour reads back as disabled.
        /// </summary>
        [Fact]
        public void FennoVanCertificationColourNameIsCutToEightCharacters()
        {
            var colour = new Fd75CertificationColorData(false) { ColorDataName = "PaperWhite01", CieL = 95.5f };
            Assert.Equal("PaperWhi", colour.ColorDataName);

            var copy = new Fd75CertificationColorData(colour.AsByteArray);
            Assert.Equal("PaperWhi", copy.ColorDataName);
            Assert.Equal(95.5f, copy.CieL);
            Assert.False(copy.EnabledColorData);

            copy.ColorDataName = "K";
            copy.EnabledColorData = true;
            var again = new Fd75CertificationColorData(copy.AsByteArray);
            Assert.Equal("K", again.ColorDataName);
            Assert.True(again.EnabledColorData);
        }

        /// <summary>
        /// The Nix Spectro 2 needs calibrating once the configured interval in hours has passed
        /// since the last calibration (UTC), or when the interval or date is not set.
        /// </summary>
        [Fact]
        public void NixSpectro2CalibrationIsDueAfterTheInterval()
        {
            var config = new NixSpectro2Config();
            var recent = config.Configuration.AddConfigurationRow(false, 4, DateTime.UtcNow.AddHours(-3), "M1", "N2-1");
            var old = config.Configuration.AddConfigurationRow(true, 8, DateTime.UtcNow.AddHours(-9), "M2", "N2-2");
            var unset = config.Configuration.NewConfigurationRow();
            unset.CalibrationInterval = 24;
            config.Configuration.AddConfigurationRow(unset);

            Assert.False(NixSpectro2SpectroDriver.IsCalibrationRequired(recent));
            Assert.True(NixSpectro2SpectroDriver.IsCalibrationRequired(old));
            Assert.True(NixSpectro2SpectroDriver.IsCalibrationRequired(unset));
            Assert.True(NixSpectro2SpectroDriver.IsCalibrationRequired(null));
        }
    }
}
