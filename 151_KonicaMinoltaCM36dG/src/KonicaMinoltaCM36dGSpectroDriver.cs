/*
 * Drives a CM-36dG spectrophotometer on top of the shared CM-36xx base class, keeping its settings
 * in a Cm36dGConfig dataset whose first row is read by every Selected* accessor. The constructor
 * loads that dataset from the driver's XML config file, or builds a default row, and then derives
 * a single spectrum-condition row from it. CheckInstrumentConfiguration sends the selected
 * settings to the instrument through the SDK and gathers any status messages into one error
 * dialog. Calibration state lives in the same row: UpdateConfigurationFile stamps the last
 * calibration date and NeedsCalibration compares that date against the interval.
 */
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using KonicaMinoltaCmSdk;
using KonicaMinoltaCm36xxBase;
using Microsoft.Extensions.Logging;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;

namespace KonicaMinoltaCM36dG
{
    public sealed class KonicaMinoltaCm36dGSpectroDriver : KonicaMinoltaCm36xxBase.KonicaMinoltaCm36xxBase, ISpectroDriverV2,
        ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration,
        ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        /// <summary>
        /// Passed to the base constructor and exposed through DriverMasterInstrumentType and
        /// DisplayName.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.KonicaMinoltaCm36dG;

        /// <summary>
        /// Replaced by a new instance in LoadConfiguration and CreateDefaultConfiguration; the
        /// ConfigurationDS setter merges into this same object instead of swapping it.
        /// </summary>
        private Cm36dGConfig configurationDs;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public KonicaMinoltaCm36dGSpectroDriver(IObjectFactory objectFactory) : base(objectFactory, MasterInstrumentType)
        {
            // Must run before InitSpectrumConditions, because that method reads ConfigurationRow,
            // which indexes row 0 of this dataset.
            LoadConfiguration();
            InitSpectrumConditions();
        }

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        protected override void InitSpectrumConditions()
        {
            Logger.LogDebug("Init spectrum conditions.");

            // Clearing first leaves exactly one spectrum-condition row, built from the current
            // configuration.
            SpectrumConditions.Clear();

            MeasurementType measurementType = SelectedMeasurementType();
            // Geometry and specular codes come from the measurement type combined with the
            // selected specular-component condition.
            ToColibriEnumsConverter.GetGeometryTypeAndSpecularComponent(measurementType, SelectedMeasurementConditionScie(), out GeometryType geometryType, out SpecularType specularType);

            MeasurementSpectrumFormat spectrumFormat = SelectedMeasurementSpectrumFormat();

            // Transmittance types always record the Lav area and ignore the configured one; the
            // serial number is an empty string while it is unknown.
            SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                measurementType.SpectrumType,
                geometryType.Code,
                specularType.SpecularTypeCode,
                spectrumFormat.FirstValue,
                spectrumFormat.Step,
                spectrumFormat.ValuesCount,
                "nm",
                "absolute",
                (string)SpectrumOriginType.Measured,
                SupplierName,
                InstrumentType.InstrumentId,
                InstrumentSerialNumber.HasValue ?  InstrumentSerialNumber.ToString() : string.Empty,
                string.Empty,
                measurementType.IsATransmittanceType() ? MeasurementArea.Lav.Id : SelectedMeasurementArea().Id,
                SelectedMeasurementConditionUv().CutOff,
                2);
        }

        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                // Assigning the same instance skips the clear, which would otherwise empty the
                // source before the merge; a null value leaves the dataset empty.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();

                    if (value != null)
                    {
                        configurationDs.Merge(value);
                    }
                }
                // Runs even when the same instance is assigned, so re-assigning after an in-place
                // edit still refreshes the spectrum conditions.
                InitSpectrumConditions();
            }
        }

        private void LoadConfiguration()
        {
            try
            {
                Logger.LogDebug("Loading configuration.");
                // The file path is derived from InstrumentDriverId, so each driver id gets its own
                // config file.
                string configFile = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

                configurationDs = new Cm36dGConfig();
                if (File.Exists(configFile))
                {
                    Logger.LogDebug("Loading configuration from file.");
                    configurationDs.ReadXml(configFile);
                }

                // A missing file and a file that holds no configuration rows both fall back to a
                // default row, so ConfigurationRow always has a row 0.
                if (configurationDs == null || configurationDs.Configuration.Count < 1)
                {
                    CreateDefaultConfiguration();
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while reading, such as malformed XML, discards the partly
                // read dataset, because CreateDefaultConfiguration allocates a fresh one.
                Logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
                CreateDefaultConfiguration();
            }
        }

        private void CreateDefaultConfiguration()
        {
            Logger.LogDebug("Creating default configuration.");
            configurationDs = new Cm36dGConfig();
            MeasurementType selectedType = MeasurementType.Default(InstrumentType);
            // "Auto" is the COM port value that makes ComPort return 0; the default mode depends
            // on whether the default measurement type allows gloss measurements.
            configurationDs.Configuration.AddConfigurationRow(
                "Auto",
                MeasurementArea.Default(InstrumentType).Id,
                CalibrationInterval.Default(),
                CalibrationDate.DefaultLastCalibrationDate(),
                MeasurementConditionScie.Default(InstrumentType).Id,
                selectedType.Id,
                MeasurementConditionUv.Default(InstrumentType).Id,
                MeasurementConditionMode.DefaultAccordingToGlossEnabledState(InstrumentType, selectedType.AllowGlossMeasurements()).Id,
                MeasurementSpectrumFormat.Default(InstrumentType).Id);
        }

        protected override bool CheckInstrumentConfiguration()
        {
            // The result is combined with &=, so every setting is still attempted after one fails
            // and all status lines reach the single message box.
            bool result = true;
            int comPort = ComPort();
            StringBuilder stringBuilder = new StringBuilder();

            var desiredMeasurementType = SelectedMeasurementType();
            string statusDescription;
            result &= CmSdk.SetMeasurementTypeIfNotAlreadySet(out statusDescription, desiredMeasurementType.MeasType, comPort);
            AppendLineIfNotEmpty(stringBuilder, statusDescription);

            var desiredConditionMode = SelectedMeasurementConditionMode();
            result &= CmSdk.SetMeasurementModeIfNotAlreadySet(out statusDescription, desiredConditionMode.MeasCondMode, comPort);
            AppendLineIfNotEmpty(stringBuilder, statusDescription);

            // Transmittance types only set the finder state; area, specular component and UV
            // cut-off are sent only for the other types.
            if (!desiredMeasurementType.IsATransmittanceType())
            {
                var desiredMeasurementArea = SelectedMeasurementArea();
                var desiredMeasurementConditionScie = SelectedMeasurementConditionScie();
                var desiredMeasurementConditionUv = SelectedMeasurementConditionUv();

                result &= CmSdk.SetFinderEnable(out statusDescription, DesiredFinderState(), comPort);
                AppendLineIfNotEmpty(stringBuilder, statusDescription);

                result &= CmSdk.SetSpecularComponentIfNotAlreadySet(out statusDescription, desiredMeasurementConditionScie.MeasCondScie, comPort);
                AppendLineIfNotEmpty(stringBuilder, statusDescription);

                result &= CmSdk.SetUvIfNotAlreadySet(out statusDescription, desiredMeasurementConditionUv.MeasCondUv, comPort);
                AppendLineIfNotEmpty(stringBuilder, statusDescription);

                result &= CmSdk.SetMeasurementAreaIfNotAlreadySet(out statusDescription, desiredMeasurementArea.MeasArea, comPort);
                AppendLineIfNotEmpty(stringBuilder, statusDescription);
            }
            else
            {
                result &= CmSdk.SetFinderEnable(out statusDescription, DesiredFinderState(), comPort);
                AppendLineIfNotEmpty(stringBuilder, statusDescription);
            }

            if (!result)
            {
                SpectroMessageBoxHelper.ErrorWithCaption(stringBuilder.ToString(), SpectroLiteralsResx.ERROR);
            }

            return result;
        }

        /// <summary>
        /// Each access builds a new control around the shared dataset, so edits made in any such
        /// control land in configurationDs.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

        public Image InstrumentImage
        {
            get
            {
                using Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("KonicaMinoltaCM36dG.CM36dG.jpg");
                // Image.FromStream needs its stream to stay open, so the image is copied into a
                // new Bitmap before the using block disposes the stream.
                return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
            }
        }

        public void Dispose()
        {
            DisposeBase();
        }

        /// <summary>
        /// Relies on LoadConfiguration having ensured that the table holds at least one row.
        /// </summary>
        private Cm36dGConfig.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        protected override MeasurementType SelectedMeasurementType()
        {
            // A null column yields the default, and an id the instrument does not know goes
            // through FromIdOrDefault; the other Selected* accessors below follow the same
            // pattern.
            return ConfigurationRow.IsMeasurementTypeNull() ? MeasurementType.Default(InstrumentType) : MeasurementType.FromIdOrDefault(ConfigurationRow.MeasurementType, InstrumentType);
        }

        private MeasurementConditionMode SelectedMeasurementConditionMode()
        {
            return ConfigurationRow.IsMeasurementModeNull() ? MeasurementConditionMode.Default(InstrumentType) : MeasurementConditionMode.FromIdOrDefault(ConfigurationRow.MeasurementMode, InstrumentType);
        }

        private MeasurementConditionScie SelectedMeasurementConditionScie()
        {
            return ConfigurationRow.IsSpecularComponentNull() ? MeasurementConditionScie.Default(InstrumentType) : MeasurementConditionScie.FromIdOrDefault(ConfigurationRow.SpecularComponent, InstrumentType);
        }

        protected override MeasurementArea SelectedMeasurementArea()
        {
            return ConfigurationRow.IsMeasurementAreaNull() ? MeasurementArea.Default(InstrumentType) : MeasurementArea.FromIdOrDefault(ConfigurationRow.MeasurementArea, InstrumentType);
        }

        protected override MeasurementSpectrumFormat SelectedMeasurementSpectrumFormat()
        {
            return ConfigurationRow.IsSpectrumFormatNull() ? MeasurementSpectrumFormat.Default(InstrumentType) : MeasurementSpectrumFormat.FromIdOrDefault(ConfigurationRow.SpectrumFormat, InstrumentType);
        }

        private MeasurementConditionUv SelectedMeasurementConditionUv()
        {
            return ConfigurationRow.IsUvFilterNull() ? MeasurementConditionUv.Default(InstrumentType) : MeasurementConditionUv.FromIdOrDefault(ConfigurationRow.UvFilter, InstrumentType);
        }

        private bool IsGlossMeasurementPossible()
        {
            return SelectedMeasurementType().AllowGlossMeasurements();
        }

        protected override bool IsGlossMeasurementEnabled()
        {
            // Gloss is measured only when the measurement type allows it and the selected mode
            // includes a gloss measurement.
            return IsGlossMeasurementPossible() && SelectedMeasurementConditionMode().IncludeAGlossMeasurement();
        }

        protected override int ComPort()
        {
            // A null column counts as "Auto", which returns 0.
            string portStringWithSdkPrefix = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;
            if (portStringWithSdkPrefix == "Auto")
            {
                return 0;
            }

            // The first three characters are dropped, so a value such as "COM7" becomes "7" and
            // returns 7; text that does not parse leaves port at 0, the same value as Auto.
            var portString = portStringWithSdkPrefix.Substring(3);
            int.TryParse(portString, out var port);
            return port;
        }

        protected override void UpdateConfigurationFile()
        {
            var row = ConfigurationRow;
            // Only the in-memory row changes here: AcceptChanges marks it as unchanged, and this
            // method writes nothing to disk.
            row.LastCalibrationDate = CalibrationDate.UtcNow();
            row.AcceptChanges();
        }

        /// <summary>
        /// Casts the control built by the ConfigurationControl property and calls it only when the
        /// cast succeeds.
        /// </summary>
        protected override void UpdateGuiCalibrationRequired()
        {
            (ConfigurationControl as ConfigurationControl)?.UpdateGuiCalibrationRequired();
        }

        public override bool NeedsCalibration => IsCalibrationRequired(ConfigurationRow);

        /// <summary>
        /// Public and static, so callers can check any configuration row; a null row or a null
        /// interval counts as needing calibration, and otherwise the result comes from the last
        /// calibration date and the interval.
        /// </summary>
        public static bool IsCalibrationRequired(Cm36dGConfig.ConfigurationRow configurationRow)
        {
            if (configurationRow == null || configurationRow.IsCalibrationIntervalNull())
            {
                return true;
            }
            else 
            {
                return CalibrationDate.NeedsCalibration(configurationRow.LastCalibrationDate, configurationRow.CalibrationInterval);
            }
        }
    }
}
