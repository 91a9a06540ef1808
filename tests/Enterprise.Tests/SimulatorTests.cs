namespace Enterprise.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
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
    using Selratia.Spectrometer.Legacy.Abstractions;
    using Simulator;
    using Xunit;

    /// <summary>
    /// The simulator, the program's own instrument, over the legacy driver base.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SimulatorTests
    {
        /// <summary>
        /// The driver is created as the driver loader creates a driver type (with the desktop's
        /// object factory), handed the state's spectrum as the spectro state does, and measured
        /// through the ISpectroDriver contract as the measure control calls it. The sample is a
        /// flat 50 % reflectance picked in the trigger window, measured without randomness: the
        /// spectrum comes back unchanged under the simulator's conditions, with its colour
        /// values, L* = 116 · 0.5^(1/3) − 16 = 76.07 and a* = b* = 0 whatever the light.
        /// </summary>
        [Fact]
        public void SimulatorMeasuresASampleIntoTheSpectrumItIsGiven()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>()
                .Add<ColorimetryBindings>()
                .Add<ComputationBindings>()
                .Add<C5.C5Bindings>()
                .Add<ServiceLegacyWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);

            var driver = (ISpectroDriver)Activator.CreateInstance(typeof(SimulatorSpectroDriver), collection.ObjectFactory)!;
            var spectrum = new SpectrumBO();
            driver.Spectrum = spectrum;
            var statuses = new List<MeasureStatusEventArgs.MeasurementStatus>();
            driver.MeasureStatus += (_, e) => statuses.Add(e.Status);

            var conditions = driver.SpectrumConditions.SpectrumConditions[0];
            var sample = Enumerable.Repeat(0.5, conditions.ValuesCount).ToArray();
            var simulator = (SimulatorSpectroDriver)driver;
            simulator.SetRandomness(0);
            simulator.NextY = sample;

            Assert.True(driver.Measure());

            Assert.Equal(new[] { MeasureStatusEventArgs.MeasurementStatus.BeginMeasure, MeasureStatusEventArgs.MeasurementStatus.EndMeasure }, statuses.ToArray());
            Assert.Same(sample, simulator.Y);
            Assert.NotEmpty(spectrum.Spectrum);
            var row = spectrum.Spectrum[0];
            Assert.Equal(1, row.Sequence);
            Assert.Equal(sample, SpectrumEncryptDecrypt.SpectrumStringToArray(row.YData));
            Assert.Equal("Simulator", row.SpectrumConditionsRow.InstrumentType);
            Assert.Equal(conditions.SpectrumConditions_OID, row.SpectrumConditionsRow.SpectrumConditions_OID);
            Assert.Equal(116 * Math.Pow(0.5, 1.0 / 3) - 16, row.L, 1);
            Assert.Equal(0, row.a, 1);
            Assert.Equal(0, row.b, 1);

            driver.Dispose();
        }

        /// <summary>
        /// The configuration control, taken from the driver as the instrument settings take it and
        /// shown, builds without raising its change handlers and loads the driver's configuration
        /// row: 36 points, randomness 25 and the serial number.
        /// </summary>
        [Fact]
        public void SimulatorConfigurationControlShowsTheDriversConfiguration()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>().Add<ColorimetryBindings>().Add<ComputationBindings>().Add<C5.C5Bindings>().Add<ServiceLegacyWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            var driver = (SimulatorSpectroDriver)Activator.CreateInstance(typeof(SimulatorSpectroDriver), collection.ObjectFactory)!;
            var config = ((Selratia.Biz.Datasets.SimulationConfigDS)driver.ConfigurationDS).Configuration[0];
            config.NoOfDatapoints = 36;
            config.Randomness = 25;
            config.SerialNumber = "SIM-0042";

            using (var form = new System.Windows.Forms.Form())
            {
                var control = driver.ConfigurationControl;
                form.Controls.Add(control);
                form.Show();

                Assert.Equal("36 (380 - 730 nm, 10nm)", control.Controls.Find("comboBoxNoDataPoints", true)[0].Text);
                Assert.Equal("25", control.Controls.Find("spinEditRandomness", true)[0].Text);
                Assert.Equal("SIM-0042", control.Controls.Find("textEditSerialNumber", true)[0].Text);
            }
            driver.Dispose();
        }
    }
}
