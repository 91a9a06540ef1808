namespace Enterprise.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using AlteRio;
    using DevExpress.XtraEditors;
    using FennoVan.Model;
    using Microsoft.Extensions.DependencyInjection;
    using NixSpectro2;
    using NixUniversalSDK;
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
    /// Rules the spectrometer drivers AlteRio, FennoVan FD-5/FD-7 and Nix Spectro 2
    /// compute without a device.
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
            // As the desktop's main bindings register them for the drivers.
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

        /// <summary>
        /// A Nix Spectro 2 that is connected measures at once: the device's successful result makes
        /// Measure return true and report the measurement completed, and the device stays selected.
        /// </summary>
        [Fact]
        public void NixSpectro2MeasuresWithAConnectedDevice()
        {
            var driver = (NixSpectro2SpectroDriver)Activator.CreateInstance(typeof(NixSpectro2SpectroDriver), DesktopObjectFactory())!;
            var type = typeof(NixSpectro2SpectroDriver);
            // Calibrated an hour ago with a day's interval, so no calibration is due.
            var config = (NixSpectro2Config)((ISpectroDriver)driver).ConfigurationDS;
            config.Configuration[0].CalibrationInterval = 24;
            config.Configuration[0].LastCalibrationTrans = DateTime.UtcNow.AddHours(-1);
            var device = new ConnectedNixDevice();
            var selected = type.GetField("selectedDevice", BindingFlags.Instance | BindingFlags.NonPublic)!;
            selected.SetValue(driver, device);
            var statuses = new List<MeasureStatusEventArgs.MeasurementStatus>();
            driver.MeasureStatus += (_, e) => statuses.Add(e.Status);

            Assert.True(driver.Measure());
            Assert.Equal(1, device.Measurements);
            Assert.Contains(MeasureStatusEventArgs.MeasurementStatus.Completed, statuses);
            Assert.Same(device, selected.GetValue(driver));
        }

        /// <summary>A Nix device that is connected over USB and answers every command with success.</summary>
        private sealed class ConnectedNixDevice : IDeviceCompat
        {
            public int Measurements;
            public string Id => "usb-1";
            public string Name => "Nix Spectro 2";
            public string SerialNumber => "N2-TEST";
            public DeviceVersion SoftwareVersion { get; } = new DeviceVersion();
            public DeviceVersion HardwareVersion { get; } = new DeviceVersion();
            public DeviceVersion FirmwareVersion { get; } = new DeviceVersion();
            public int? BatteryLevel => 100;
            public DeviceState State => DeviceState.Connected;
            public InterfaceType InterfaceType => InterfaceType.Usb;
            public bool SupportsFieldCalibration => false;
            public bool FieldCalibrationEnabled => false;
            public bool FieldCalibrationDue => false;
            public double FieldCalibrationMaxDelta => 0;
            public double? ReferenceTemperature => null;
            public double? ScanTemperature => null;
            public int Rssi => 0;
            public bool? ExtPowerState => true;
            public int ScanCount => 0;
            public DateTime? ReferenceDate => null;
            public DeviceType Type => DeviceType.Undefined;
            public bool SupportsRgbFeedback => false;
            public bool RgbFeedbackEnabled => false;
            public bool SupportsHapticFeedback => false;
            public bool HapticFeedbackEnabled => false;
            public event EventHandler Connected { add { } remove { } }
            public event EventHandler<DeviceStatusArgs> Disconnected { add { } remove { } }
            public event EventHandler<BatteryStateEventArgs> BatteryStateChanged { add { } remove { } }
            public event EventHandler<ExtPowerStateEventArgs> ExtPowerStateChanged { add { } remove { } }
            public Task<DeviceStatus> ConnectAsync() => Task.FromResult(DeviceStatus.None);
            public void Disconnect() { }
            public Task<DeviceResult> MeasureAsync(ScanMode[] modes)
            {
                Measurements++;
                return Task.FromResult(new DeviceResult { Status = CommandStatus.Success });
            }
            public Task<DeviceResult> SetRgbFeedbackEnabledAsync(bool enabled) => Task.FromResult(new DeviceResult());
            public Task<DeviceResult> SetHapticFeedbackEnabledAsync(bool enabled) => Task.FromResult(new DeviceResult());
            public Task<DeviceResult> SetFieldCalibrationEnabledAsync(bool enabled) => Task.FromResult(new DeviceResult());
            public Task<DeviceResult> RunFieldCalibrationAsync(string tileString) => Task.FromResult(new DeviceResult());
            public bool? IsTileStringValid(string tileString) => true;
        }

        /// <summary>
        /// Text typed into the Nix Spectro 2's calibration interval box that is no number leaves
        /// the stored interval as it was, instead of throwing out of the change handler.
        /// </summary>
        [Fact]
        public void NixSpectro2PanelIgnoresACalibrationIntervalThatIsNoNumber()
        {
            var config = new NixSpectro2Config();
            config.Configuration.AddConfigurationRow(false, 8, DateTime.UtcNow, ScanModeType.Default().Id, "N2-1");
            using var panel = new NixSpectro2.ConfigurationControl(config);
            // As opening the panel does: fills the list 4, 8, 24 and selects 8.
            typeof(NixSpectro2.ConfigurationControl).GetMethod("ConfigurationControlLoad", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null)!
                .Invoke(panel, null);
            var interval = (ComboBoxEdit)panel.Controls.Find("comboBoxCalibrationInterval", true).Single();

            interval.EditValue = "eight";

            Assert.Equal(8, config.Configuration[0].CalibrationInterval);
        }
    }
}
