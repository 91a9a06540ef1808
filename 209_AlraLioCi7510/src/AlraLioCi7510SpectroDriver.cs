/*
 * Drives one spectrometer model by keeping its settings in a typed configuration DataSet and
 * turning them into a single spectrum-conditions row that the shared base class uses for
 * measuring. The constructor loads the configuration from the driver's XML file, or builds
 * defaults, and only then builds the conditions, because every Current* accessor reads row 0 of
 * the configuration table. UpdateSpectrumConditions fills in the serial number and aperture from
 * the device, then copies the conditions onto the spectrum. Green-tile reference spectra are
 * stored per measurement-mode and aperture pair and saved at once. The explicit interface members
 * only forward to the base class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using AlraLioCi7xxxBase;
using GalsaTia;

namespace AlraLioCi7510
{
    public class AlraLioCi7510SpectroDriver : AlraLioCi7xxxBase.AlraLioCi7xxxBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.AlraLioCi7510;

        /// <summary>
        /// One instance is shared with every configuration control the driver hands out; the
        /// ConfigurationDS setter merges into it rather than replacing it, so those controls keep
        /// seeing the live data.
        /// </summary>
        private Ci7510Configuration configurationDs;
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public AlraLioCi7510SpectroDriver(IObjectFactory objectFactory) : base(objectFactory, MasterInstrumentType, "Ci7510.dll")
        {
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();

            // Must precede InitSpectrumConditions, which reads ConfigurationRow (Configuration[0])
            // and would fail on an empty table.
            LoadConfiguration();
            InitSpectrumConditions();
        }

        protected sealed override void InitSpectrumConditions()
        {
            // Clearing first keeps exactly one row, which SpectrumConditionsRow reads at index 0;
            // without it, each ConfigurationDS assignment would add another row and index 0 would
            // stay stale.
            SpectrumConditions.Clear();

            // A null column falls back to the instrument default; otherwise the stored id is
            // resolved through the matching Current* accessor.
            var measurementMode = ConfigurationRow.IsMeasurementModeNull() ? MeasurementMode.Default(MasterInstrumentType) : CurrentMeasurementMode();
            var aperturePlate = ConfigurationRow.IsApertureNull() ? AperturePlate.Default(MasterInstrumentType) : CurrentAperturePlate();
            var wavelength = ConfigurationRow.IsSpectrumFormatNull() ? Wavelength.Default() : CurrentWavelength();

            var uvCutoff = GetUvCutoff();

            // If aperturePlate.Id is the Auto plate, UpdateSpectrumConditions later replaces it
            // with the aperture read from the device.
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
        /// Combines the configured UV filter, or its default when the column is null, with the
        /// UVAmount column through the shared base-class rule.
        /// </summary>
        private int GetUvCutoff()
        {
            var uvFilter = ConfigurationRow.IsUvFilterNull() ? UvFilter.Default(MasterInstrumentType) : CurrentUvFilter();
            var uvAmount = ConfigurationRow.UVAmount;

            return AlraLioCi7xxxBase.AlraLioCi7xxxBase.GetColibriUvCutoff(uvFilter, uvAmount);
        }

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        public DataSet ConfigurationDS
        {
            get => configurationDs;
            // A different, non-null DataSet is merged into the existing instance, so the object
            // reference never changes; the conditions are rebuilt in every case.
            set
            {
                // The reference check matters: clearing the same instance and merging it into
                // itself would leave it empty.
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
        /// Device values are pulled only when the row lacks them: the serial number is read once
        /// under XdsSpectroLock, and an empty or Auto aperture is replaced by the device's aperture
        /// before the conditions are copied onto the spectrum.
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

        public override bool NeedsCalibration => IsCalibrationRequired(ConfigurationRow);

        /// <summary>
        /// A null last-calibration date counts as never calibrated; otherwise
        /// CalibrationDate.NeedsCalibration weighs the stored date against the configured interval.
        /// </summary>
        private static bool IsCalibrationRequired(Ci7510Configuration.ConfigurationRow configurationRow) =>
            configurationRow.IsLastCalibrationDateNull() || CalibrationDate.NeedsCalibration(configurationRow.LastCalibrationDate, configurationRow.CalibrationInterval);

        protected override void SetCalibrationStatus(bool calibrated)
        {
            // A successful calibration stamps the current UTC time; a failed one writes back the
            // default last-calibration date.
            ConfigurationRow.LastCalibrationDate = calibrated ? CalibrationDate.UtcNow() : CalibrationDate.DefaultLastCalibrationDate();
            (ConfigurationControl as ConfigurationControl)?.UpdateGuiCalibrationRequired();
        }

        protected override void ConfigurationDsAcceptChanges() => configurationDs.AcceptChanges();

        /// <summary>
        /// Each access builds a new control around the driver's own dataset, so edits made in it
        /// land directly in configurationDs.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs, permissionValidator);

        public Image InstrumentImage
        {
            get
            {
                // A missing resource yields a null stream and so a null image.
                using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("AlraLioCi7510.Ci7510.png");
                // The image is copied into a new Bitmap because an image from Image.FromStream
                // needs its stream kept open, and this stream is closed when the getter returns.
                return stream is null ? null : new Bitmap(Image.FromStream(stream));
            }
        }

        /// <summary>
        /// Clean-up is left entirely to the base class.
        /// </summary>
        public void Dispose() => DisposeBase();

        private void LoadConfiguration()
        {
            // Each driver id has its own file path; when the file is absent the new empty dataset
            // falls through to the defaults below.
            var xmlFilePath = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

            configurationDs = new Ci7510Configuration();
            if (File.Exists(xmlFilePath))
                configurationDs.ReadXml(xmlFilePath);

            // An existing file with no Configuration rows is treated like a missing file.
            if (configurationDs is null || configurationDs.Configuration.Count < 1)
                CreateDefaultConfiguration();
        }

        private void CreateDefaultConfiguration()
        {
            // A fresh dataset is created, so any green-tile reference rows read from a file
            // without a Configuration row are dropped.
            configurationDs = new Ci7510Configuration();

            configurationDs.Configuration.AddConfigurationRow(
                MeasurementMode.Default(MasterInstrumentType).Id,
                Wavelength.Default().Id,
                AperturePlate.Default(MasterInstrumentType).Id,
                LensPosition.Default(MasterInstrumentType).Id,
                UvFilter.Default(MasterInstrumentType).Id,
                FlashesPerMeasurementMode.Default().Id,
                CalibrationInterval.Default(),
                CalibrationDate.DefaultLastCalibrationDate(),
                GreenTileVerification.DefaultActiveState(),
                GreenTileVerification.DefaultMaxDeltaE(),
                NetProfilerMode.Default().Id,
                0);
        }

        /// <summary>
        /// Relies on InitSpectrumConditions having left exactly one row.
        /// </summary>
        private SpectrumConditionsDS.SpectrumConditionsRow SpectrumConditionsRow => SpectrumConditions.SpectrumConditions[0];

        public override string SerialNumber => SerialNumberBase();

        /// <summary>
        /// Relies on LoadConfiguration or CreateDefaultConfiguration having left a row at index 0.
        /// </summary>
        private Ci7510Configuration.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        /// <summary>
        /// Each Current* accessor converts the id stored in row 0 into its domain object through
        /// the type's FromIdOrDefault.
        /// </summary>
        protected override MeasurementMode CurrentMeasurementMode() =>
            MeasurementMode.FromIdOrDefault(ConfigurationRow.MeasurementMode, MasterInstrumentType);

        protected override Wavelength CurrentWavelength() =>
            Wavelength.FromIdOrDefault(ConfigurationRow.SpectrumFormat);

        protected override UvFilter CurrentUvFilter() =>
            UvFilter.FromIdOrDefault(ConfigurationRow.UvFilter, MasterInstrumentType);

        protected override AperturePlate CurrentAperturePlate() =>
            AperturePlate.FromIdOrDefault(ConfigurationRow.Aperture, MasterInstrumentType);

        protected override LensPosition CurrentLensPosition() =>
            LensPosition.FromIdOrDefault(ConfigurationRow.LensPosition, MasterInstrumentType);

        protected override FlashesPerMeasurementMode CurrentFlashesPerMeasurementMode() =>
            FlashesPerMeasurementMode.FromIdOrDefault(ConfigurationRow.FlashMode);

        /// <summary>
        /// A null column falls back to the same default that CreateDefaultConfiguration writes.
        /// </summary>
        protected override bool CurrentGreenTileVerificationActive() =>
            ConfigurationRow.IsGreenTileVerificationActiveNull()
                ? GreenTileVerification.DefaultActiveState()
                : ConfigurationRow.GreenTileVerificationActive;

        protected override double CurrentGreenTileVerificationMaxDeltaE() =>
            ConfigurationRow.IsGreenTileVerificationMaxDeltaENull()
                ? GreenTileVerification.DefaultMaxDeltaE()
                : ConfigurationRow.GreenTileVerificationMaxDeltaE;

        protected override NetProfilerMode CurrentNetProfilerMode() =>
            NetProfilerMode.FromIdOrDefault(ConfigurationRow.NetProfilerMode);

        protected override string GetReferenceGreenDataFromConfigurationDs(MeasurementMode measurementMode, AperturePlate aperturePlate)
        {
            // Rows are keyed by the pair of measurement-mode id and aperture id; a missing pair
            // yields an empty string, not null.
            var row = configurationDs.GreenTileReference.FindByMeasurementModeAperture(measurementMode.Id, aperturePlate.Id);
            return row != null ? row.Spectrum : string.Empty;
        }

        protected override void SetReferenceGreenDataToConfigurationDs(MeasurementMode measurementMode, AperturePlate aperturePlate, double[] spectrum)
        {
            // The spectrum is stored as one text value built by the base class's invariant-culture
            // join.
            var spectrumStr = AlraLioCi7xxxBase.AlraLioCi7xxxBase.JoinSpectrumToStringInvariantCulture(spectrum);

            // Looking up before adding keeps at most one row per mode and aperture pair; a second
            // call for the same pair overwrites the spectrum.
            var existingRow = configurationDs.GreenTileReference.FindByMeasurementModeAperture(measurementMode.Id, aperturePlate.Id);
            if (existingRow != null)
            {
                existingRow.Spectrum = spectrumStr;
                // Both the update and the insert path write the file straight away.
                SaveConfiguration();
                return;
            }

            configurationDs.GreenTileReference.AddGreenTileReferenceRow(measurementMode.Id, aperturePlate.Id, spectrumStr);
            SaveConfiguration();
        }

        protected override void ClearGreenTileReferencesOfConfigurationDs()
        {
            // Unlike the setter above, this does not save, so the file changes only when
            // SaveConfiguration next runs.
            configurationDs.GreenTileReference.Clear();
        }

        /// <summary>
        /// Use of the driver depends on the AlralioCi7510 licence permission.
        /// </summary>
        public override bool IsUsageAllowed() => permissionValidator.HasColibriPermission(Permission.AlralioCi7510);

        /// <summary>
        /// These explicit interface members add no logic and only route to the base class's
        /// implementations.
        /// </summary>
        IDictionary<DeviceCapability, object> ISpectroDriverV2.GetDeviceCapabilities() => base.GetDeviceCapabilities();

        FolderBO ISpectroDriverV2.GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken) =>
            base.GetSamplesFolder(sampleType, cancellationToken);

        FolderBO ISpectroDriverV2.GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken) =>
            base.GetTargetFolders(sampleType, cancellationToken);

        SampleBO ISpectroDriverV2.DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken) =>
            base.DownloadSamples(sampleType, folderId, clearAfterDownload, name, cancellationToken);

        bool ISpectroDriverV2.RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken) =>
            base.RenameGroupFolder(oldName, newName, out newNameOnDevice, cancellationToken);

        int ISpectroDriverV2.UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken) =>
            base.UploadSamples(sampleBo, sampleType, clearBeforeDownload, cancellationToken);

        string ISpectroDriver.InstrumentDriverId => base.InstrumentDriverId;

        string ISpectroDriver.SupplierName => base.SupplierName;

        SpectrumBO ISpectroDriver.Spectrum
        {
            get => base.Spectrum;
            set => base.Spectrum = value;
        }

        void ISpectroDriver.SaveConfiguration() => base.SaveConfiguration();

        bool ISpectroDriver.InitLocalTrigger() => base.InitLocalTrigger();

        bool ISpectroDriver.IsLocalTrigger() => base.IsLocalTrigger();

        bool ISpectroDriver.Measure() => base.Measure();

        void ISpectroDriver.Calibrate() => base.Calibrate();

        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => base.SpectrumConditions;

        /// <summary>
        /// Handlers are attached to the base class's event, so the base class raises them directly.
        /// </summary>
        event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
        {
            add => base.MeasureStatus += value;
            remove => base.MeasureStatus -= value;
        }

        /// <summary>
        /// Connection checking is entirely the base class's; the message and message-box flag pass
        /// through unchanged.
        /// </summary>
        bool ISpectroDriverConnectSync.CheckConnection(out string message, bool suppressMessageBoxes) =>
            base.CheckConnection(out message, suppressMessageBoxes);
    }
}
