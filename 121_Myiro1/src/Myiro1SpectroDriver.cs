/*
 * Drives a Myiro1 spectrometer through the shared FdxSdk instance, using settings kept in the
 * first row of an XML-backed configuration dataset. The constructor loads that configuration,
 * initialises the SDK with it, builds one spectrum-conditions row and subscribes to the SDK's
 * NewMeasurement event. Measure, Calibrate, CheckConnection and InitLocalTrigger each re-subscribe
 * if needed, connect on the configured COM port and push the selected measurement type, illuminant
 * and sound to the instrument before doing their work. Measured spectra do not come back from
 * Measure: they arrive later through OnNewMeasurement, which copies them into SpectrumBo, records
 * history and reports completion. Unload unsubscribes and drops the SDK singleton.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

using Constants = Selratia.Spectrometer.Abstractions.Constants;

namespace Myiro1 {
	/// <summary>
	/// Every Selected* helper and the calibration logic read configurationDs.Configuration[0], so
	/// the dataset must always hold at least one row; LoadConfiguration and the ConfigurationDS
	/// setter both keep that rule.
	/// </summary>
	public sealed class Myiro1SpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IScanCapableDriver, IUnloadableDriver, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync {
		public static readonly Constants.InstrumentType MasterInstrumentType = Constants.InstrumentType.Myiro1;
		private Myiro1Config configurationDs;
		private readonly ISpectrometerLogger logger;
		private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
		/// <summary>
		/// Process-wide instance from FdxSdk.Instance; Unload sets it to null and resets the
		/// singleton, so the driver cannot be used after Unload.
		/// </summary>
		private FdxSdk fdxSdkInstance;
		/// <summary>
		/// Set under measurementHandlerMutex so that OnNewMeasurement is subscribed at most once,
		/// even when several public calls race; a double subscription would add every measurement
		/// twice.
		/// </summary>
		private bool measurementHandlerSet;
		private readonly object measurementHandlerMutex = new();

		protected override Constants.InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

		/// <summary>
		/// Order matters: the logger must exist before LoadConfiguration logs, the configuration
		/// must be loaded before Initialize and SetSound read the row, and the SDK must exist
		/// before InitSpectrumConditions reads its SerialNumber.
		/// </summary>
		public Myiro1SpectroDriver(Selratia.Framework.DependencyInjection.IObjectFactory objectFactory) : base(objectFactory) {
			logger = objectFactory.Create<ISpectrometerLogger>();
			logger.SetDriverId(MasterInstrumentType.InstrumentId);
			spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
			LoadConfiguration();
			fdxSdkInstance = FdxSdk.Instance(logger);
			fdxSdkInstance.Initialize(SelectedMeasurementType().EMeasureType);
			fdxSdkInstance.SetSound(SelectedSoundSetting());
			InitSpectrumConditions();
			SetMeasurementHandler();
		}

		/// <summary>
		/// The handler is removed before the field is nulled, because ResetMeasurementHandler
		/// dereferences fdxSdkInstance.
		/// </summary>
		public void Unload() {
			ResetMeasurementHandler();
			fdxSdkInstance = null;
			FdxSdk.ResetInstance();
		}

		/// <summary>
		/// Three paths end in the default row: a missing file (the dataset stays empty), a read
		/// that throws, and a file that parses but contains no Configuration rows.
		/// </summary>
		private void LoadConfiguration() {
			try {
				logger.LogDebug("Loading configuration.");
				var configFile = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
				configurationDs = new Myiro1Config();
				if (File.Exists(configFile)) {
					logger.LogDebug("Loading configuration from file.");
					configurationDs.ReadXml(configFile);
				}
			}
			catch (Exception ex) {
				logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
				CreateDefaultConfiguration();
			}
			if (configurationDs == null || configurationDs.Configuration.Count < 1) {
				CreateDefaultConfiguration();
			}
		}

		/// <summary>
		/// Replaces the whole dataset with a new one holding exactly one row built from the default
		/// calibration interval, last-calibration date and measurement type and condition ids.
		/// </summary>
		private void CreateDefaultConfiguration() {
			logger.LogDebug("Creating default configuration.");
			configurationDs = new Myiro1Config();
			configurationDs.Configuration.AddConfigurationRow(null, CalibrationIntervalM1.Default(), CalibrationDateM1.DefaultLastCalibrationDate(), MeasurementType.Default().Id, MeasurementCondition.Default().Id, true);
		}

		/// <summary>
		/// A failed measurement-type update only shows an error; the illuminant and sound are still
		/// sent and callers carry on with their own steps.
		/// </summary>
		private void CheckInstrumentConfiguration() {
			if (!fdxSdkInstance.UpdateMeasurementTypeIfNeeded(SelectedMeasurementType().EMeasureType, out string errorMessage)) {
				spectroMessageBoxHelper.ErrorWithCaption(errorMessage, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
			}
			fdxSdkInstance.UpdateCalcEIlluminant(SelectedMeasurementCondition().EIlluminant);
			fdxSdkInstance.UpdateSoundIfNeeded(SelectedSoundSetting());
		}

		public override string DriverDisplayName => DisplayName;

		public static string DisplayName => MasterInstrumentType.DisplayName;

		/// <summary>
		/// Merging into the existing dataset keeps the same instance in place instead of swapping
		/// it, and spectrum conditions are rebuilt on every set so the cut-off follows the newly
		/// selected condition.
		/// </summary>
		public DataSet ConfigurationDS {
			get => configurationDs;
			set {
				// If the same instance were passed in, Clear would empty the source before Merge,
				// and every setting would be lost. A null value leaves the default configuration.
				if (!ReferenceEquals(configurationDs, value)) {
					configurationDs.Clear();
					if (value != null) {
						configurationDs.Merge(value);
					}
					if (configurationDs.Configuration.Count < 1) {
						CreateDefaultConfiguration();
					}
				}
				InitSpectrumConditions();
			}
		}

		/// <summary>
		/// Clears and adds exactly one row, which UpdateSpectrumConditions relies on when it
		/// indexes [0]; the serial number may still be null here if the instrument has not been
		/// connected yet.
		/// </summary>
		private void InitSpectrumConditions() {
			logger.LogDebug("Init spectrum conditions.");
			SpectrumConditions.Clear();
			var spectrumFormat = Constants.SpectrumFormat.R3801036;
			SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
				Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
				"Reflectance",
				Constants.GeometryType.GEOMETRY_45_0.Code,
				Constants.GeometryType.GEOMETRY_45_0.DefaultSpecularType,
				spectrumFormat.FirstValue, spectrumFormat.Step, spectrumFormat.ValuesCount,
				"nm", "absolute",
				(string)Constants.SpectrumOriginType.Measured,
				base.SupplierName, MasterInstrumentType.InstrumentId,
				fdxSdkInstance.SerialNumber, string.Empty, "3.5",
				SelectedMeasurementCondition().CutOff(), 2
			);
		}

		/// <summary>
		/// Refreshes the serial number and cut-off just before spectra are added, so values that
		/// changed after construction (a later connect or a new condition) reach the spectrum.
		/// </summary>
		private void UpdateSpectrumConditions() {
			SpectrumConditions.SpectrumConditions[0].InstrumentSerialNumber = fdxSdkInstance.SerialNumber;
			SpectrumConditions.SpectrumConditions[0].CutOff = SelectedMeasurementCondition().CutOff();
			CopySpectrumConditionsToSpectrum((Selratia.Biz.Datasets.SpectrumDS)SpectrumBo);
		}

		/// <summary>
		/// Runs the same connect and configure steps as Measure but triggers no measurement;
		/// spectra then arrive through OnNewMeasurement when the device produces them.
		/// </summary>
		public bool InitLocalTrigger() {
			SetMeasurementHandler();
			if (!fdxSdkInstance.Connect(SelectedComport(), out string errMsg)) {
				spectroMessageBoxHelper.ErrorWithCaption(errMsg, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return false;
			}
			CheckInstrumentConfiguration();
			if (!fdxSdkInstance.UpdateMeasureConditionAndUpdateNeedsCalibrationState(out errMsg)) {
				spectroMessageBoxHelper.ErrorWithCaption(errMsg, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return false;
			}
			return true;
		}

		public bool IsLocalTrigger() => true;

		/// <summary>
		/// On success message holds the formatted serial, firmware and SDK versions; a connect
		/// failure returns the SDK's text, and any exception is logged and replaced by
		/// CannotConnect. suppressMessageBoxes only hides the connect-failure box, not boxes raised
		/// by CheckInstrumentConfiguration.
		/// </summary>
		public bool CheckConnection(out string message, bool suppressMessageBoxes = false) {
			try {
				SetMeasurementHandler();
				if (!fdxSdkInstance.Connect(SelectedComport(), out message)) {
					if (!suppressMessageBoxes) {
						spectroMessageBoxHelper.ErrorWithCaption(message, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
					}
					return false;
				}
				CheckInstrumentConfiguration();
				message = string.Format(TextRes.CheckConnectionSuccessMessage, fdxSdkInstance.SerialNumber, fdxSdkInstance.FirmwareVersion, fdxSdkInstance.SdkVersion);
			}
			catch (Exception e) {
				logger.LogError(e, "Exception");
				message = Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.CannotConnect;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true only when the measurement request was accepted; the result comes later
		/// through OnNewMeasurement. If the instrument or the elapsed interval demands calibration,
		/// it runs the calibration dialog and returns false even when calibration succeeds, so the
		/// caller must measure again.
		/// </summary>
		public bool Measure() {
			logger.LogDebug("Measuring");
			SetMeasurementHandler();
			if (!fdxSdkInstance.Connect(SelectedComport(), out string errMsg)) {
				spectroMessageBoxHelper.ErrorWithCaption(errMsg, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return false;
			}
			CheckInstrumentConfiguration();
			if (!fdxSdkInstance.UpdateMeasureConditionAndUpdateNeedsCalibrationState(out errMsg)) {
				spectroMessageBoxHelper.ErrorWithCaption(errMsg, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return false;
			}
			if (fdxSdkInstance.InstrumentNeedsCalibration() || NeedsCalibration) {
				CalibrateInternal();
				return false;
			}
			// In scanning modes the measurement is started on the device itself, so a software
			// request is refused here.
			if (SelectedMeasurementType().IsAScanningMode()) {
				spectroMessageBoxHelper.InformationWithCaption(TextRes.ScanMeasurementsCanOnlyBeStartedByPressingTheMeasurementButtonOnTheDevice, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Information);
				return false;
			}
			if (!fdxSdkInstance.Measure(out errMsg)) {
				spectroMessageBoxHelper.ErrorWithCaption(errMsg, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Each inner float list becomes one double spectrum; for example, three lists set
		/// PatchNumber to 3 and make three AddSpectrum calls before visibility is updated and
		/// Complete is fired.
		/// </summary>
		private void AddSpectra(IReadOnlyList<List<float>> spectra) {
			UpdateSpectrumConditions();
			var patches = spectra.Count;
			SpectrumBo.PatchNumber = patches;
			for (var i = 0; i < patches; i++) {
				var spectrum = spectra[i].ConvertAll(x => (double)x).ToArray();
				SpectrumBo.AddSpectrum(spectrum, 1, false);
			}
			SpectrumBo.SetVisibilityAndFireChangedEvent();
			SampleHistory.Instance.Add(SpectrumBo);
			FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Complete);
		}

		/// <summary>
		/// Idempotent and called at the start of every public operation, so a driver whose handler
		/// was removed by Dispose subscribes again on the next call.
		/// </summary>
		private void SetMeasurementHandler() {
			lock (measurementHandlerMutex) {
				if (measurementHandlerSet) {
					return;
				}
				fdxSdkInstance.NewMeasurement += OnNewMeasurement;
				measurementHandlerSet = true;
			}
		}

		private void ResetMeasurementHandler() {
			lock (measurementHandlerMutex) {
				if (!measurementHandlerSet) {
					return;
				}
				fdxSdkInstance.NewMeasurement -= OnNewMeasurement;
				measurementHandlerSet = false;
			}
		}

		/// <summary>
		/// On a failed event, null spectra or an empty list, the user sees an error, nothing is
		/// added and no Complete status is fired.
		/// </summary>
		private void OnNewMeasurement(object sender, FdxSdk.NewMeasurementEventArgs eventArgs) {
			if (eventArgs.Failed) {
				spectroMessageBoxHelper.ErrorWithCaption(eventArgs.ErrorMessage, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return;
			}
			var newSpectra = eventArgs.Spectra;
			if (newSpectra == null) {
				logger.LogError("OnNewMeasurement failed spectra is null");
				spectroMessageBoxHelper.ErrorWithCaption(TextRes.MeasurementFailed, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return;
			}
			if (newSpectra.Count <= 0) {
				logger.LogError("OnNewMeasurement failed wrong number of spectra {0}", newSpectra.Count);
				spectroMessageBoxHelper.ErrorWithCaption(TextRes.MeasurementFailed, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return;
			}
			AddSpectra(newSpectra);
		}

		public IDictionary<DeviceCapability, object> GetDeviceCapabilities() {
			var capabilities = new Dictionary<DeviceCapability, object> {
				{ DeviceCapability.SendSample, null },
				{ DeviceCapability.LoadTargets, null },
				{ DeviceCapability.LoadSamples, null },
				{ DeviceCapability.DownloadSample, null }
			};
			return capabilities;
		}

		public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default) {
			return null;
		}

		public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default) {
			return null;
		}

		public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default) {
			return null;
		}

		public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default) {
			newNameOnDevice = string.Empty;
			return false;
		}

		public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default) {
			throw new NotSupportedException();
		}

		public bool IsScanModeActive() => SelectedMeasurementType().IsAScanningMode();

		/// <summary>
		/// Each read creates a new control wrapping the same configuration dataset.
		/// </summary>
		public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

		public Image InstrumentImage {
			get {
				// A missing resource yields null; copying into a new Bitmap detaches the image
				// from the stream, which is disposed when the getter returns.
				using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Myiro1.Myiro1.jpg");
				return stream == null ? null : new Bitmap(Image.FromStream(stream));
			}
		}

		/// <summary>
		/// Only removes the event subscription; the SDK singleton stays alive until Unload.
		/// </summary>
		public void Dispose() {
			ResetMeasurementHandler();
		}

		/// <summary>
		/// Always row 0; callers depend on the at-least-one-row rule kept when loading or setting
		/// the configuration.
		/// </summary>
		private Myiro1Config.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

		/// <summary>
		/// Unlike Measure, asks for calibration whatever NeedsCalibration reports.
		/// </summary>
		public void Calibrate() {
			SetMeasurementHandler();
			if (!fdxSdkInstance.Connect(SelectedComport(), out string errorMessage)) {
				spectroMessageBoxHelper.ErrorWithCaption(errorMessage, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return;
			}
			CheckInstrumentConfiguration();
			CalibrateInternal();
		}

		/// <summary>
		/// Cancel reports CalibrationAborted and leaves the stored date unchanged. DoEvents lets
		/// the UI process pending messages after the dialog closes, before the blocking calibration
		/// call. On success the new date is written to the row before SaveConfiguration, so the
		/// saved file holds it.
		/// </summary>
		private void CalibrateInternal() {
			if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.PerformWhiteCalibration, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.CalibrationRequired) == Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums.SpectroMessageBoxHelperDialogResult.Cancel) {
				spectroMessageBoxHelper.ErrorWithCaption(Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.CalibrationAborted, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return;
			}
			Application.DoEvents();
			if (!fdxSdkInstance.PerformCalibration(out string errorMessage)) {
				spectroMessageBoxHelper.ErrorWithCaption(errorMessage, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.ERROR);
				return;
			}
			spectroMessageBoxHelper.InformationWithCaption(Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.CalibrationComplete, Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Information);
			UpdateConfigurationRow();
			SaveConfiguration();
			UpdateGuiCalibrationRequired();
			Application.DoEvents();
		}

		/// <summary>
		/// AcceptChanges marks the row as unchanged so the new date counts as the committed value.
		/// </summary>
		private void UpdateConfigurationRow() {
			ConfigurationRow.LastCalTrans = CalibrationDateM1.UtcNow();
			ConfigurationRow.AcceptChanges();
		}

		private void UpdateGuiCalibrationRequired() {
			if (ConfigurationControl is ConfigurationControl control) {
				control.UpdateGuiCalibrationRequired();
			}
		}

		public bool NeedsCalibration => IsCalibrationRequired(ConfigurationRow);

		/// <summary>
		/// A null row or null interval always means calibration is required; otherwise the last
		/// calibration date and interval decide.
		/// </summary>
		public static bool IsCalibrationRequired(Myiro1Config.ConfigurationRow configurationRow) {
			if (configurationRow == null || configurationRow.IsCalibrationIntervalNull()) {
				return true;
			}
			return CalibrationDateM1.NeedsCalibration(configurationRow.LastCalTrans, configurationRow.CalibrationInterval);
		}

		/// <summary>
		/// A null column falls back to the default; for type and condition, an unknown id also
		/// falls back through FromIdOrDefault.
		/// </summary>
		private string SelectedComport() {
			if (ConfigurationRow.IsComPortNull()) {
				return ComPort.Default();
			}
			return ConfigurationRow.ComPort;
		}

		private MeasurementType SelectedMeasurementType() {
			if (ConfigurationRow.IsMeasurementTypeNull()) {
				return MeasurementType.Default();
			}
			return MeasurementType.FromIdOrDefault(ConfigurationRow.MeasurementType);
		}

		private MeasurementCondition SelectedMeasurementCondition() {
			if (ConfigurationRow.IsMeasurementConditionNull()) {
				return MeasurementCondition.Default();
			}
			return MeasurementCondition.FromIdOrDefault(ConfigurationRow.MeasurementCondition);
		}

		private bool SelectedSoundSetting() => ConfigurationRow.SoundSetting;

		/// <summary>
		/// A cached serial number is returned without touching the device; otherwise it connects
		/// just to read it and the finally block disconnects again, whether or not the connect
		/// worked, returning null on failure.
		/// </summary>
		public override string SerialNumber {
			get {
				if (fdxSdkInstance.SerialNumber != null) {
					return fdxSdkInstance.SerialNumber;
				}
				try {
					if (fdxSdkInstance.Connect(SelectedComport(), out string errMsg)) {
						return fdxSdkInstance.SerialNumber;
					}
					logger.LogError("SerialNumber cannot connect {0}", errMsg);
					return null;
				}
				finally {
					if (!fdxSdkInstance.Disconnect(out string errorMessage)) {
						logger.LogError("SerialNumber cannot disconnect {0}", errorMessage);
					}
				}
			}
		}

		/// <summary>
		/// Explicit interface members forward to the base-class members of the same name.
		/// </summary>
		string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;
		string ISpectroDriver.SupplierName => SupplierName;

		SpectrumBO ISpectroDriver.Spectrum {
			get => Spectrum;
			set => Spectrum = value;
		}

		void ISpectroDriver.SaveConfiguration() => SaveConfiguration();

		Selratia.Biz.Datasets.SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

		event MeasureStatusEventHandler ISpectroDriver.MeasureStatus {
			add => MeasureStatus += value;
			remove => MeasureStatus -= value;
		}
	}
}
