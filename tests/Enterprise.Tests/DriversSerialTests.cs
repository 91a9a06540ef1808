namespace Enterprise.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using BrimeRa;
    using CE2180;
    using JH.CommBase;
    using Microsoft.Extensions.DependencyInjection;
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
    /// Rules the serial-line spectrometer drivers compute without a device: the SP6x/9xx family
    /// (the WeltaFen base and BrimeRa) and the CE2180. The drivers are created as the
    /// desktop's driver loader creates them, with the desktop's object factory.
    /// </summary>
    [Collection("ServiceLocator")]
    public class DriversSerialTests
    {
        private static IObjectFactory DesktopObjectFactory()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>().Add<ColorimetryBindings>().Add<ComputationBindings>().Add<C5.C5Bindings>().Add<ServiceLegacyWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            // As the desktop's main bindings register them for the drivers.
            services.AddSingleton<ISpectrometerLogger>(new SilentSpectrometerLogger());
            services.AddSingleton<ISpectroMessageBoxHelper, Selratia.Spectrometer.Windows.OnTheWayOut.SpectroMessageBoxHelper>();
            return collection.ObjectFactory;
        }

        /// <summary>
        /// An SP6x/9xx measurement answers with three lines. The first is the spectrum: 31
        /// comma-separated percent values (400-700 nm), each read with the invariant culture and
        /// divided by 100, added to the driver's spectrum and reported as in progress. The next
        /// two lines are counted and skipped, so a line in spectral layout there adds nothing; a
        /// first line of another field count adds no spectrum either.
        /// </summary>
        [Fact]
        public void Sp6x9xxReplyLineBecomesTheSpectrum()
        {
            var driver = (BrimeRaSpectroDriver)Activator.CreateInstance(typeof(BrimeRaSpectroDriver), DesktopObjectFactory())!;
            var spectrum = new SpectrumBO();
            ((ISpectroDriver)driver).Spectrum = spectrum;
            var statuses = new List<MeasureStatusEventArgs.MeasurementStatus>();
            driver.MeasureStatus += (_, e) => statuses.Add(e.Status);

            var percent = Enumerable.Range(0, 31).Select(i => 40 + i * 1.5).ToArray();
            var line = string.Join(",", percent.Select(v => v.ToString("0.00", CultureInfo.InvariantCulture)));

            driver.OnReceiveStatus(null!, new ComPort.ReceiveEventArgs { s = "OK" });
            Assert.Empty(spectrum.Spectrum);

            driver.OnReceiveStatus(null!, new ComPort.ReceiveEventArgs { s = line });
            driver.OnReceiveStatus(null!, new ComPort.ReceiveEventArgs { s = line });
            driver.OnReceiveStatus(null!, new ComPort.ReceiveEventArgs { s = line });

            var row = Assert.Single(spectrum.Spectrum);
            var values = SpectrumEncryptDecrypt.SpectrumStringToArray(row.YData);
            Assert.Equal(31, values.Length);
            for (var i = 0; i < 31; i++)
            {
                Assert.Equal(percent[i] / 100, values[i], 10);
            }
            Assert.Equal(new[] { MeasureStatusEventArgs.MeasurementStatus.measurementInProgress }, statuses.ToArray());
            Assert.Equal(400, row.SpectrumConditionsRow.FirstValue);
            Assert.Equal(31, row.SpectrumConditionsRow.ValuesCount);

            driver.Dispose();
        }

        /// <summary>
        /// The CE2180 sends its measurement as lines; the first seven are joined with commas, the
        /// eighth completes the reply. Of the joined fields the first four are skipped and the
        /// next 31 are percent values, divided by 100 into the spectrum. The receive handler is
        /// private to the driver (the line calls it), so it is reached by reflection.
        /// </summary>
        [Fact]
        public void Ce2180ReplyLinesBecomeTheSpectrum()
        {
            var driver = (CE2180SpectroDriver)Activator.CreateInstance(typeof(CE2180SpectroDriver), DesktopObjectFactory())!;
            var spectrum = new SpectrumBO();
            ((ISpectroDriver)driver).Spectrum = spectrum;
            var onReceive = typeof(CE2180SpectroDriver).GetMethod("OnReceiveSpectrum", BindingFlags.NonPublic | BindingFlags.Instance)!;

            var percent = Enumerable.Range(0, 31).Select(i => 20 + i * 2.5).ToArray();
            var text = percent.Select(v => v.ToString("0.0", CultureInfo.InvariantCulture)).ToArray();
            var lines = new List<string> { "11,0,0,7" };
            lines.Add(string.Join(",", text.Take(6)));
            for (var i = 6; i < 31; i += 5)
            {
                lines.Add(string.Join(",", text.Skip(i).Take(5)));
            }
            lines.Add("");
            Assert.Equal(8, lines.Count);

            foreach (var line in lines)
            {
                Assert.Empty(spectrum.Spectrum);
                onReceive.Invoke(driver, new object[] { driver, new ComPort.ReceiveEventArgs { s = line } });
            }

            var row = Assert.Single(spectrum.Spectrum);
            var values = SpectrumEncryptDecrypt.SpectrumStringToArray(row.YData);
            Assert.Equal(percent.Select(v => v / 100).ToArray(), values, new ToleranceComparer());

            driver.Dispose();
        }

        private sealed class ToleranceComparer : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-9;

            public int GetHashCode(double obj) => 0;
        }
    }
}
