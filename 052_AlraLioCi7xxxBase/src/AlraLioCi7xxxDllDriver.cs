using System;
using System.Data;
using System.IO;
using Selratia.Biz.Datasets;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace AlraLioCi7xxxBase
{
    /// <summary>
    /// A Ci7xxx driven through its model's DLL (Ci7610, Ci7810, Ci7861). The family's behaviour is in
    /// AlraLioCi7xxxBase; this class holds the settings file (one Configuration row and the custom
    /// green tile references, one per measurement mode and aperture) and the licence check.
    /// </summary>
    public abstract class AlraLioCi7xxxDllDriver : AlraLioCi7xxxBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        private readonly string model;
        private readonly Permission permission;
        private DataSet configurationDs;
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;

        /// <summary>
        /// The configuration has to be loaded before the spectrum conditions are built, because
        /// InitSpectrumConditions reads ConfigurationRow.
        /// </summary>
        protected AlraLioCi7xxxDllDriver(IObjectFactory objectFactory, InstrumentType masterInstrumentType, string model, Permission permission) : base(objectFactory, masterInstrumentType, model + ".dll")
        {
            this.model = model;
            this.permission = permission;
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();

            LoadConfiguration();
            InitSpectrumConditions();
        }

        public override string DriverDisplayName => DriverMasterInstrumentType.DisplayName;

        /// <summary>
        /// Clearing first keeps exactly one conditions row. A null column falls back to the model
        /// default.
        /// </summary>
        protected sealed override void InitSpectrumConditions()
        {
            SpectrumConditions.Clear();

            var measurementMode = ConfigurationRow.IsNull("MeasurementMode") ? MeasurementMode.Default(DriverMasterInstrumentType) : CurrentMeasurementMode();
            var aperturePlate = ConfigurationRow.IsNull("Aperture") ? AperturePlate.Default(DriverMasterInstrumentType) : CurrentAperturePlate();
            var wavelength = ConfigurationRow.IsNull("SpectrumFormat") ? Wavelength.Default() : CurrentWavelength();

            var uvFilter = ConfigurationRow.IsNull("UvFilter") ? UvFilter.Default(DriverMasterInstrumentType) : CurrentUvFilter();
            var uvCutoff = GetColibriUvCutoff(uvFilter, (int)ConfigurationRow["UVAmount"]);

            SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                measurementMode.SpectrumType,
                measurementMode.Geometry.Code,
                measurementMode.Specular,
                wavelength.FirstValue,
                wavelength.Step,
                wavelength.ValuesCount,
                "nm",
                "absolute",
                (string)SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                string.Empty,
                string.Empty,
                aperturePlate.Id,
                uvCutoff,
                2);
        }

        /// <summary>
        /// Other values are copied into the existing dataset, so the reference held by
        /// configurationDs never changes; the conditions are rebuilt on every assignment.
        /// </summary>
        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    if (value is not null)
                        configurationDs.Merge(value);
                }

                InitSpectrumConditions();
            }
        }

        /// <summary>
        /// The serial number is fetched from the device only once; a missing, empty or Auto
        /// aperture is replaced by the aperture the device reports.
        /// </summary>
        protected override void UpdateSpectrumConditions()
        {
            if (SpectrumConditionsRow.IsInstrumentSerialNumberNull() || string.IsNullOrEmpty(SpectrumConditionsRow.InstrumentSerialNumber))
                lock (XdsSpectroLock)
                    SpectrumConditionsRow.InstrumentSerialNumber = ((GalsaTia.XdsSpectro)XdsSpectro).SerialNum;

            if (SpectrumConditionsRow.IsApertureNull() || string.IsNullOrEmpty(SpectrumConditionsRow.Aperture) || SpectrumConditionsRow.Aperture.Equals(AperturePlate.Auto.Id))
                SpectrumConditionsRow.Aperture = GetDeviceAperture();

            CopySpectrumConditionsToSpectrum((SpectrumDS)SpectrumBo);
        }

        /// <summary>
        /// Calibration is needed when no calibration date was ever stored, or when the stored date
        /// is older than the configured interval.
        /// </summary>
        public override bool NeedsCalibration =>
            ConfigurationRow.IsNull("LastCalibrationDate") ||
            CalibrationDate.NeedsCalibration((DateTime)ConfigurationRow["LastCalibrationDate"], (int)ConfigurationRow["CalibrationInterval"]);

        /// <summary>
        /// A failed calibration writes the default date, so NeedsCalibration reflects the failure.
        /// </summary>
        protected override void SetCalibrationStatus(bool calibrated)
        {
            ConfigurationRow["LastCalibrationDate"] = calibrated ? CalibrationDate.UtcNow() : CalibrationDate.DefaultLastCalibrationDate();
        }

        protected override void ConfigurationDsAcceptChanges() => configurationDs.AcceptChanges();

        /// <summary>
        /// A new panel is built on every access, and all of them edit the live configuration dataset.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl =>
            new Ci7xxxConfigurationControl(configurationDs, DriverMasterInstrumentType, IsUsageAllowed(),
                permissionValidator.HasColibriPermission(Permission.EditCriticalInstrumentSettings));

        /// <summary>
        /// No picture of these models ships with the part, so the settings form shows none.
        /// </summary>
        public System.Drawing.Image? InstrumentImage => null;

        public void Dispose() => DisposeBase();

        /// <summary>
        /// A missing file, or a file with no configuration row, leads to a default configuration.
        /// The rest of the driver depends on row 0 existing.
        /// </summary>
        private void LoadConfiguration()
        {
            var xmlFilePath = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

            configurationDs = CreateConfigurationDs();
            if (File.Exists(xmlFilePath))
                configurationDs.ReadXml(xmlFilePath);

            if (configurationDs.Tables["Configuration"].Rows.Count < 1)
                CreateDefaultConfiguration();
        }

        /// <summary>
        /// The settings file: one Configuration row and the custom green tile references, keyed by
        /// measurement mode and aperture.
        /// </summary>
        private DataSet CreateConfigurationDs()
        {
            var dataSet = new DataSet(model + "Configuration") { Namespace = "http://tempuri.org/" + model + "Configuration.xsd" };

            var configuration = dataSet.Tables.Add("Configuration");
            configuration.Columns.Add("MeasurementMode", typeof(int));
            configuration.Columns.Add("SpectrumFormat", typeof(int));
            configuration.Columns.Add("Aperture", typeof(string));
            configuration.Columns.Add("LensPosition", typeof(string));
            configuration.Columns.Add("UvFilter", typeof(string));
            configuration.Columns.Add("FlashMode", typeof(short));
            configuration.Columns.Add("CalibrationInterval", typeof(int));
            configuration.Columns.Add("LastCalibrationDate", typeof(DateTime));
            configuration.Columns.Add("GreenTileVerificationActive", typeof(bool));
            configuration.Columns.Add("GreenTileVerificationMaxDeltaE", typeof(double));
            configuration.Columns.Add("NetProfilerMode", typeof(string));
            configuration.Columns.Add("UVAmount", typeof(int));

            var greenTileReference = dataSet.Tables.Add("GreenTileReference");
            var modeColumn = greenTileReference.Columns.Add("MeasurementMode", typeof(int));
            var apertureColumn = greenTileReference.Columns.Add("Aperture", typeof(string));
            greenTileReference.Columns.Add("Spectrum", typeof(string));
            greenTileReference.PrimaryKey = new[] { modeColumn, apertureColumn };

            return dataSet;
        }

        /// <summary>
        /// This replaces the whole dataset, so anything else read from the file is dropped.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            configurationDs = CreateConfigurationDs();

            configurationDs.Tables["Configuration"].Rows.Add(
                MeasurementMode.Default(DriverMasterInstrumentType).Id,
                Wavelength.Default().Id,
                AperturePlate.Default(DriverMasterInstrumentType).Id,
                LensPosition.Default(DriverMasterInstrumentType).Id,
                UvFilter.Default(DriverMasterInstrumentType).Id,
                FlashesPerMeasurementMode.Default().Id,
                CalibrationInterval.Default(),
                CalibrationDate.DefaultLastCalibrationDate(),
                GreenTileVerification.DefaultActiveState(),
                GreenTileVerification.DefaultMaxDeltaE(),
                NetProfilerMode.Default().Id,
                0);
        }

        /// <summary>
        /// Only valid after InitSpectrumConditions has added its single row.
        /// </summary>
        private SpectrumConditionsDS.SpectrumConditionsRow SpectrumConditionsRow => SpectrumConditions.SpectrumConditions[0];

        public override string SerialNumber => SerialNumberBase();

        /// <summary>
        /// Requires at least one configuration row, which LoadConfiguration guarantees.
        /// </summary>
        private DataRow ConfigurationRow => configurationDs.Tables["Configuration"].Rows[0];

        protected override MeasurementMode CurrentMeasurementMode() =>
            MeasurementMode.FromIdOrDefault((int)ConfigurationRow["MeasurementMode"], DriverMasterInstrumentType);

        protected override Wavelength CurrentWavelength() =>
            Wavelength.FromIdOrDefault((int)ConfigurationRow["SpectrumFormat"]);

        protected override UvFilter CurrentUvFilter() =>
            UvFilter.FromIdOrDefault((string)ConfigurationRow["UvFilter"], DriverMasterInstrumentType);

        protected override AperturePlate CurrentAperturePlate() =>
            AperturePlate.FromIdOrDefault((string)ConfigurationRow["Aperture"], DriverMasterInstrumentType);

        protected override LensPosition CurrentLensPosition() =>
            LensPosition.FromIdOrDefault((string)ConfigurationRow["LensPosition"], DriverMasterInstrumentType);

        protected override FlashesPerMeasurementMode CurrentFlashesPerMeasurementMode() =>
            FlashesPerMeasurementMode.FromIdOrDefault((short)ConfigurationRow["FlashMode"]);

        protected override bool CurrentGreenTileVerificationActive() =>
            ConfigurationRow.IsNull("GreenTileVerificationActive")
                ? GreenTileVerification.DefaultActiveState()
                : (bool)ConfigurationRow["GreenTileVerificationActive"];

        protected override double CurrentGreenTileVerificationMaxDeltaE() =>
            ConfigurationRow.IsNull("GreenTileVerificationMaxDeltaE")
                ? GreenTileVerification.DefaultMaxDeltaE()
                : (double)ConfigurationRow["GreenTileVerificationMaxDeltaE"];

        protected override NetProfilerMode CurrentNetProfilerMode() =>
            NetProfilerMode.FromIdOrDefault((string)ConfigurationRow["NetProfilerMode"]);

        private DataRow FindGreenTileReference(MeasurementMode measurementMode, AperturePlate aperturePlate) =>
            configurationDs.Tables["GreenTileReference"].Rows.Find(new object[] { measurementMode.Id, aperturePlate.Id });

        /// <summary>
        /// There is at most one reference per measurement mode and aperture. An empty string means
        /// no reference has been recorded.
        /// </summary>
        protected override string GetReferenceGreenDataFromConfigurationDs(MeasurementMode measurementMode, AperturePlate aperturePlate)
        {
            var row = FindGreenTileReference(measurementMode, aperturePlate);
            return row != null && !row.IsNull("Spectrum") ? (string)row["Spectrum"] : string.Empty;
        }

        /// <summary>
        /// The spectrum is stored as an invariant-culture string; the existing row is updated or a
        /// new one added, and the file is saved at once.
        /// </summary>
        protected override void SetReferenceGreenDataToConfigurationDs(MeasurementMode measurementMode, AperturePlate aperturePlate, double[] spectrum)
        {
            var spectrumStr = JoinSpectrumToStringInvariantCulture(spectrum);

            var existingRow = FindGreenTileReference(measurementMode, aperturePlate);
            if (existingRow != null)
            {
                existingRow["Spectrum"] = spectrumStr;
                SaveConfiguration();
                return;
            }

            configurationDs.Tables["GreenTileReference"].Rows.Add(measurementMode.Id, aperturePlate.Id, spectrumStr);
            SaveConfiguration();
        }

        /// <summary>
        /// Clearing does not save; the change reaches the file on the next SaveConfiguration.
        /// </summary>
        protected override void ClearGreenTileReferencesOfConfigurationDs()
        {
            configurationDs.Tables["GreenTileReference"].Clear();
        }

        /// <summary>
        /// Use of the driver depends on its model's licence permission.
        /// </summary>
        public override bool IsUsageAllowed() => permissionValidator.HasColibriPermission(permission);
    }
}
