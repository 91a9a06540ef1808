using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using KonicaMinoltaCM25d;
using KonicaMinoltaCM26dG;
using KonicaMinoltaCmSdk;
using Microsoft.Extensions.DependencyInjection;
using MinoltaCM2600;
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

namespace Enterprise.Tests
{
    [Collection("ServiceLocator")]
    public class DriversKonicaMinoltaCm26Tests
    {
        [Fact]
        public void Cm26dGCalibrationIsDueOnceItsIntervalHasElapsed()
        {
            var configuration = new Cm26dGConfig();
            var row = configuration.Configuration.AddConfigurationRow("Auto", 31, 24, DateTime.UtcNow.AddHours(-23),
                false, false, false, 1, "100", false);

            Assert.False(KonicaMinoltaCm26dGSpectroDriver.IsCalibrationRequired(row));

            row.LastCalTrans = DateTime.UtcNow.AddHours(-25);
            Assert.True(KonicaMinoltaCm26dGSpectroDriver.IsCalibrationRequired(row));

            row.SetCalibrationIntervalNull();
            Assert.True(KonicaMinoltaCm26dGSpectroDriver.IsCalibrationRequired(row));
            Assert.True(KonicaMinoltaCm26dGSpectroDriver.IsCalibrationRequired(null));
        }

        /// <summary>
        /// The CM-25d exchanges tolerances only with firmware of major version 1 or later: then the
        /// driver asks for its 32 tolerance ids (colour coordinates, indices, the colour-difference
        /// formulas and opacity); an older firmware gets none. The rule is private to the driver
        /// (it runs on the version a connected instrument reports), so it is reached by reflection.
        /// </summary>
        [Fact]
        public void Cm25dToleranceIdsDependOnTheFirmwareVersion()
        {
            var rule = typeof(KonicaMinoltaCm25dSpectroDriver).GetMethod("GetSupportedToleranceIds",
                BindingFlags.NonPublic | BindingFlags.Static)!;

            var ids = (List<CmSdk.CmToleranceId>)rule.Invoke(null, new object[] { "1.20" })!;
            Assert.Equal(32, ids.Count);
            Assert.Equal(32, ids.Distinct().Count());
            Assert.Equal(CmSdk.CmToleranceId.UL, ids[0]);
            Assert.Contains(CmSdk.CmToleranceId.DE2000, ids);
            Assert.Contains(CmSdk.CmToleranceId.DEhunter, ids);
            Assert.Equal(CmSdk.CmToleranceId.UOpacity, ids.Last());

            Assert.Null(rule.Invoke(null, new object[] { "0.9" }));
        }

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
        /// A CM-2600d measurement answers with four lines (SCI, SCE, SCI with cutoff, SCE with
        /// cutoff): a status and four more header fields, then the percent values. With the default
        /// configuration (31 wavelengths, SCI, cutoff filter on, a CM-2600d) fields 5 to 35 of the
        /// SCI-cutoff line, divided by 100, become the one spectrum, between a begin and an end
        /// status. The lines arrive through the serial port's receive event, so the driver's
        /// private answer fields and its extraction are reached by reflection.
        /// </summary>
        [Fact]
        public void Cm2600ReplyLinesBecomeTheSpectrum()
        {
            var driver = (MinoltaCm2600SpectroDriver)Activator.CreateInstance(typeof(MinoltaCm2600SpectroDriver), DesktopObjectFactory())!;
            var spectrum = new SpectrumBO();
            ((ISpectroDriver)driver).Spectrum = spectrum;
            var statuses = new List<MeasureStatusEventArgs.MeasurementStatus>();
            driver.MeasureStatus += (_, e) => statuses.Add(e.Status);

            string Line(double offset) => "OK00,0,0,0,0," + string.Join(",",
                Enumerable.Range(0, 39).Select(i => (offset + i).ToString("0.00", CultureInfo.InvariantCulture)));
            void SetAnswer(string field, string line) =>
                typeof(MinoltaCm2600SpectroDriver).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(driver, line);
            SetAnswer("resultMeasurementSci", Line(10));
            SetAnswer("resultMeasurementSce", Line(20));
            SetAnswer("resultMeasurementSciCutoff", Line(30));
            SetAnswer("resultMeasurementSceCutoff", Line(40));

            typeof(MinoltaCm2600SpectroDriver).GetMethod("ExtractSpectrum", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(driver, null);

            var row = Assert.Single(spectrum.Spectrum);
            var values = SpectrumEncryptDecrypt.SpectrumStringToArray(row.YData);
            Assert.Equal(31, values.Length);
            for (var i = 0; i < 31; i++)
            {
                Assert.Equal((30 + i) / 100.0, values[i], 10);
            }
            Assert.Equal(new[] { MeasureStatusEventArgs.MeasurementStatus.BeginMeasure, MeasureStatusEventArgs.MeasurementStatus.EndMeasure },
                statuses.ToArray());

            driver.Dispose();
        }
    }
}
