/*
 * Drives a CM-36d spectrophotometer on top of a shared base class, keeping all settings in a
 * one-row XML configuration dataset. The constructor loads that dataset, falling back to defaults
 * when the file is missing, empty or unreadable, and then builds the spectrum conditions from it.
 * Overridden selector methods read the COM port, measurement area, specular component and spectrum
 * format from that row and pass them to the base class. CheckInstrumentConfiguration pushes the
 * finder, specular and area settings to the device through CmSdk. UpdateConfigurationFile stamps
 * the last calibration date, which NeedsCalibration compares with the stored interval.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Image = System.Drawing.Image;
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;
using KonicaMinoltaCm36xxBase;
using KonicaMinoltaCmSdk;

namespace KonicaMinoltaCM36d
{
    public sealed class KonicaMinoltaCm36dSpectroDriver : KonicaMinoltaCm36xxBase.KonicaMinoltaCm36xxBase,
    ISpectroDriverV2, 
    IHasSpectroDriverConfiguration, 
    ISpectroDriverConnectSync,
    ISpectroDriverNeedsCalibrationSync
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.KonicaMinoltaCm36d;

        /// <summary>
        /// Every ConfigurationRow helper reads row 0 of this dataset, so it has to hold at least
        /// one row once LoadConfiguration returns.
        /// </summary>
        private Cm36dConfig configurationDs;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        #region MANDATORY Properties

        public KonicaMinoltaCm36dSpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory, MasterInstrumentType)
        { 
            // The order matters: InitSpectrumConditions reads the configuration row, so the
            // configuration has to be loaded first.
            LoadConfiguration();
            InitSpectrumConditions();
        }
        public override string DriverDisplayName => DisplayName;
        public static string DisplayName => MasterInstrumentType.DisplayName;

        protected override void InitSpectrumConditions()
        {
            // The table is cleared and then gets exactly one row, so a rebuild after a
            // configuration change replaces the conditions rather than appending to them.
            SpectrumConditions.Clear();

            var measurementType = SelectedMeasurementType();
            // Both the geometry and the specular component come from the single SCI/SCE setting.
            KonicaMinoltaCmSdk.ToColibriEnumsConverter.GetGeometryTypeAndSpecularComponent(
                SelectedMeasurementConditionScie(),
                out var geometry,
                out var specularComponent);
            var measurementSpectrumFormat = SelectedMeasurementSpectrumFormat();
            // Wavelengths are always in nm and values are absolute. When no instrument serial
            // number is known, an empty string is stored.
            var spectrumConditionsRow = SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                measurementType.SpectrumType,
                geometry.Code,
                specularComponent.SpecularTypeCode,
                measurementSpectrumFormat.FirstValue,
                measurementSpectrumFormat.Step,
                measurementSpectrumFormat.ValuesCount,
                "nm",
                "absolute",
                (string)SpectrumOriginType.Measured,
                SupplierName,
                InstrumentType.InstrumentId,
                InstrumentSerialNumber.HasValue ? InstrumentSerialNumber.ToString() : string.Empty,
                string.Empty,
                SelectedMeasurementArea().Id,
                0,
                2);
        }

        /// <summary>
        /// The setter keeps the same dataset instance and replaces its contents by clearing and
        /// merging. Any ConfigurationControl built over configurationDs therefore still refers to
        /// the live data. Spectrum conditions are rebuilt on every set, even when the same instance
        /// is assigned.
        /// </summary>
        public DataSet ConfigurationDS 
        { 
            get => configurationDs;
            set
            {
                if (configurationDs != value)
                {
                    configurationDs.Clear();
                    if (value != null)
                    {
                        configurationDs.Merge(value);
                    }
                }

                InitSpectrumConditions();
            }
        }
        #endregion

        #region Configuration

        /// <summary>
        /// Any exception while reading, such as malformed XML, is logged and replaced by a default
        /// configuration, so the driver can always start with a row.
        /// </summary>
        private void LoadConfiguration()
        {
            try
            {
                Logger.LogDebug("Loading configuration.");
                var configFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
                configurationDs = new Cm36dConfig();
                if (File.Exists(configFileName))
                {
                    Logger.LogDebug("Loading configuration from file.");
                    configurationDs.ReadXml(configFileName);
                }

                if (configurationDs == null || configurationDs.Configuration.Count < 1)
                {
                    CreateDefaultConfiguration();
                }
            }
            catch (Exception ex)
            {
                Logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
                CreateDefaultConfiguration();
            }
        }

        /// <summary>
        /// The arguments follow the column order of the typed row: COM port "Auto", measurement
        /// area, calibration interval, last calibration date, specular component and spectrum
        /// format, each taking the instrument's default.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            Logger.LogDebug("Creating default configuration.");
            configurationDs = new Cm36dConfig();
            configurationDs.Configuration.AddConfigurationRow(
                "Auto",
                MeasurementArea.Default(InstrumentType).Id,
                CalibrationInterval.Default(),
                CalibrationDate.DefaultLastCalibrationDate(),
                MeasurementConditionScie.Default(InstrumentType).Id,
                MeasurementSpectrumFormat.Default(InstrumentType).Id);
        }

        /// <summary>
        /// The bool compound operator &amp;= does not short-circuit, so all three SDK calls run
        /// even after one of them fails. Their error texts are collected, and a single message box
        /// shows all of them.
        /// </summary>
        protected override bool CheckInstrumentConfiguration()
        {
            var success = true;
            var comPort = ComPort();

            var errorMessage = new StringBuilder();
            var measurementConditionScie = SelectedMeasurementConditionScie();
            var measurementArea = SelectedMeasurementArea();
            var desiredFinderState = DesiredFinderState();

            success &= CmSdk.SetFinderEnable(out string err3, desiredFinderState, comPort);
            AppendLineIfNotEmpty(errorMessage, err3);
            success &= CmSdk.SetSpecularComponentIfNotAlreadySet(out string err1, measurementConditionScie.MeasCondScie, comPort);
            AppendLineIfNotEmpty(errorMessage, err1);
            success &= CmSdk.SetMeasurementAreaIfNotAlreadySet(out string err2, measurementArea.MeasArea, comPort);
            AppendLineIfNotEmpty(errorMessage, err2);

            if (!success)
            {
                SpectroMessageBoxHelper.ErrorWithCaption(errorMessage.ToString(), SpectroLiteralsResx.ERROR);
            }

            return success;
        }
        #endregion

        #region ISpectroDriverModeConfiguration
        /// <summary>
        /// Each access creates a new control over the same dataset instance.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

        public Image InstrumentImage
        {
            get
            {
                var assembly = Assembly.GetExecutingAssembly();
                // The resource name is built from the namespace, giving
                // "KonicaMinoltaCM36d.CM36d.jpg"; if the resource is missing, the property returns
                // null.
                using (var resourceStream = assembly.GetManifestResourceStream($"{nameof(KonicaMinoltaCM36d)}.CM36d.jpg"))
                {
                    // Copying into a new Bitmap detaches the image from the stream, which is
                    // disposed when the using block ends; an image made by Image.FromStream needs
                    // its stream to stay open.
                    return resourceStream == null ? null : new Bitmap(Image.FromStream(resourceStream));
                }
            }
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            DisposeBase();
        }
        #endregion

        #region ConfigurationRow helpers
        /// <summary>
        /// All configuration reads go through the first row only.
        /// </summary>
        private Cm36dConfig.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        /// <summary>
        /// This instrument always measures in reflection.
        /// </summary>
        protected override MeasurementType SelectedMeasurementType()
        {
            return MeasurementType.Reflected;
        }

        private MeasurementConditionScie SelectedMeasurementConditionScie()
        {
            // A null column yields the instrument default. A stored id that is not recognised also
            // falls back to the default, through FromIdOrDefault.
            return ConfigurationRow.IsSpecularComponentNull()
                ? MeasurementConditionScie.Default(InstrumentType)
                : MeasurementConditionScie.FromIdOrDefault(ConfigurationRow.SpecularComponent, InstrumentType);
        }

        protected override MeasurementArea SelectedMeasurementArea()
        {
            return ConfigurationRow.IsMeasurementAreaNull()
            ? MeasurementArea.Default(InstrumentType)
            : MeasurementArea.FromIdOrDefault(ConfigurationRow.MeasurementArea, InstrumentType);
        }

        protected override MeasurementSpectrumFormat SelectedMeasurementSpectrumFormat()
        {
            return ConfigurationRow.IsSpectrumFormatNull()
            ? MeasurementSpectrumFormat.Default(InstrumentType)
            : MeasurementSpectrumFormat.FromIdOrDefault(ConfigurationRow.SpectrumFormat, InstrumentType);
        }
        
        /// <summary>
        /// Gloss measurement is always reported as disabled for this driver.
        /// </summary>
        protected override bool IsGlossMeasurementEnabled()
        {
            return false;
        }

        /// <summary>
        /// Returns 0 for "Auto" or a null column; otherwise it strips the first three characters
        /// and parses the rest.
        /// </summary>
        protected override int ComPort()
        {
            var stringValue = ConfigurationRow.IsComPortNull()
                ? "Auto"
                : ConfigurationRow.ComPort;

            // Convert from "COMX" (X = number) to X
            if (stringValue == "Auto")
            {
                return 0;
            }

            stringValue = stringValue.Substring(3); // skip the COM prefix
            // If parsing fails, TryParse leaves comPort at 0, so "COMx" gives 0, the same as
            // "Auto"; "COM7" gives 7.
            int.TryParse(stringValue, out int comPort);

            return comPort;
        }
        #endregion

        /// <summary>
        /// Sets the last calibration date to the current UTC time, then AcceptChanges commits the
        /// row so it no longer counts as modified in the dataset.
        /// </summary>
        protected override void UpdateConfigurationFile()
        {
            ConfigurationRow.LastCalibrationDate = CalibrationDate.UtcNow();
            ConfigurationRow.AcceptChanges();
        }

        protected override void UpdateGuiCalibrationRequired()
        {
            (ConfigurationControl as ConfigurationControl)?.UpdateGuiCalibrationRequired();
        }

        #region ISpectroDriverNeedsCalibrationSync

        /// <summary>
        /// Evaluated on each read against the live configuration row.
        /// </summary>
        public override bool NeedsCalibration => IsCalibrationRequired(ConfigurationRow);

        /// <summary>
        /// A null row or a null calibration interval always means calibration is required.
        /// Otherwise CalibrationDate.NeedsCalibration makes the decision from the last calibration
        /// date and the interval.
        /// </summary>
        public static bool IsCalibrationRequired(Cm36dConfig.ConfigurationRow configurationRow)
        {
            if (configurationRow == null || configurationRow.IsCalibrationIntervalNull())
            {
                return true;
            }

            return CalibrationDate.NeedsCalibration(configurationRow.LastCalibrationDate, configurationRow.CalibrationInterval);
        }
        #endregion
    }
}
