namespace Enterprise.Tests
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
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
    using Selratia.Spectrometer.Abstractions.Constants;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
    using Selratia.Spectrometer.Legacy.Abstractions;
    using Xunit;

    /// <summary>
    /// Rules the spectrometer driver families below compute without a device: SelreRel (the
    /// MSEZ/CFEZ base and the MiniScan EZ 4000S), ZaltaZo, CYLARIA (over GarleVia), the Zalterix
    /// pair VeldeVan/VelleVik, TordeTro, TordeNo, SolvoNia, TortaVia and ZalleNia; and the settings
    /// panels of the drivers written for the desktop's list (AlraLio Ci6x and Ci7xxx, Konica
    /// Minolta CM-26xx).
    /// </summary>
    [Collection("ServiceLocator")]
    public class DriversMoreFamiliesTests
    {
        /// <summary>
        /// The SelreRel MiniScan EZ 4000S (over the MSEZ/CFEZ base) is due for calibration once
        /// its configured interval in hours has run out since the last calibration (UTC).
        /// </summary>
        [Fact]
        public void SelreRelCalibrationIsDueWhenTheConfiguredIntervalHasRunOut()
        {
            var driver = Create<SelreRelMiniScanEZ4000S.SelreRelMiniScanEz4000SSpectroDriver>();
            var configuration = new SelreRelMiniScanEZ4000S.SelreRelMiniScanEz4000SConfigDs();
            configuration.Configuration.AddConfigurationRow("MSEZ-1", DateTime.UtcNow.AddHours(-13), 12);
            driver.ConfigurationDS = configuration;
            var row = ((SelreRelMiniScanEZ4000S.SelreRelMiniScanEz4000SConfigDs)driver.ConfigurationDS).Configuration[0];

            Assert.True(driver.NeedsCalibration);
            row.LastCalibrationDateInUtc = DateTime.UtcNow.AddHours(-11);
            Assert.False(driver.NeedsCalibration);
            row.CalibrationInterval = 10;
            Assert.True(driver.NeedsCalibration);
        }

        /// <summary>
        /// The ZaltaZo (UltraScan PRO) calibration expires four hours after the stored date; an
        /// undefined date always asks for calibration.
        /// </summary>
        [Fact]
        public void ZaltaZoCalibrationExpiresAfterFourHours()
        {
            var driver = Create<ZaltaZo.ZaltaZoSpectroDriver>();
            var row = ((ZaltaZo.UltraScanPROConfigDS)driver.ConfigurationDS).Configuration[0];

            row.LastCalibrationDate = DateTime.UtcNow.AddHours(-3.5);
            Assert.False(driver.NeedsCalibration);
            row.LastCalibrationDate = DateTime.UtcNow.AddHours(-4.5);
            Assert.True(driver.NeedsCalibration);
            row.LastCalibrationDate = DateTime.MinValue;
            Assert.True(driver.NeedsCalibration);
        }

        /// <summary>
        /// The CYLARIA (SF600 line) driver names the instrument from the model character of the
        /// status reply: 'f' is an SF450 with transmission and an SF400 without, and an unlisted
        /// (or upper-case) character is UNKNOWN. The GarleVia base calls this hook only while
        /// connecting to a device, so it is reached by reflection.
        /// </summary>
        [Fact]
        public void CylariaModelCharacterNamesTheInstrument()
        {
            var driver = Create<CYLARIA.SelveraSf600SpectroDriver>();
            var hook = typeof(CYLARIA.SelveraSf600SpectroDriver).GetMethod("GetRealInstrumentTypeAsync", BindingFlags.NonPublic | BindingFlags.Instance)!;
            InstrumentType Model(char model, bool transmission) =>
                ((Task<InstrumentType>)hook.Invoke(driver, new object[] { model, transmission, CancellationToken.None })!).Result;

            Assert.Same(InstrumentType.SELVERA_SF600, Model('s', false));
            Assert.Same(InstrumentType.SELVERA_SF450, Model('f', true));
            Assert.Same(InstrumentType.SELVERA_SF400, Model('f', false));
            Assert.Same(InstrumentType.SELVERA_100, Model('r', true));
            Assert.Same(InstrumentType.UNKNOWN, Model('S', false));
        }

        /// <summary>
        /// A standard that was stored on a Selvera Ethernet instrument without a gloss value comes
        /// back with empty gloss and gloss-angle elements. Downloading it reads both as no gloss;
        /// it does not fail. The XML only arrives from a device, so the private reader is reached
        /// by reflection.
        /// </summary>
        [Fact]
        public void SelveraStandardWithoutGlossDownloads()
        {
            var driver = Create<Selvera1000.Selvera1000SpectroDriver>();
            var xml = new XmlDocument();
            xml.LoadXml("<standard><name>Red</name><reflectance><data><start>400</start><step>10</step><points>31</points><refl>"
                + string.Concat(Enumerable.Range(0, 31).Select(i => "<R>" + (40 + i).ToString(CultureInfo.InvariantCulture) + "</R>"))
                + "</refl></data></reflectance><mode>I</mode><gloss></gloss><glossangle></glossangle></standard>");
            var dto = new StandardAndJobDetailsDto();

            typeof(RenviRix.SelveRaEthernetDriverBase).GetMethod("FillDetailsDto", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(driver, new object[] { dto, xml.SelectSingleNode("standard")! });

            Assert.Equal("Red", dto.Name);
            Assert.Null(dto.Gloss);
            Assert.Null(dto.GlossAngle);
        }

        /// <summary>
        /// The Zalterix pair read the device service's tab-separated reflectance reply into the
        /// configured wavelength count. VeldeVan: 36 points take the 31 values into 400..700 nm and
        /// repeat the end values into 380/390 and 710..730 nm; 16 points take every second value.
        /// VelleVik: the first fields in order, a comma read as the decimal point. The reply only
        /// arrives from a device, so the private reader is reached by reflection.
        /// </summary>
        [Fact]
        public void ZalterixPairReadTheReflectanceReplyIntoTheConfiguredWavelengths()
        {
            var reply = string.Join("\t", Enumerable.Range(0, 31).Select(i => (0.40 + i / 100.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)));

            var veldeVan = Create<VeldeVan.VeldeVanSpectroDriver>();
            var veldeRow = ((VeldeVan.VeldeVanConfigDS)veldeVan.ConfigurationDS).Configuration[0];
            var veldeRead = typeof(VeldeVan.VeldeVanSpectroDriver).GetMethod("ExtractReflectanceArrayFromString", BindingFlags.NonPublic | BindingFlags.Instance)!;
            veldeRow.Wavelengths = 36;
            var wide = (double[])veldeRead.Invoke(veldeVan, new object[] { reply })!;
            Assert.Equal(36, wide.Length);
            Assert.Equal(new[] { 0.40, 0.40, 0.40, 0.41 }, wide.Take(4).ToArray());
            Assert.Equal(new[] { 0.69, 0.70, 0.70, 0.70, 0.70 }, wide.Skip(31).ToArray());
            veldeRow.Wavelengths = 16;
            var coarse = (double[])veldeRead.Invoke(veldeVan, new object[] { reply })!;
            Assert.Equal(Enumerable.Range(0, 16).Select(k => 0.40 + 2 * k / 100.0).ToArray(), coarse, new Close());

            var velleVik = Create<VelleVik.VelleVikSpectroDriver>();
            ((VelleVik.VelleVikConfigDS)velleVik.ConfigurationDS).Configuration[0].Wavelengths = 31;
            var velleRead = typeof(VelleVik.VelleVikSpectroDriver).GetMethod("ExtractReflectanceArrayFromString", BindingFlags.NonPublic | BindingFlags.Instance)!;
            var values = (double[])velleRead.Invoke(velleVik, new object[] { "0,25\t" + reply })!;
            Assert.Equal(31, values.Length);
            Assert.Equal(0.25, values[0]);
            Assert.Equal(0.69, values[30]);
        }

        /// <summary>
        /// The device service's framer cuts one message at a time from the received text, also
        /// when a message holds non-ASCII text (UTF-8 bytes and chars differ in count).
        /// </summary>
        [Fact]
        public void ZalterixFramerCutsANonAsciiFrameAndKeepsTheNextOne()
        {
            var framer = new Zalterix.ZalterixDeviceService.ZalterixFramer();
            var first = "BEGIN_MESSAGE\r\nTYPE: GetProperty\r\nNAME: Owner\r\nBEGIN_DATA\r\nMüller\r\nEND_DATA\r\nEND_MESSAGE";
            var second = "BEGIN_MESSAGE\r\nTYPE: GetValues\r\nNAME: Reflectance\r\nBEGIN_DATA\r\n0.40\r\nEND_DATA\r\nEND_MESSAGE";
            var buffer = "Ä " + first + "\r\n" + second;

            Assert.Equal(first, framer.nextToken(ref buffer));
            Assert.Equal(second, buffer);
            Assert.Equal(second, framer.nextToken(ref buffer));
            Assert.Equal("", buffer);
        }

        /// <summary>
        /// The TordeTro measure reply ("H") is read as the driver reads it: one skipped character,
        /// a success flag, the aperture in thousandths of an inch as four hex digits, then each
        /// value as the eight-hex-digit bits of an IEEE single; a string field carries a
        /// three-digit hex length.
        /// </summary>
        [Fact]
        public void TordeTroMeasureReplyIsReadFromFixedWidthHexFields()
        {
            string Bits(float value) => BitConverter.ToInt32(BitConverter.GetBytes(value), 0).ToString("X8");
            var parser = new TordeTro.HLParser
            {
                ResponseString = "H" + "1" + "03E8" + Bits(0.5f) + Bits(-0.25f) + "005hello",
            };

            Assert.True(parser.SkipItem(1).BooleanItem);
            Assert.Equal(1000, parser.IntegerItem);
            Assert.Equal(0.5f, parser.SingleItem);
            Assert.Equal(-0.25f, parser.SingleItem);
            Assert.Equal("hello", parser.StringItem);
            Assert.False(parser.HasMore);

            parser.ResponseString = "H0";
            Assert.False(parser.SkipItem(1).BooleanItem);
        }

        /// <summary>
        /// TordeNo moves the 16 values the instrument reports at its own wavelengths onto the
        /// program's 400..700 nm grid by three-point (quadratic) interpolation, so values on a
        /// parabola come out exact at every target, the first and last ones extrapolated. The
        /// rule is private and runs only on a device's reply, so it is reached by reflection.
        /// </summary>
        [Fact]
        public void TordeNoInterpolatesTheDeviceWavelengthsOntoTheProgramsGrid()
        {
            var interpolate = typeof(TordeNo.TordeNoSpectroDriver).GetMethod("Interpolate", BindingFlags.NonPublic | BindingFlags.Static)!;
            double Curve(double x) => 0.2 + 0.001 * (x - 400) - 0.000002 * (x - 400) * (x - 400);
            var deviceWavelengths = Enumerable.Range(0, 16).Select(k => 403.0 + 20 * k + (k % 3)).ToArray();
            var grid = Enumerable.Range(0, 16).Select(k => 400.0 + 20 * k).ToArray();

            var result = (double[])interpolate.Invoke(null, new object[] { deviceWavelengths.Select(Curve).ToArray(), deviceWavelengths, grid })!;

            Assert.Equal(grid.Select(Curve).ToArray(), result, new Close());
        }

        /// <summary>
        /// The SolvoNia (Mercury) measure answer is read after a 21-character header whose 13th
        /// character must be 'x': the 40 comma-separated percentages are scaled by the stored
        /// absolute white over the measured white of the configured specular component (SCE
        /// here), and points 4..34 become the 31-point spectrum. The answer only comes from a
        /// device, so the private reader is reached by reflection.
        /// </summary>
        [Fact]
        public void SolvoNiaMeasureAnswerIsCorrectedByTheStoredWhite()
        {
            var driver = Create<SolvoNia.SelveraMercurySpectroDriver>();
            var row = ((SolvoNia.SolvoNiaConfigurationDS)driver.ConfigurationDS).Configuration[0];
            row.SpecularComponent = "E";
            row.WhiteTileSCEAbsolute = string.Join(" ", Enumerable.Repeat("90", 40));
            row.WhiteTileSCEMeasured = string.Join(" ", Enumerable.Range(0, 40).Select(n => n == 4 ? "90" : "88"));
            row.WhiteTileSCIAbsolute = string.Join(" ", Enumerable.Repeat("50", 40));
            row.WhiteTileSCIMeasured = string.Join(" ", Enumerable.Repeat("100", 40));
            var spectrum = new SpectrumBO();
            ((ISpectroDriver)driver).Spectrum = spectrum;
            var answer = new string('0', 12) + "x" + new string('0', 8) + string.Join(",", Enumerable.Range(0, 40).Select(n => (40 + n).ToString()));

            typeof(SolvoNia.SelveraMercurySpectroDriver).GetMethod("ExtractSpectrum", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(driver, new object[] { answer });

            var values = SpectrumEncryptDecrypt.SpectrumStringToArray(Assert.Single(spectrum.Spectrum).YData);
            Assert.Equal(31, values.Length);
            Assert.Equal(0.44, values[0], 6);
            Assert.Equal(0.45 * 90 / 88, values[1], 6);
            Assert.Equal(0.74 * 90 / 88, values[30], 6);
        }

        /// <summary>
        /// TortaVia keeps one calibration time per mode and aperture/measurement spot pair: only
        /// the time of the row's current pair counts against the interval, and a pair it does not
        /// know always asks for calibration.
        /// </summary>
        [Fact]
        public void TortaViaCalibrationCountsOnlyTheCurrentSettingsTime()
        {
            var row = new TortaVia.TortaViaConfigDS().Configuration.NewConfigurationRow();
            var old = DateTime.UtcNow.AddHours(-10);
            row.CalibrationInterval = 4;
            row.isReflectance = true;
            row.LastCalTrans = old;
            row.LastCalReflLavLav = old;
            row.LastCalReflLavMav = old;
            row.LastCalReflLavSav = old;
            row.LastCalReflMavMav = old;
            row.LastCalReflMavSav = DateTime.UtcNow.AddHours(-1);
            row.LastCalReflSavSav = DateTime.UtcNow;
            row.Aperture = "MAV";

            row.MeasurementSpot = "SAV";
            Assert.False(TortaVia.TortaViaSpectroDriver.IsCalibrationRequired(row));
            row.MeasurementSpot = "MAV";
            Assert.True(TortaVia.TortaViaSpectroDriver.IsCalibrationRequired(row));
            row.Aperture = "SAV";
            row.MeasurementSpot = "SAV";
            Assert.False(TortaVia.TortaViaSpectroDriver.IsCalibrationRequired(row));
            row.Aperture = "XAV";
            Assert.True(TortaVia.TortaViaSpectroDriver.IsCalibrationRequired(row));
            row.isReflectance = false;
            Assert.True(TortaVia.TortaViaSpectroDriver.IsCalibrationRequired(row));
            row.LastCalTrans = DateTime.UtcNow;
            Assert.False(TortaVia.TortaViaSpectroDriver.IsCalibrationRequired(row));
        }

        /// <summary>
        /// Creates a driver as the desktop's driver loader does (with the object factory), with
        /// what the desktop's main bindings register for drivers; message boxes are taken silently.
        /// </summary>
        /// <summary>
        /// The ZalleNia (Color-Eye) driver reads its four reflectance blocks (two leading fields,
        /// then 36 percent values from 380 nm) into the spectrum of the configured specular mode and
        /// aperture, as reflectance; without a finished calibration ("11" in the status) it refuses.
        /// Only a device's replies lead there, so the reading is reached by reflection.
        /// </summary>
        [Fact]
        public void ZalleNiaReadsTheConfiguredBlockAndRefusesWithoutCalibration()
        {
            var driver = Create<ZalleNia.ZalleNiaSpectroDriver>();
            var row = ((ZalleNia.ColorEyeConfigurationDS)driver.ConfigurationDS).Configuration[0];
            row.SpecularMode = "SCE";
            row.Aperture = "SAV";
            row.SpectrumFormat = (int)SpectrumFormat.R3801036.Enum;
            driver.Spectrum = new SpectrumBO();
            string Block(double offset) => "0,1," + string.Join(",", Enumerable.Range(0, 36).Select(i => (offset + i).ToString(System.Globalization.CultureInfo.InvariantCulture)));
            void Set(string field, object value) =>
                typeof(ZalleNia.ZalleNiaSpectroDriver).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(driver, value);
            var extract = typeof(ZalleNia.ZalleNiaSpectroDriver).GetMethod("ExtractSpectrum", BindingFlags.Instance | BindingFlags.NonPublic)!;
            Set("resultMeasurementSciSav", Block(10));
            Set("resultMeasurementSceSav", Block(40));
            Set("resultMeasurementSciRav", Block(20));
            Set("resultMeasurementSceRav", Block(30));

            Set("status", "10");
            Assert.False((bool)extract.Invoke(driver, null)!);
            Assert.Empty(driver.Spectrum.Spectrum);

            Set("status", "11");
            Assert.True((bool)extract.Invoke(driver, null)!);
            var y = SpectrumEncryptDecrypt.SpectrumStringToArray(driver.Spectrum.Spectrum[0].YData);
            Assert.Equal(Enumerable.Range(0, 36).Select(i => (40 + i) / 100.0), y, new Close());
        }

        /// <summary>
        /// The instrument settings show the chosen driver's panel (and throw "wrong driver type" for a
        /// driver without one). The AlraLio Ci6x and Ci7xxx and the Konica Minolta CM-23d and CM-26d drivers,
        /// created as the driver loader creates them, each give a panel over their own configuration set.
        /// Nobody is signed in, so the AlraLio panels are disabled; a switch in the CM-26d's lands in its row.
        /// </summary>
        [Fact]
        public void DriversWrittenForTheDesktopListShowAPanelOverTheirOwnConfiguration()
        {
            var drivers = new ISpectroDriver[]
            {
                Create<AlraLioCi62.AlraLioCi62SpectroDriver>(), Create<AlraLioCi7610.AlraLioCi7610SpectroDriver>(),
                Create<KonicaMinoltaCM23d.KonicaMinoltaCm23dSpectroDriver>(), Create<KonicaMinoltaCM26d.KonicaMinoltaCm26dSpectroDriver>(),
            };
            foreach (var driver in drivers)
            {
                using (var panel = ((Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions.IHasSpectroDriverConfiguration)driver).ConfigurationControl)
                {
                    Assert.Same(driver.ConfigurationDS, panel.ConfigurationDS);
                    Assert.Equal(!driver.GetType().Name.StartsWith("AlraLio"), panel.Enabled);
                    if (driver is KonicaMinoltaCM26d.KonicaMinoltaCm26dSpectroDriver)
                    {
                        var row = driver.ConfigurationDS.Tables["Configuration"].Rows[0];
                        var showInactiveGroups = (DevExpress.XtraEditors.CheckEdit)panel.Controls.Find("checkEditShowInactiveGroups", true).Single();
                        showInactiveGroups.Checked = !(bool)row["ShowInactiveGroups"];
                        Assert.Equal(showInactiveGroups.Checked, (bool)row["ShowInactiveGroups"]);
                    }
                }
                ((IDisposable)driver).Dispose();
            }
        }

        private static T Create<T>()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>().Add<ColorimetryBindings>().Add<ComputationBindings>().Add<C5.C5Bindings>().Add<ServiceLegacyWindowsBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            // Nobody is signed in: no permission is held (the licence check is never passed).
            services.AddSingleton<ISpectrometerColibriPermissionValidator>(new NoPermissions());
            services.AddSingleton<ISpectrometerLogger>(new SilentSpectrometerLogger());
            services.AddSingleton<ISpectroMessageBoxHelper>(new SilentMessageBoxHelper());
            return (T)Activator.CreateInstance(typeof(T), collection.ObjectFactory)!;
        }

        private sealed class Close : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-9;
            public int GetHashCode(double obj) => 0;
        }

        private sealed class NoPermissions : ISpectrometerColibriPermissionValidator
        {
            public bool HasColibriPermission(Selratia.Permissions.Permission permission) => false;
        }

        private sealed class SilentMessageBoxHelper : ISpectroMessageBoxHelper
        {
            public void ErrorWithCaption(string errorText, string caption) { }
            public void WarningWithCaption(string warningText, string caption) { }
            public void InformationWithCaption(string infoText, string caption) { }
            public SpectroMessageBoxHelperDialogResult OkCancelQuestionWithCaption(string questionText, string caption) => SpectroMessageBoxHelperDialogResult.Cancel;
            public SpectroMessageBoxHelperDialogResult YesNoQuestionWithCaption(string questionText, string caption) => SpectroMessageBoxHelperDialogResult.No;
        }
    }
}
