/*
 * Drives a colour-measuring instrument through the CmSdk wrapper on a COM port that a subclass
 * supplies, and turns its readings into the application's spectrum and sample objects. Public
 * operations connect first, and most disconnect again in a finally block; the local-trigger path
 * leaves the port open for a 400 ms poll timer. measurementLock serializes manual and trigger
 * measurements, and downloadUploadLock serializes transfers. Folder browsing is stateful and has a
 * set order: GetSamplesFolder lists groups, then DownloadSamples for standards records the chosen
 * group and its targets, then GetTargetFolders lists those targets, then a sample download can
 * filter by one of them. Uploads do the reverse, converting spectra and limits into device target
 * records and tolerances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using KonicaMinoltaCmSdk;
using Application = System.Windows.Forms.Application;
using ISpectrometerLogger = Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces.ISpectrometerLogger;
using Konicaminolta;
using System.Threading;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Colorimetry;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;


// ReSharper disable once CheckNamespace
namespace KonicaMinoltaCm26xxBase;

/// <summary>
/// Abstract driver base. Subclasses supply the COM port, configuration checks, spectrum format and
/// feature switches through the abstract members; this class holds the SDK protocol and data
/// mapping.
/// </summary>
public abstract class KonicaMinoltaCm26xxBase : DriverBase
{
	/// <summary>
	/// Created per instance from the factory and tagged with the instrument id, so log lines can be
	/// told apart by driver.
	/// </summary>
	protected readonly ISpectrometerLogger Logger;
	/// <summary>
	/// One SDK wrapper per driver. Every call on it takes the port number from ComPort(), so the
	/// port is not cached here.
	/// </summary>
	protected readonly KonicaMinoltaCmSdk.CmSdk CmSdk;
	protected readonly ISpectroMessageBoxHelper SpectroMessageBoxHelper;
	/// <summary>
	/// Passed to compatibility checks, calibration-plate lookup, aperture mapping and slot
	/// creation, so that all of them describe the same model.
	/// </summary>
	public readonly InstrumentType InstrumentType;

	/// <summary>
	/// Filled by GetInstrumentInfo and read first by SerialNumber, which then skips opening a
	/// connection.
	/// </summary>
	protected int? InstrumentSerialNumber;
	/// <summary>
	/// Capacity reported in the capability map and used as the limit when checking that existing
	/// plus new targets fit on the device.
	/// </summary>
	private const int MaxTargetsSupportedByDevice = 1000;

	/// <summary>
	/// Layout that ConvertSpectrum assumes for raw device values before it converts them to the
	/// user-selected format.
	/// </summary>
	private readonly Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat
		nominalSpectrumFormat = Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat.R3601039;

	private readonly IBrillianceIndexCalculator brillianceIndexCalculator;

	protected enum CalibrationConfig { None, Trans, }

	/// <summary>
	/// Resolves the logger, brilliance calculator and message-box helper from the factory. The
	/// logger gets its driver id before the SDK wrapper that receives it is built.
	/// </summary>
	protected KonicaMinoltaCm26xxBase(IObjectFactory objectFactory, InstrumentType instrumentType)
		: base(objectFactory)
	{
		InstrumentType = instrumentType;
		Logger = objectFactory.Create<ISpectrometerLogger>();
		Logger.SetDriverId(InstrumentType.InstrumentId);
		brillianceIndexCalculator = objectFactory.Create<IBrillianceIndexCalculator>();
		SpectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
		CmSdk = new KonicaMinoltaCmSdk.CmSdk(Logger);
	}

	/// <summary>
	/// Stops polling before closing the port, so a poll tick cannot reach a port that has already
	/// been disconnected.
	/// </summary>
	protected void DisposeBase()
	{
		DeleteCurrentPollTimer();
		Disconnect(ComPort());
	}

	protected abstract int ComPort();

	protected abstract void InitSpectrumConditions();

	protected abstract List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId> GetSupportedToleranceIds(string version);

	protected abstract void UpdateConfigurationRow();

	protected abstract void UpdateGuiCalibrationRequired();

	protected abstract bool CheckInstrumentConfiguration();

	protected abstract MeasurementSpectrumFormat SelectedMeasurementSpectrumFormat();

	protected abstract bool ShowInactiveGroups();

	protected abstract bool DownloadLimitsEnabled();

	protected abstract bool UploadLimitsEnabled();

	protected abstract bool IsGlossMeasurementEnabled();

	protected abstract bool IsGlossMeasurementSupported();

	protected abstract MeasurementConditionScie SelectedMeasurementConditionScie();

	/// <summary>
	/// Reads the current aperture from the device into condition row 0 and pushes it to SpectrumBo.
	/// On an SDK error it shows a message and leaves the conditions unchanged; AddSpectrum still
	/// continues with the old aperture.
	/// </summary>
	private void UpdateSpectrumConditions()
	{
		var errorMessage = string.Empty;
		var measArea = default(MeasArea);
		if (!CmSdk.GetMeasurementArea(ref errorMessage, ref measArea, ComPort()))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
			return;
		}

		// An unknown MeasArea falls back to the instrument type's default area, so Aperture always
		// gets an id.
		SpectrumConditions.SpectrumConditions[0].Aperture =
			MeasurementArea.FromMeasAreaOrDefault(measArea, InstrumentType).Id;

		CopySpectrumConditionsToSpectrum((SpectrumDS)SpectrumBo);
	}

	/// <summary>
	/// Static, so it is shared by every driver instance in the process. It is cleared only after
	/// SetCalibrationInterval succeeds, so a failed attempt is repeated on the next connect.
	/// </summary>
	private static bool firstConnection = true;

	/// <summary>
	/// Opens the port and rejects models that do not match InstrumentType. The compatibility check
	/// calls GetInstrumentInfo, which also refreshes the serial number and spectrum conditions and
	/// saves the configuration. On a mismatch the port is closed again before returning false.
	/// </summary>
	private bool Connect(out string errorMessage, int comPort)
	{
		if (!CmSdk.Connect(out errorMessage, comPort))
		{
			return false;
		}

		if (!KonicaMinoltaCmSdk.CmSdk.CheckInstrumentCompatibility(GetInstrumentInfo(), InstrumentType,
			    ref errorMessage))
		{
			Disconnect(comPort);
			return false;
		}

		if (firstConnection)
		{
			if (CmSdk.SetCalibrationInterval(24, comPort))
			{
				firstConnection = false;
			}
			else
			{
				Logger.LogError("Cannot SetCalibrationInterval on {0}", comPort);
			}
		}

		return true;
	}

	private void Disconnect(int comPort)
	{
		CmSdk.Disconnect(comPort);
	}

	/// <summary>
	/// Connects, reads the device identity and SDK version, and formats a success message that
	/// includes the calibration plate id. The port is closed in finally on every path, including
	/// exceptions, which are logged and reported as CannotConnect.
	/// </summary>
	public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
	{
		try
		{
			if (!Connect(out var errorMessages, ComPort()))
			{
				message = errorMessages;
				return false;
			}

			var instrumentInfo = GetInstrumentInfo();
			if (instrumentInfo == null)
			{
				message = SpectroLiteralsResx.CannotConnect;
				return false;
			}

			CmSdk.GetSdkVersion(out var sdkVersion);
			message = string.Format(TextRes.CheckConnectionSuccessMessage,
				instrumentInfo.Name,
				instrumentInfo.SerialNum,
				instrumentInfo.Version,
				sdkVersion,
				KonicaMinoltaCmSdk.CmSdk.CalibrationPlateId(InstrumentType, ComPort())
			);
		}
		catch (Exception exc)
		{
			Logger.LogError(exc, "Exception");
			message = SpectroLiteralsResx.CannotConnect;
			return false;
		}
		finally
		{
			Disconnect(ComPort());
		}

		return true;
	}

	/// <summary>
	/// Connects and runs the full calibration sequence. The result of CheckInstrumentConfiguration
	/// is not used, so calibration goes ahead either way.
	/// </summary>
	public void Calibrate()
	{
		if (!Connect(out var errorMessages, ComPort()))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
			return;
		}

		CheckInstrumentConfiguration();
		CalibrateInternal();
	}

	/// <summary>
	/// Runs zero, then white, then optional gloss calibration, each after a confirmation prompt. A
	/// cancel or failure at any step stops the chain before the configuration is saved, so a
	/// partial calibration never updates the stored row or the GUI flag.
	/// </summary>
	private void CalibrateInternal()
	{
		if (!PerformZeroCalibration(TextRes.PerformZeroCalibration, SpectroLiteralsResx.Calibration, ComPort()))
		{
			return;
		}

		// The white step's prompt includes the plate id for this model and port, so the user
		// places the matching plate.
		var dialogMessage = string.Format(
			TextRes.PerformWhiteCalibration, KonicaMinoltaCmSdk.CmSdk.CalibrationPlateId(InstrumentType, ComPort()));
		if (!PerformWhiteCalibration(dialogMessage, SpectroLiteralsResx.Calibration, ComPort()))
		{
			return;
		}

		if (IsGlossMeasurementEnabled() &&
		    !PerformGlossCalibration(TextRes.PerformGlossCalibration,
			    SpectroLiteralsResx.Calibration, ComPort()))
		{
			return;
		}

		SpectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationComplete,
			SpectroLiteralsResx.Information);
		UpdateConfigurationRow();
		SaveConfiguration();
		UpdateGuiCalibrationRequired();
		// Pumps the message loop so the GUI repaints after the message boxes and configuration
		// update.
		Application.DoEvents();
	}

	/// <summary>
	/// Shared shape of the three calibration steps: Cancel shows the aborted notice and returns
	/// false; OK pumps pending UI events, then runs the SDK step and reports a failure in an error
	/// box.
	/// </summary>
	private bool PerformZeroCalibration(string dialogMessage, string caption, int comport)
	{
		if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(dialogMessage, caption) ==
		    SpectroMessageBoxHelperDialogResult.Cancel)
		{
			SpectroMessageBoxHelper.InformationWithCaption(
				SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
			return false;
		}

		Application.DoEvents();
		if (!CmSdk.PerformZeroCalibration(comport))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
			return false;
		}

		return true;
	}

	private bool PerformWhiteCalibration(string dialogMessage, string caption, int comport)
	{
		if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(dialogMessage, caption) ==
		    SpectroMessageBoxHelperDialogResult.Cancel)
		{
			SpectroMessageBoxHelper.InformationWithCaption(
				SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
			return false;
		}

		Application.DoEvents();
		if (!CmSdk.PerformWhiteCalibration(comport))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed,
				SpectroLiteralsResx.ERROR);
			return false;
		}

		return true;
	}

	private bool PerformGlossCalibration(string dialogMessage, string caption, int comport)
	{
		if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(dialogMessage, caption) ==
		    SpectroMessageBoxHelperDialogResult.Cancel)
		{
			SpectroMessageBoxHelper.InformationWithCaption(
				SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
			return false;
		}

		Application.DoEvents();
		if (!CmSdk.PerformGlossCalibration(comport))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed,
				SpectroLiteralsResx.ERROR);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Subclasses can override this to force calibration before every measurement, whatever the
	/// device reports.
	/// </summary>
	public virtual bool NeedsCalibration => false;

	/// <summary>
	/// Held by Measure and tried without blocking by the poll timer, so a manual measurement and a
	/// trigger read never talk to the device at the same time.
	/// </summary>
	private readonly object measurementLock = new object();
	/// <summary>
	/// Serializes the public download and upload entry points against each other.
	/// </summary>
	private readonly object downloadUploadLock = new object();

	/// <summary>
	/// Returns true when measuring may proceed. When the device or NeedsCalibration asks for
	/// calibration, it runs the interactive sequence and returns false, so the caller drops the
	/// measurement it just made or was about to make.
	/// </summary>
	private bool ManageCalibration()
	{
		var needsCalibrationResult = CmSdk.InstrumentNeedsCalibration(out var reasonMessage, ComPort());
		Logger.LogDebug("Calibration check: {0} | {1}", needsCalibrationResult, reasonMessage);
		if (!NeedsCalibration && !needsCalibrationResult)
		{
			return true;
		}

		CalibrateInternal();
		return false;
	}

	private System.Timers.Timer? pollTimer;
	private const int PollTimerInterval = 400;

	/// <summary>
	/// Any existing timer is torn down first, so at most one poll timer is subscribed. The timer is
	/// created stopped; the caller starts it.
	/// </summary>
	private void CreatePollTimer()
	{
		DeleteCurrentPollTimer();
		pollTimer = new System.Timers.Timer();
		pollTimer.Interval = PollTimerInterval;
		pollTimer.Elapsed += OnPollTimer;
	}

	/// <summary>
	/// Unsubscribes before disposing, so a tick that is still queued cannot run OnPollTimer on a
	/// timer that has already been discarded.
	/// </summary>
	private void DeleteCurrentPollTimer()
	{
		if (pollTimer == null)
		{
			return;
		}

		pollTimer.Stop();
		pollTimer.Elapsed -= OnPollTimer;
		pollTimer.Dispose();
		pollTimer = null;
	}

	/// <summary>
	/// Connects and keeps the port open for polling. It refreshes instrument info, clears stale
	/// trigger data so an old reading is not taken as new, and enables trigger mode. It starts the
	/// timer only if the configuration check passes.
	/// </summary>
	public bool InitLocalTrigger()
	{
		if (!Connect(out var errorMessages, ComPort()))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
			return false;
		}

		GetInstrumentInfo();
		lock (measurementLock)
		{
			CmSdk.DeleteTriggerData(ComPort());

			if (!CheckInstrumentConfiguration())
			{
				return false;
			}

			CmSdk.SetTriggerMode(OnOff.ON, ComPort());
			CreatePollTimer();
			pollTimer!.Start();
		}

		return true;
	}

	/// <summary>
	/// Runs on a thread-pool thread every 400 ms. It stops the timer for the duration of the tick
	/// so ticks never overlap. If Measure holds the lock, it restarts the timer and skips this tick
	/// without entering the lock. Otherwise it reads and clears any trigger measurement, then turns
	/// the trigger off while a possible calibration and the spectrum add run. finally turns it back
	/// on and restarts polling.
	/// </summary>
	private void OnPollTimer(object? sender, ElapsedEventArgs e)
	{
		pollTimer?.Stop();
		if (!Monitor.TryEnter(measurementLock))
		{
			pollTimer?.Start();
			return;
		}

		int comport;
		try
		{
			comport = ComPort();
			var isThereData = default(IsThereData);
			// A failed query is treated like 'no data'. The early return still goes through the
			// outer finally, which restarts the timer and releases the lock.
			if (!CmSdk.IsThereTriggerData(ref isThereData, comport) || isThereData == IsThereData.NotExist)
			{
				return;
			}

			var readResult = ReadMeasuredData(
				out var errorMessage,
				out var measurementData, comport);
			// The trigger buffer is cleared even when reading failed, so one bad reading is not
			// retried on every tick.
			CmSdk.DeleteTriggerData(comport);
			if (!readResult)
			{
				SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
				return;
			}

			try
			{
				CmSdk.SetTriggerMode(OnOff.OFF, comport);
				// If calibration was needed, this reading is discarded and only the calibration
				// runs.
				if (ManageCalibration())
				{
					AddSpectrum(measurementData);
				}
			}
			catch (Exception exc)
			{
				Logger.LogError(exc, "Exception");
			}
			finally
			{
				CmSdk.SetTriggerMode(OnOff.ON, comport);
			}
		}
		catch (Exception exc)
		{
			Logger.LogError(exc, "Exception");
		}
		finally
		{
			pollTimer?.Start();
			Monitor.Exit(measurementLock);
		}
	}

	public bool IsLocalTrigger()
	{
		return true;
	}

	/// <summary>
	/// Manual measurement under measurementLock: connect, check configuration, calibrate if needed,
	/// measure, read and store. Each failure returns false, and SDK errors are shown in an error
	/// box. The connection is not closed here.
	/// </summary>
	public bool Measure()
	{
		lock (measurementLock)
		{
			Logger.LogDebug("Measuring");

			if (!Connect(out var errorMessages, ComPort()))
			{
				SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
				return false;
			}

			if (!CheckInstrumentConfiguration())
			{
				return false;
			}

			if (!ManageCalibration())
			{
				return false;
			}

			if (CmSdk.PerformMeasurement(out errorMessages, ComPort()))
			{
				if (!ReadMeasuredData(
					    out errorMessages,
					    out var measurementData, ComPort()))
				{
					SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
					return false;
				}

				if (!AddSpectrum(measurementData))
				{
					return false;
				}
			}
			else
			{
				SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Fetches every latest data block from the device, keyed by data type, such as the SCI/SCE
	/// spectra and gloss.
	/// </summary>
	private bool ReadMeasuredData(out string errorMessage,
		out Dictionary<MeasDataType, List<double>> measurementData, int comport)
	{
		return CmSdk.ReadAllLatestData(out errorMessage, out measurementData, comport);
	}

	/// <summary>
	/// Returns the first of the given types that is present, converted by ConvertSpectrum. For
	/// example, SCI and WHITE_SCI yields SCI when both exist and WHITE_SCI only as a fallback; it
	/// returns null when none are present.
	/// </summary>
	private double[] GetCorrespondingSpectrum(
		IReadOnlyDictionary<MeasDataType, List<double>> measurementData,
		params MeasDataType[] measDataTypes)
	{
		foreach (var measDataType in measDataTypes)
		{
			if (measurementData.ContainsKey(measDataType))
			{
				return ConvertSpectrum(measurementData[measDataType]);
			}
		}

		return null;
	}

	/// <summary>
	/// Picks the spectra that the selected SCI/SCE condition asks for, then derives brilliance and
	/// gloss before storing. A null data set returns false without touching the conditions.
	/// </summary>
	private bool AddSpectrum(
		IReadOnlyDictionary<MeasDataType, List<double>>? measurementData
	)
	{
		if (measurementData == null)
		{
			return false;
		}

		UpdateSpectrumConditions();

		var measurementConditionScie = SelectedMeasurementConditionScie();
		double[] sciSpectrum = null;
		if (measurementConditionScie == MeasurementConditionScie.Sci ||
		    measurementConditionScie == MeasurementConditionScie.SciSce)
		{
			sciSpectrum = GetCorrespondingSpectrum(measurementData,
				MeasDataType.SCI,
				MeasDataType.WHITE_SCI);
		}

		double[] sceSpectrum = null;
		if (measurementConditionScie == MeasurementConditionScie.Sce ||
		    measurementConditionScie == MeasurementConditionScie.SciSce)
		{
			sceSpectrum = GetCorrespondingSpectrum(measurementData,
				MeasDataType.SCE,
				MeasDataType.WHITE_SCE);
		}

		// The brilliance index needs both spectra, so it stays null for single-component
		// measurements.
		double? brillianceIndex =
			sciSpectrum != null && sceSpectrum != null ? brillianceIndexCalculator.CalculateBrillianceIndex(sciSpectrum, sceSpectrum,
				ColorimetryGlobals.Illuminant, ColorimetryGlobals.Observer,
				BandpassCorrected.ConvertToSpectrometer()) : null;

		// Only the first value of the GLOSS block is used as the gloss reading.
		double? gloss = measurementData.ContainsKey(MeasDataType.GLOSS)
			? measurementData[MeasDataType.GLOSS][0]
			: null;

		return AddSpectrum(sciSpectrum, sceSpectrum, gloss, brillianceIndex);
	}

	/// <summary>
	/// Stores the spectra in both the live SpectrumBo and a separate over-white copy, and links a
	/// new real sample row to them. SCI goes at index 1 and SCE at index 2 when both exist; a lone
	/// spectrum of either kind goes at index 1. It returns false only when neither spectrum exists.
	/// </summary>
	private bool AddSpectrum(double[]? sciSpectrum, double[]? sceSpectrum, double? gloss,
		double? brillianceIndex)
	{
		var isSciSpectrumExisting = sciSpectrum != null;
		var isSceSpectrumExisting = sceSpectrum != null;

		if (!isSciSpectrumExisting && !isSceSpectrumExisting)
		{
			Logger.LogError("no sci or sce spectrum found");
			return false;
		}

		var overWhiteSpectrumBo = new SpectrumBO();
		CopySpectrumConditionsToSpectrum(SpectrumBo);
		CopySpectrumConditionsToSpectrum(overWhiteSpectrumBo);

		Selratia.Biz.Datasets.SpectrumDS.SpectrumRow spectrumRow;
		if (isSciSpectrumExisting && isSceSpectrumExisting)
		{
			spectrumRow = SpectrumBo.AddSpectrum(sciSpectrum, 1, false);
			overWhiteSpectrumBo.AddSpectrum(sciSpectrum, 1, false);

			SpectrumBo.AddSpectrum(sceSpectrum, 2, false);
			overWhiteSpectrumBo.AddSpectrum(sceSpectrum, 2, false);
		}
		else if (isSciSpectrumExisting)
		{
			spectrumRow = SpectrumBo.AddSpectrum(sciSpectrum, 1, false);
			overWhiteSpectrumBo.AddSpectrum(sciSpectrum, 1, false);
		}
		else
		{
			spectrumRow = SpectrumBo.AddSpectrum(sceSpectrum, 1, false);
			overWhiteSpectrumBo.AddSpectrum(sceSpectrum, 1, false);
		}

		if (SpectrumBo.SampleBO == null)
		{
			SpectrumBo.SampleBO = new SampleBO();
		}

		var sampleRow = SpectrumBo.SampleBO.AddEmptyRealSampleRow();
		if (spectrumRow != null)
		{
			// The sample takes the spectrum row's OID, so sample and spectrum share an identifier.
			sampleRow.Sample_OID = spectrumRow.Spectrum_OID;
		}

		var sampleSpectrumRow = SpectrumBo.SampleBO.SetOverWhiteSpectrum(overWhiteSpectrumBo, sampleRow);
		// The extension row is written only when there is something to put in it; gloss and
		// brilliance may be null individually.
		if (gloss.HasValue || brillianceIndex.HasValue)
		{
			SpectrumBo.SampleBO.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(sampleSpectrumRow, gloss, brillianceIndex);
		}

		SpectrumBo.SetVisibilityAndFireChangedEvent();
		FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.CompleteSuccessful);

		// Each stored measurement is also added to the in-memory history, which DownloadHistory
		// returns for ReceiveGroups.
		SampleHistory.Instance.Add(SpectrumBo);

		return true;
	}

	/// <summary>
	/// Returns 0.0 when the gloss block is missing or empty. SetSampleWithSpectrumBo ignores values
	/// within 1e-7 of zero, so 0.0 acts as 'no gloss'.
	/// </summary>
	private double GetGlossValueFromDataPack(IReadOnlyDictionary<DataId, List<double>> data)
	{
		if (!data.ContainsKey(DataId.GLOSS))
		{
			return 0.0;
		}

		var glossMeasurement = data[DataId.GLOSS];
		if (glossMeasurement != null && glossMeasurement.Any())
		{
			return glossMeasurement[0];
		}

		Logger.LogError("targetDataPack.data[DataId.DATAID_GLOSS] null or empty");
		return 0.0;
	}

	/// <summary>
	/// Capabilities with a null value are plain flags. The four with MaxTargetsSupportedByDevice
	/// also tell the caller how many items the device can hold.
	/// </summary>
	public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
	{
		var deviceCapabilities = new Dictionary<DeviceCapability, object>();
		deviceCapabilities.Add(DeviceCapability.Measure, null);
		deviceCapabilities.Add(DeviceCapability.RenameFolders, null);
		deviceCapabilities.Add(DeviceCapability.DownloadFolders, null);
		deviceCapabilities.Add(DeviceCapability.UploadGroups, null);
		deviceCapabilities.Add(DeviceCapability.UploadSamples, MaxTargetsSupportedByDevice);
		deviceCapabilities.Add(DeviceCapability.UploadStandards, MaxTargetsSupportedByDevice);
		deviceCapabilities.Add(DeviceCapability.DownloadStandards, MaxTargetsSupportedByDevice);
		deviceCapabilities.Add(DeviceCapability.ReceiveGroups, MaxTargetsSupportedByDevice);
		deviceCapabilities.Add(DeviceCapability.UploadDeleteStandards, null);

		return deviceCapabilities;
	}

	/// <summary>
	/// Group 0 is the synthetic 'No group' folder. It is listed first, cannot be renamed, and is
	/// skipped when reading targets or active groups.
	/// </summary>
	private const int NoGroupNumIndex = 0;
	private const string NoGroupName = "No group";
	/// <summary>
	/// Group number chosen by the last standards download, parsed from its folder name. It is -1
	/// after GetGroups, and GetTargetFolders and the sample filter read it.
	/// </summary>
	private int numCurrentSelectedFolder;

	/// <summary>
	/// Builds the display form used for folder and target names, e.g. 3 and "Red" give "3: Red".
	/// </summary>
	private static string GetNameWithNumIndex(int numIndex, string name)
	{
		return $"{numIndex}: {name}";
	}

	/// <summary>
	/// Parses the number before the first colon, e.g. "3: Red" gives 3. Without a colon it returns
	/// -1. With a colon but a non-numeric prefix, TryParse sets the result to 0, which equals
	/// NoGroupNumIndex.
	/// </summary>
	private static int GetNumIndexByName(string name)
	{
		var result = -1;
		var indexOf = name.IndexOf(':');
		if (indexOf > -1)
		{
			int.TryParse(name.Substring(0, indexOf), out result);
		}

		return result;
	}

	/// <summary>
	/// Drops everything up to the colon plus the one following character, matching the "n: name"
	/// form; "3: Red" gives "Red". A name without a colon is returned unchanged.
	/// </summary>
	private static string GetNameWithoutNumIndex(string name)
	{
		var result = name;
		var indexOf = name.IndexOf(':');
		if (indexOf > -1)
		{
			result = name.Substring(indexOf + 2);
		}

		return result;
	}

	/// <summary>
	/// Routes by capability: DownloadStandards reads device targets, UploadSamples reads stored
	/// sample measurements, and ReceiveGroups returns the session history. Any other capability
	/// gives an empty SampleBO. Every result has Lab and colour previews computed before it is
	/// returned.
	/// </summary>
	public SampleBO DownloadSamples(DeviceCapability deviceCapability, Guid folderId,
		bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
	{
		lock (downloadUploadLock)
		{
			SampleBO samples = null;
			switch (deviceCapability)
			{
				case DeviceCapability.DownloadStandards:
					samples = DownloadStandards(name, cancellationToken);
					break;
				case DeviceCapability.UploadSamples:
					samples = DownloadSamples(name, cancellationToken);
					break;
				case DeviceCapability.ReceiveGroups:
					samples = DownloadHistory();
					break;
			}

			samples ??= new SampleBO();
			samples.CalculateLabAndColorPreview(false);
			return samples;
		}
	}

	/// <summary>
	/// Renames a device group while keeping its number. For example, old "3: Red" and new "7: Blue"
	/// set group 3 to "Blue" and report "3: Blue". Group 0 is refused with the old name returned.
	/// On failure or exception the out name falls back to the old name; exceptions are rethrown
	/// after the port is closed.
	/// </summary>
	public bool RenameGroupFolder(
		string oldName,
		string newName,
		out string newNameOnDevice,
		CancellationToken cancellationToken = default)
	{
		var numIndexByName = GetNumIndexByName(oldName);
		if (NoGroupNumIndex == numIndexByName)
		{
			newNameOnDevice = oldName;
			return false;
		}

		newNameOnDevice = string.Empty;
		if (!Connect(out var errorMessages, ComPort()))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
			return false;
		}

		try
		{
			var nameWithoutNumIndex = GetNameWithoutNumIndex(newName);
			newNameOnDevice = GetNameWithNumIndex(numIndexByName, nameWithoutNumIndex);
			if (CmSdk.SetGroupName(numIndexByName, nameWithoutNumIndex, ComPort()))
			{
				return true;
			}

			newNameOnDevice = oldName;
			return false;
		}
		catch (Exception exc)
		{
			newNameOnDevice = oldName;
			Logger.LogDebug(exc, "Exception");
			throw;
		}
		finally
		{
			Disconnect(ComPort());
		}
	}

	private SampleBO DownloadHistory()
	{
		return SampleHistory.Instance.SampleBo;
	}

	/// <summary>
	/// Cache keyed by group number. Each value maps target number to target name for the targets
	/// found in that group. AddGroupToFolderBo creates the empty entries and
	/// FillSampleBoWithTargets fills the selected one.
	/// </summary>
	private readonly Dictionary<int, Dictionary<int, string>> lastDownloadedStandardsNumName =
		new Dictionary<int, Dictionary<int, string>>();

	/// <summary>
	/// Only DownloadStandards produces folders, one per group. Other capabilities, including
	/// UploadSamples, return null.
	/// </summary>
	public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
	{
		lock (downloadUploadLock)
		{
			FolderBO samplesFolder = null;
			switch (sampleType)
			{
				case DeviceCapability.DownloadStandards:
					lastDownloadedStandardsNumName.Clear();
					samplesFolder = GetGroups(cancellationToken);
					break;
				case DeviceCapability.UploadSamples:
					break;
			}

			return samplesFolder;
		}
	}

	/// <summary>
	/// Checks cancellation before and after connecting and returns an empty folder when cancelled.
	/// It resets the target cache and the selected folder, then lists either every group or only
	/// the active ones. The port is closed in finally.
	/// </summary>
	private FolderBO GetGroups(CancellationToken cancellationToken)
	{
		if (cancellationToken.IsCancellationRequested)
		{
			return new FolderBO();
		}

		if (!Connect(out var errorMessages, ComPort()))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
			return new FolderBO();
		}

		try
		{
			if (cancellationToken.IsCancellationRequested)
			{
				return new FolderBO();
			}

			lastDownloadedStandardsNumName.Clear();
			numCurrentSelectedFolder = -1;
			var folderBo = new FolderBO();
			if (!ShowInactiveGroups())
			{
				return FillActiveGroups(cancellationToken, folderBo);
			}

			return FillAllGroups(cancellationToken, folderBo);
		}
		catch (Exception exc)
		{
			Logger.LogDebug(exc, "Exception");
			throw;
		}
		finally
		{
			Disconnect(ComPort());
		}
	}

	/// <summary>
	/// Adds "0: No group", then the 50 SDK group names at array indices 0..49 as groups 1..50. If
	/// the SDK call fails, only the no-group folder is listed.
	/// </summary>
	private FolderBO FillAllGroups(CancellationToken cancellationToken, FolderBO folderBo)
	{
		if (cancellationToken.IsCancellationRequested)
		{
			return new FolderBO();
		}

		AddGroupToFolderBo(folderBo, NoGroupNumIndex, NoGroupName);
		if (CmSdk.GetAllGroups(out var groupNames, ComPort()))
		{
			for (var i = NoGroupNumIndex; i < 50; i++)
			{
				AddGroupToFolderBo(folderBo, i + 1, groupNames[i]);
			}
		}

		folderBo.AcceptChanges();
		return folderBo;
	}

	/// <summary>
	/// Active groups are listed by number, with names fetched one at a time. A group whose name
	/// cannot be read is left out.
	/// </summary>
	private FolderBO FillActiveGroups(CancellationToken cancellationToken, FolderBO folderBo)
	{
		if (!CmSdk.GetActiveGroup(out var activeGroupNumbers, ComPort()))
		{
			Logger.LogDebug("Groups could not be loaded");
		}

		AddGroupToFolderBo(folderBo, NoGroupNumIndex, NoGroupName);
		string groupName = null;
		foreach (var groupNumber in activeGroupNumbers)
		{
			// Group 0 is already in the folder, and adding it again would make the cache's
			// Dictionary.Add throw on the duplicate key.
			if (groupNumber == NoGroupNumIndex)
			{
				continue;
			}

			if (cancellationToken.IsCancellationRequested)
			{
				return new FolderBO();
			}

			if (CmSdk.GetGroupName(ref groupName, groupNumber, ComPort()))
			{
				AddGroupToFolderBo(folderBo, groupNumber, groupName);
			}
		}

		folderBo.AcceptChanges();
		return folderBo;
	}

	/// <summary>
	/// Both the folder row and the cache entry are keyed by the group number, so each number may be
	/// added only once per listing.
	/// </summary>
	private void AddGroupToFolderBo(FolderBO folderBo, int groupNum, string groupName)
	{
		folderBo.AddSpectroMeterFolderRow(GetNameWithNumIndex(groupNum, groupName), string.Empty);
		lastDownloadedStandardsNumName.Add(groupNum, new Dictionary<int, string>());
	}


	/// <summary>
	/// Reads every stored sample, using indices 1 to sampleCount. Samples that fail to read or have
	/// no data are skipped. A cancel at any point returns an empty result rather than a partial
	/// one. The port is closed in finally.
	/// </summary>
	private SampleBO DownloadSamples(string name, CancellationToken cancellationToken)
	{
		if (cancellationToken.IsCancellationRequested)
		{
			return new SampleBO();
		}

		Logger.LogDebug("Download samples: {0}", name);
		if (!Connect(out var errorMessages, ComPort()))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
			return new SampleBO();
		}

		try
		{
			var result = new SampleBO();
			if (!CmSdk.GetSampleCount(out var sampleCount, ComPort()))
			{
				return result;
			}

			if (cancellationToken.IsCancellationRequested)
			{
				return result;
			}

			// The name is either a target entry from GetTargetFolders or something without a
			// number, which gives -1 and turns the filter off.
			var downloadFolderGroupNumber = GetNumIndexByName(name);
			var overWhiteIndex = 0;
			for (var sampleIndex = 1; sampleIndex <= sampleCount; sampleIndex++)
			{
				if (cancellationToken.IsCancellationRequested)
				{
					return new SampleBO();
				}

				var sampleDataPack = new SampleDataPack();
				if (!CmSdk.GetSampleDataPack(sampleIndex, sampleDataPack, ComPort()))
				{
					continue;
				}

				if (cancellationToken.IsCancellationRequested)
				{
					return new SampleBO();
				}

				if (0 >= sampleDataPack.data.Count)
				{
					continue;
				}

				// Keeps only samples measured against the chosen target. The filter applies when
				// the name's number is a target recorded under the currently selected group;
				// samples whose relation_target differs are then dropped.
				if (downloadFolderGroupNumber > -1 &&
				    lastDownloadedStandardsNumName.ContainsKey(numCurrentSelectedFolder) &&
				    lastDownloadedStandardsNumName[numCurrentSelectedFolder]
					    .ContainsKey(downloadFolderGroupNumber) &&
				    sampleDataPack.relation_target != downloadFolderGroupNumber)
				{
					continue;
				}

				// The index advances only when a sample was actually added, so sample rows stay
				// consecutive.
				if (SetSampleBoFromSampleDataPack(result, sampleDataPack, overWhiteIndex, sampleIndex))
				{
					overWhiteIndex++;
				}
			}

			return result;
		}
		catch (Exception exc)
		{
			Logger.LogDebug(exc, "Exception");
			throw;
		}
		finally
		{
			Disconnect(ComPort());
		}
	}

	/// <summary>
	/// Builds the filter list for a single group, used with the ONLY_GROUP filter mode.
	/// </summary>
	private List<int> GetTargetFilterListForGroup(int folderGroupNumber)
	{
		return new List<int>() { folderGroupNumber };
	}

	/// <summary>
	/// Downloads device targets (standards). When a numbered group folder is chosen, the device's
	/// target filter is temporarily narrowed to that group while the target list is fetched, then
	/// restored. The port is closed in finally.
	/// </summary>
	private SampleBO DownloadStandards(string name, CancellationToken cancellationToken)
	{
		Logger.LogDebug("Download standards: {0}", name);
		if (cancellationToken.IsCancellationRequested)
		{
			return new SampleBO();
		}

		if (!Connect(out var errorMessages, ComPort()))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
			return new SampleBO();
		}

		try
		{
			if (cancellationToken.IsCancellationRequested)
			{
				return new SampleBO();
			}

			// Recorded for GetTargetFolders and for later sample filtering. A name without a
			// number gives -1 and loads every target.
			numCurrentSelectedFolder = GetNumIndexByName(name);
			var onlyLoadGroup = numCurrentSelectedFolder > -1;
			var currentFilterIndex = FilterIndex.NOTHING;
			var currentFilterList = new List<int>();
			if (onlyLoadGroup)
			{
				// Drops the target names from an earlier download of the same group, so the list
				// is rebuilt.
				if (lastDownloadedStandardsNumName.TryGetValue(numCurrentSelectedFolder, out var targetNamesByNumber))
				{
					targetNamesByNumber.Clear();
				}

				if (cancellationToken.IsCancellationRequested)
				{
					return new SampleBO();
				}

				// Saves the user's current filter so it can be put back after the temporary
				// group-only filter.
				CmSdk.GetTargetFilter(ref currentFilterIndex, ref currentFilterList, ComPort());
				var temporaryFilterList = GetTargetFilterListForGroup(numCurrentSelectedFolder);
				if (cancellationToken.IsCancellationRequested)
				{
					return new SampleBO();
				}

				CmSdk.SetTargetFilter(FilterIndex.ONLY_GROUP, temporaryFilterList, ComPort());
			}

			// Tries the second list call first and falls back to the original one when it fails.
			var targetNumberListResult = CmSdk.GetTargetNumberList2(out var numGroup, ComPort());
			if (!targetNumberListResult)
			{
				targetNumberListResult = CmSdk.GetTargetNumberList(out numGroup, ComPort());
			}

			// The original filter is restored before the result is checked, so a failed listing
			// does not leave the device filtered.
			if (onlyLoadGroup)
			{
				CmSdk.SetTargetFilter(currentFilterIndex, currentFilterList, ComPort());
			}

			if (!targetNumberListResult)
			{
				SpectroMessageBoxHelper.ErrorWithCaption(TextRes.LoadingStandardsFailed,
					SpectroLiteralsResx.ERROR);
				return new SampleBO();
			}

			return FillSampleBoWithTargets(cancellationToken, numGroup, onlyLoadGroup);
		}
		catch (Exception exc)
		{
			Logger.LogDebug(exc, "Exception");
			throw;
		}
		finally
		{
			Disconnect(ComPort());
		}
	}

	/// <summary>
	/// Turns target numbers into samples. The device's two illuminant/observer slots are read once,
	/// and the supported tolerance ids are resolved only when limit download is enabled. The sample
	/// index advances only on success, so rows stay consecutive.
	/// </summary>
	private SampleBO FillSampleBoWithTargets(CancellationToken cancellationToken, List<int> numGroup,
		bool onlyLoadGroup)
	{
		if (cancellationToken.IsCancellationRequested)
		{
			return new SampleBO();
		}

		IIlluminantObserver illuminantObserver1 = GetIlluminantObserver(0);
		if (cancellationToken.IsCancellationRequested)
		{
			return new SampleBO();
		}

		IIlluminantObserver illuminantObserver2 = GetIlluminantObserver(1);

		var standardsFromDevice = new SampleBO();
		List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId>? supportedToleranceIds = null;
		if (DownloadLimitsEnabled())
		{
			// GetInstrumentInfo also reinitializes the spectrum conditions and saves the
			// configuration as a side effect.
			var instrumentInfo = GetInstrumentInfo();
			if (instrumentInfo != null)
			{
				supportedToleranceIds = GetSupportedToleranceIds(instrumentInfo.Version);
			}
		}

		var overWhiteIndex = 0;
		foreach (var targetNumber in numGroup)
		{
			if(targetNumber == NoGroupNumIndex)
			{
				continue;
			}
			
			var targetDataPack = new TargetDataPack();
			if (!CmSdk.GetTargetDataPack(targetNumber, targetDataPack, ComPort()))
			{
				continue;
			}

			if (cancellationToken.IsCancellationRequested)
			{
				return new SampleBO();
			}

			if (0 >= targetDataPack.data.Count)
			{
				continue;
			}

			// A second check on top of the device filter. A numbered group needs the target's
			// group_list to contain it; group 0 accepts only targets whose group_list holds
			// exactly five zero entries.
			if (onlyLoadGroup)
			{
				if (numCurrentSelectedFolder != NoGroupNumIndex && !targetDataPack.group_list.Contains(numCurrentSelectedFolder))
				{
					continue;
				}

				if (numCurrentSelectedFolder == NoGroupNumIndex && targetDataPack.group_list.Count(g => g == NoGroupNumIndex) != 5)
				{
					continue;
				}
			}

			// Records the target's name under the selected group for GetTargetFolders. With no
			// group selected (-1) there is no entry, so nothing is recorded.
			if (lastDownloadedStandardsNumName.TryGetValue(numCurrentSelectedFolder, out var targetNamesByNumber))
			{
				targetNamesByNumber.Add(targetNumber, targetDataPack.name);
			}

			if (SetSampleBoFromTargetDataPack(standardsFromDevice, targetDataPack, overWhiteIndex, targetNumber,
				    illuminantObserver1, illuminantObserver2, supportedToleranceIds, cancellationToken))
			{
				overWhiteIndex++;
			}
		}

		return standardsFromDevice;
	}

	/// <summary>
	/// Only SCI_SCE and SPIN modes can be imported; opacity-only, gloss-only and other modes are
	/// logged and rejected. An unnamed target gets its zero-padded number, e.g. 7 becomes "0007".
	/// Limits are then read for the SCI or SCE component, according to the target's specular
	/// condition.
	/// </summary>
	private bool SetSampleBoFromTargetDataPack(SampleBO sampleBo, TargetDataPack targetDataPack, int index,
		int targetNumber, IIlluminantObserver illuminantObserver1, IIlluminantObserver illuminantObserver2,
		List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId>? supportedToleranceIds, CancellationToken cancellationToken)
	{
		switch (targetDataPack.meas_mode)
		{
			case MeasCondMode.SCI_SCE:
			case MeasCondMode.SPIN:
				var name = !string.IsNullOrEmpty(targetDataPack.name)
					? targetDataPack.name
					: targetNumber.ToString("D4");
				var sample = SetSampleBoFrom(sampleBo, targetDataPack.data, targetDataPack.meas_area, name,
					targetDataPack.date,
					targetDataPack.meas_uv, index);
				if (sample == null)
				{
					return false;
				}

				if (DownloadLimitsEnabled())
				{
					switch (targetDataPack.meas_scie)
					{
						case MeasCondScie.SPIN:
						case MeasCondScie.SCE_SCI:
							AddDownloadLimits(targetNumber, sample, DataType.REFLECT_SCI, illuminantObserver1,
								illuminantObserver2,
								supportedToleranceIds, cancellationToken);
							break;
						case MeasCondScie.SPEX:
							AddDownloadLimits(targetNumber, sample, DataType.REFLECT_SCE, illuminantObserver1,
								illuminantObserver2,
								supportedToleranceIds, cancellationToken);
							break;
					}
				}

				break;
			case MeasCondMode.OPACITY:
				Logger.LogError("Download of measure containing only MeasModeOpacity is not supported!");
				return false;
			case MeasCondMode.GLOSS:
				Logger.LogError("Download of measure containing only a gloss value is not supported!");
				return false;
			default:
				Logger.LogError("{0} not supported!", targetDataPack.meas_mode);
				return false;
		}

		return true;
	}

	/// <summary>
	/// Builds the name "&lt;target&gt;_&lt;name&gt;" with zero-padded numbers. For example,
	/// relation_target 12, an empty name and index 5 give "0012_0005".
	/// </summary>
	private bool SetSampleBoFromSampleDataPack(SampleBO sampleBo, SampleDataPack sampleDataPack, int index,
		int sampleIndex)
	{
		var name = sampleDataPack.relation_target.ToString("D4") + "_"
		                                                         + (string.IsNullOrEmpty(sampleDataPack.name)
			                                                         ? sampleIndex.ToString("D4")
			                                                         : sampleDataPack.name);

		return SetSampleBoFrom(sampleBo, sampleDataPack.data, sampleDataPack.meas_area, name, sampleDataPack.date,
			sampleDataPack.meas_uv, index) != null;
	}

	/// <summary>
	/// Builds an over-white spectrum with conditions that match the components present: SCI at 1
	/// and SCE at 2 when both exist, otherwise the single one at 1. It stores the spectrum at the
	/// given sample index, then names and dates that same row. It returns null, adding nothing,
	/// when neither spectrum exists.
	/// </summary>
	private SampleImpl SetSampleBoFrom(SampleBO sampleBo, Dictionary<DataId, List<double>> data,
		MeasArea measArea, string name, DateTime date, MeasCondUv measUv, int index)
	{
		var sciSpectrum = GetSpectrumFromDataPack(data, DataId.REFLECT_SCI);
		var isSciSpectrumExisting = sciSpectrum != null && sciSpectrum.Length > 0;
		var sceSpectrum = GetSpectrumFromDataPack(data, DataId.REFLECT_SCE);
		var isSceSpectrumExisting = sceSpectrum != null && sceSpectrum.Length > 0;
		var gloss = GetGlossValueFromDataPack(data);

		var overWhiteSpectrumBo = new SpectrumBO();
		if (!isSciSpectrumExisting && !isSceSpectrumExisting)
		{
			Logger.LogError("no sci or sce measure found for {0}", name);
			return null;
		}

		if (isSciSpectrumExisting && isSceSpectrumExisting)
		{
			AddSpectrumConditionToSpectrumBo(overWhiteSpectrumBo, MeasurementConditionScie.SciSce, measArea, measUv);
			overWhiteSpectrumBo.AddSpectrum(sciSpectrum, 1, false);
			overWhiteSpectrumBo.AddSpectrum(sceSpectrum, 2, false);
		}
		else if (isSciSpectrumExisting)
		{
			AddSpectrumConditionToSpectrumBo(overWhiteSpectrumBo, MeasurementConditionScie.Sci, measArea, measUv);
			overWhiteSpectrumBo.AddSpectrum(sciSpectrum, 1, false);
		}
		else
		{
			AddSpectrumConditionToSpectrumBo(overWhiteSpectrumBo, MeasurementConditionScie.Sce, measArea, measUv);
			overWhiteSpectrumBo.AddSpectrum(sceSpectrum, 1, false);
		}

		sampleBo.SetOverWhiteSpectrum(overWhiteSpectrumBo, index);
		return SetSampleWithSpectrumBo(sampleBo, index, name, date, gloss);
	}

	/// <summary>
	/// Geometry and specular codes come from the chosen SCI/SCE condition and the aperture from the
	/// device area. Most other columns are copied from the instrument's current condition row.
	/// </summary>
	private void AddSpectrumConditionToSpectrumBo(SpectrumBO aSpectrumBo,
		MeasurementConditionScie measurementConditionScie, MeasArea measArea, MeasCondUv measUv)
	{
		KonicaMinoltaCmSdk.ToColibriEnumsConverter.GetGeometryTypeAndSpecularComponent(measurementConditionScie,
			out var geometryType, out var specularType);
		aSpectrumBo.SpectrumConditions.AddSpectrumConditionsRow(
			SequentialGuidCreator.NewGuid(),
			SpectrumConditionsRow.Mode,
			geometryType.Code,
			specularType.SpecularTypeCode,
			SpectrumConditionsRow.FirstValue,
			SpectrumConditionsRow.Step,
			SpectrumConditionsRow.ValuesCount,
			SpectrumConditionsRow.XUnit,
			SpectrumConditionsRow.YUnit,
			SpectrumConditionsRow.Origin,
			SpectrumConditionsRow.InstrumentSupplier,
			SpectrumConditionsRow.InstrumentType,
			SpectrumConditionsRow.InstrumentSerialNumber,
			SpectrumConditionsRow.OriginInfo,
			MeasurementArea.FromMeasAreaOrDefault(measArea, InstrumentType).Id,
			measUv == MeasCondUv.EXISTENCE ? PollTimerInterval : 0,
			(int)BandpassCorrected);
	}

	private static SpecifyBandpassCorrectedState BandpassCorrected =>
		SpecifyBandpassCorrectedState.BandpassCorrectedColorInstrument;

	/// <summary>
	/// Device dates are local time and are stored as UTC. Gloss is set only when it is further than
	/// 1e-7 from zero, so a missing gloss of 0.0 leaves the measurement without one.
	/// </summary>
	private static SampleImpl SetSampleWithSpectrumBo(SampleBO sampleBo, int index, string sampleName,
		DateTime date,
		double gloss)
	{
		sampleBo.Sample[index].Name = sampleName;
		var utcDate = TimeZoneInfo.ConvertTime(date, TimeZoneInfo.Local, TimeZoneInfo.Utc);
		sampleBo.Sample[index].CreationDate = utcDate;
		sampleBo.Sample[index].ModificationDate = utcDate;

		var sample = new SampleImpl(sampleBo, sampleBo.Sample[index]);
		if (Math.Abs(gloss) > 1e-7)
		{
			sample.Measurement.Gloss = gloss;
		}

		return sample;
	}

	/// <summary>
	/// Lists the targets recorded by the last standards download of the selected group, each as
	/// "number: name". It is empty when no group was selected or that group was not in the last
	/// listing.
	/// </summary>
	public FolderBO GetTargetFolders(DeviceCapability sampleType,
		CancellationToken cancellationToken = default)
	{
		var result = new FolderBO();
		if (numCurrentSelectedFolder < 0 ||
		    !lastDownloadedStandardsNumName.ContainsKey(numCurrentSelectedFolder))
		{
			return result;
		}

		foreach (var keyValuePair in lastDownloadedStandardsNumName[numCurrentSelectedFolder])
		{
			if (cancellationToken.IsCancellationRequested)
			{
				return new FolderBO();
			}

			result.AddSpectroMeterFolderRow(GetNameWithNumIndex(keyValuePair.Key, keyValuePair.Value),
				string.Empty);
		}

		return result;
	}

	/// <summary>
	/// Upload is only implemented for standards. UploadStandards returns 0 for any other
	/// capability.
	/// </summary>
	public int UploadSamples(SampleBO sampleBo, DeviceCapability deviceCapability,
		bool clearBeforeDownload, CancellationToken cancellationToken = default)
	{
		lock (downloadUploadLock)
		{
			return UploadStandards(sampleBo, deviceCapability, MaxTargetsSupportedByDevice, cancellationToken);
		}
	}

	/// <summary>
	/// Writes each sample as a device target with its spectra, optional gloss and optional
	/// tolerances. It returns how many were written. Incompatible samples are collected into one
	/// error message; an unknown specular condition, or an NA condition with too few spectra, stops
	/// the whole upload with the count so far.
	/// </summary>
	private int UploadStandards(SampleBO sampleBo, DeviceCapability deviceCapability,
		int maxElementsSupportedByDevice, CancellationToken cancellationToken)
	{
		if (cancellationToken.IsCancellationRequested)
		{
			return 0;
		}

		if (DeviceCapability.UploadStandards != deviceCapability)
		{
			return 0;
		}

		if (!Connect(out var errorMessages, ComPort()))
		{
			SpectroMessageBoxHelper.ErrorWithCaption(errorMessages, SpectroLiteralsResx.ERROR);
			return 0;
		}

		var numOfStandardsTransmitted = 0;
		try
		{
			if (cancellationToken.IsCancellationRequested)
			{
				return 0;
			}

			if (!CmSdk.GetActiveGroup(out var activeGroupNumbers, ComPort()))
			{
				Logger.LogDebug("Groups could not be loaded");
			}

			if (CmSdk.GetTargetNumberList(out var activeTargetNumber, ComPort()))
			{
				// Refuses the whole upload when it would not fit, e.g. 995 existing plus 10 new is
				// 1005, over 1000.
				if (activeTargetNumber.Count + sampleBo.Sample.Count > maxElementsSupportedByDevice)
				{
					SpectroMessageBoxHelper.ErrorWithCaption(TextRes.NotEnoughSpace,
						SpectroLiteralsResx.ERROR);
					return numOfStandardsTransmitted;
				}

				if (cancellationToken.IsCancellationRequested)
				{
					return 0;
				}

				IIlluminantObserver illuminantObserver1 = GetIlluminantObserver(0);
				if (cancellationToken.IsCancellationRequested)
				{
					return 0;
				}

				IIlluminantObserver illuminantObserver2 = GetIlluminantObserver(1);
				List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId>? supportedToleranceIds = null;
				if (UploadLimitsEnabled())
				{
					var instrumentInfo = GetInstrumentInfo();
					if (instrumentInfo != null)
					{
						supportedToleranceIds = GetSupportedToleranceIds(instrumentInfo.Version);
					}
				}

				var uploadErrors = new StringBuilder(errorMessages);
				// Next candidate target number. Occupied numbers are skipped: with 1, 2 and 4 in
				// use, the first sample goes to 3 and the next to 5. A failed write does not
				// advance it, so the next sample reuses that number.
				var i = 1;
				foreach (var sampleRow in sampleBo.Sample)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						return numOfStandardsTransmitted;
					}

					while (activeTargetNumber.Contains(i))
					{
						i++;
					}

					var sampleImplFromSampleBo = new SampleImpl(sampleBo, sampleRow);
					var compatibleSpectrumMeas =
						sampleImplFromSampleBo.SpectrumMeasCollection.GetCompatibleSpectrumMeas(null,
							SlotImpl.CreateSlotForInstrumentType(InstrumentType));
					if (compatibleSpectrumMeas != null)
					{
						var standard = new TargetDataPack();
						// Names longer than 30 characters are cut to their first 30.
						standard.name = sampleImplFromSampleBo.Name.Length <= 30
							? sampleImplFromSampleBo.Name
							: sampleImplFromSampleBo.Name.Substring(0, 30);
						// Stored dates are UTC and the device keeps local time, the reverse of the
						// conversion made on download.
						var date = TimeZoneInfo.ConvertTime(sampleImplFromSampleBo.ModificationDate,
							TimeZoneInfo.Utc,
							TimeZoneInfo.Local);
						standard.date = date;
						bool standardContainsSci = false, standardContainsSce = false;
						if (0 < compatibleSpectrumMeas.OverWhiteSpectrum.Spectrum.Count)
						{
							var spectrumConditions = compatibleSpectrumMeas.OverWhiteSpectrum.Spectrum[0]
								.SpectrumConditions;
							standard.meas_area = MeasurementArea.FromIdOrDefault(spectrumConditions.Aperture, InstrumentType).MeasArea;
							// The UV flag is set only when the stored filter id is "M2".
							standard.meas_uv = spectrumConditions.FilterType.FilterId.Equals("M2")
								? MeasCondUv.EXISTENCE
								: MeasCondUv.NO_EXISTENCE;

							switch (spectrumConditions.Specular)
							{
								case "SPIN":
									standard.meas_scie = MeasCondScie.SPIN;
									standardContainsSci = true;
									var sciData = ConvertSpectrumFormatTo39(
										compatibleSpectrumMeas.OverWhiteSpectrum.Spectrum[0].YData,
										spectrumConditions.SpectrumFormat);
									standard.data.Add(DataId.REFLECT_SCI, sciData);
									break;
								case "SPEX":
									standard.meas_scie = MeasCondScie.SPEX;
									standardContainsSce = true;
									var sceData = ConvertSpectrumFormatTo39(
										compatibleSpectrumMeas.OverWhiteSpectrum.Spectrum[0].YData,
										spectrumConditions.SpectrumFormat);
									standard.data.Add(DataId.REFLECT_SCE, sceData);
									break;
								// NA holds both components, SCI in spectrum 0 and SCE in spectrum
								// 1, so at least two spectra are required.
								case "NA":
									if (2 > compatibleSpectrumMeas.OverWhiteSpectrum.Spectrum.Count)
									{
										Logger.LogError("Not enough spectra for NA specular {0}",
											compatibleSpectrumMeas.OverWhiteSpectrum.Spectrum.Count);
										return numOfStandardsTransmitted;
									}

									standard.meas_scie = MeasCondScie.SCE_SCI;
									standardContainsSci = true;
									var sciDataForNa = ConvertSpectrumFormatTo39(
										compatibleSpectrumMeas.OverWhiteSpectrum.Spectrum[0].YData,
										spectrumConditions.SpectrumFormat);
									standard.data.Add(DataId.REFLECT_SCI, sciDataForNa);
									standardContainsSce = true;
									var sceDataFoNa = ConvertSpectrumFormatTo39(
										compatibleSpectrumMeas.OverWhiteSpectrum.Spectrum[1].YData,
										spectrumConditions.SpectrumFormat);
									standard.data.Add(DataId.REFLECT_SCE, sceDataFoNa);
									break;
								default:
									Logger.LogDebug("Wrong specular condition {0}",
										spectrumConditions.Specular);
									return numOfStandardsTransmitted;
							}
						}

						if (cancellationToken.IsCancellationRequested)
						{
							return numOfStandardsTransmitted;
						}

						// Gloss travels as a 39-value block with the reading in element 0 and
						// zeros elsewhere, and it switches the mode to SCI_SCE.
						if (IsGlossMeasurementSupported() && Math.Abs(compatibleSpectrumMeas.Gloss) > 1e-7)
						{
							var arr = new double[39];
							Array.Clear(arr, 0, arr.Length);
							arr[0] = compatibleSpectrumMeas.Gloss;
							standard.data.Add(DataId.GLOSS, arr.ToList());
							standard.meas_mode = MeasCondMode.SCI_SCE;
						}
						else
						{
							standard.meas_mode = MeasCondMode.SPIN;
						}

						// The new target is assigned to all currently active groups.
						standard.group_list = activeGroupNumbers;
						standard.meas_type = MeasType.TYPE1;
						standard.meas_angle = (MeasAngle)(-1);
						standard.l_direction = LightDirection.NORMAL;
						standard.warning_level = 80;
						standard.warning = DataWarning.UNDEF;
						standard.diagnosis = 0;
						standard.data_attr = DataAttr.STANDARD;

						if (cancellationToken.IsCancellationRequested)
						{
							return numOfStandardsTransmitted;
						}

						if (CmSdk.SetTargetData(standard, i, ComPort()))
						{
							if (UploadLimitsEnabled())
							{
								AddUploadLimits(
									i,
									standardContainsSci, standardContainsSce,
									sampleImplFromSampleBo,
									illuminantObserver1, illuminantObserver2,
									supportedToleranceIds);
							}

							i++;
							numOfStandardsTransmitted++;
						}
					}
					else
					{
						uploadErrors.AppendLine(string.Format(TextRes.StandardUploadIncompatibleWithDevice,
							sampleRow.IsNameNull() ? string.Empty : sampleRow.Name));
					}
				}

				if (uploadErrors.Length > 0)
				{
					SpectroMessageBoxHelper.ErrorWithCaption(uploadErrors.ToString(), SpectroLiteralsResx.ERROR);
				}
			}
			else
			{
				SpectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed,
					SpectroLiteralsResx.ERROR);
			}
		}
		catch (Exception exc)
		{
			Logger.LogError(exc, "Exception");
			SpectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed,
				SpectroLiteralsResx.ERROR);
		}
		finally
		{
			Disconnect(ComPort());
		}

		return numOfStandardsTransmitted;
	}

	/// <summary>
	/// Converts to the R3801036 layout and scales fractions to percent. The first value is added
	/// twice at the front and the last value once at the end, so the list is three longer than the
	/// converted array; e.g. [0.5, …, 0.7] gives [50, 50, 50, …, 70, 70].
	/// </summary>
	private static List<double> ConvertSpectrumFormatTo39(double[] spectrumToConvert,
		Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat spectrumFormat)
	{
		var calculatedValues =
			SpectrumHelper.ConvertSpectrumFormat(spectrumToConvert, spectrumFormat,
				Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat.R3801036);
		var startLightness = calculatedValues[0] * 100.0;
		var endLightness = calculatedValues[calculatedValues.Length - 1] * 100.0;
		var result = new List<double>();
		result.Add(startLightness);
		result.Add(startLightness);
		foreach (var value in calculatedValues)
		{
			result.Add(value * 100.0);
		}

		result.Add(endLightness);
		return result;
	}

	/// <summary>
	/// Slot 0 accepts every tolerance. Slot 1 accepts everything except gloss and opacity.
	/// </summary>
	private static bool CanSetToleranceForThisConditions(int numObsIll,
		KonicaMinoltaCmSdk.CmSdk.CmToleranceId toleranceId)
	{
		if (numObsIll == 0)
		{
			return true;
		}

		switch (toleranceId)
		{
			case CmSdk.CmToleranceId.UGloss:
			case CmSdk.CmToleranceId.UOpacity:
                return false;
			default:
				return true;
		}
	}

	/// <summary>
	/// Maps a limit column to a tolerance number that is later cast to CmToleranceId. The lower and
	/// upper columns of an attribute share one number. 0 means the column has no device tolerance
	/// and is skipped.
	/// </summary>
	private static int GetToleranceNumberForAttribute(string attribute)
	{
		switch (attribute)
		{
			case "lL":
			case "uL":
				return -1;
			case "la":
			case "ua":
				return -2;
			case "lb":
			case "ub":
				return -3;
			case "lC":
			case "uC":
				return -4;
			case "lh":
			case "uh":
				return -5;
			case "lX":
			case "uX":
				return -9;
			case "lY":
			case "uY":
				return -10;
			case "lZ":
			case "uZ":
				return -11;
			case "lGloss":
			case "uGloss":
				return -20;
			case "dE_CIELab":
				return -22;
			case "dCMC":
				return -23;
			case "dE_94":
				return -24;
			case "dE_2000":
				return -25;
			case "dE_Hunter":
				return -26;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Groups the sample's limits by the device slot that matches their illuminant/observer and
	/// builds one ToleranceParam per tolerance number. Limits for any other illuminant/observer are
	/// ignored. It writes the set for SCI and/or SCE only if at least one tolerance was built.
	/// </summary>
	private void AddUploadLimits(
		int targetNumber,
		bool sciLimit,
		bool sceLimit,
		SampleImpl sampleImpl,
		IIlluminantObserver illuminantObserver1, IIlluminantObserver illuminantObserver2,
		List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId>? supportedToleranceIds)
	{
		if (!sceLimit && !sciLimit)
		{
			Logger.LogDebug("no limit type set!");
			return;
		}

		var tolerances = new Dictionary<int, Dictionary<int, ToleranceParam>>
		{
			{ 0, new Dictionary<int, ToleranceParam>() },
			{ 1, new Dictionary<int, ToleranceParam>() }
		};

		foreach (var limit in sampleImpl.Limits)
		{
			int numObsIll;
			var iois = limit.IlluminantObserver;
			// IlluminantObserverImpl.Equals compares illuminant and observer and is false for a null slot.
			if (iois.Equals(illuminantObserver1))
			{
				numObsIll = 0;
			}
			else if (iois.Equals(illuminantObserver2))
			{
				numObsIll = 1;
			}
			else
			{
				continue;
			}

			foreach (var attributeGroup in LimitAttribute.GetGroupsWithAttributes(limit))
			{
				foreach (var valueField in attributeGroup.ValueFields)
				{
					var toleranceNumber = GetToleranceNumberForAttribute(valueField);
					if (toleranceNumber == 0)
					{
						continue;
					}

					if (false ==
					    CanSetToleranceForThisConditions(numObsIll,
						    (KonicaMinoltaCmSdk.CmSdk.CmToleranceId)toleranceNumber))
					{
						continue;
					}

					var limitParameter = (double)limit.Sample_LimitsRow[valueField];
					var determinedTolerances = tolerances[numObsIll];
					if (!determinedTolerances.ContainsKey(toleranceNumber))
					{
						determinedTolerances.Add(toleranceNumber, new ToleranceParam());
					}

					var toleranceParam = determinedTolerances[toleranceNumber];
					// For each side, the first positive value wins. Lower limits are stored as
					// positive numbers and sent negated, e.g. lL 1.5 becomes Lower_value -1.5.
					if (LimitImpl.IsUpperLimit(valueField) && limitParameter > 0)
					{
						if (toleranceParam.Upper_enable != 1)
						{
							toleranceParam.Upper_enable = 1;
							toleranceParam.Upper_value = limitParameter;
						}
					}
					else if (LimitImpl.IsLowerLimit(valueField) && limitParameter > 0)
					{
						if (toleranceParam.Lower_enable != 1)
						{
							toleranceParam.Lower_enable = 1;
							toleranceParam.Lower_value = -limitParameter;
						}
					}
					else
					{
						// Single-valued tolerances, such as the delta-E types, and non-positive
						// bounds become an upper bound with the lower bound disabled, unless both
						// sides were already enabled.
						if (toleranceParam.Upper_enable != 1 || toleranceParam.Lower_enable != 1)
						{
							toleranceParam.Upper_enable = 1;
							toleranceParam.Upper_value = limitParameter;
							toleranceParam.Lower_enable = 0;
						}
					}
				}
			}
		}

		if (tolerances[0].Count <= 0 && tolerances[1].Count <= 0)
		{
			return;
		}

		if (sciLimit)
		{
			SetToleranceForTarget(targetNumber, DataType.REFLECT_SCI, tolerances);
		}

		if (sceLimit)
		{
			SetToleranceForTarget(targetNumber, DataType.REFLECT_SCE, tolerances);
		}
	}

	/// <summary>
	/// Sends both slots' tolerance sets for one data type, covering all irradiation directions. A
	/// failure is only logged, so the target itself stays uploaded.
	/// </summary>
	private void SetToleranceForTarget(int targetNumber, DataType dataType,
		Dictionary<int, Dictionary<int, ToleranceParam>> tolerances)
	{
		var dataFormTolerance = new DataForm()
		{
			DataType = dataType,
			IrradiationDirection = IrradiationDirection.ALL_DIRECTION,
		};
		foreach (var keyValuePair in tolerances)
		{
			var toleranceData = new ToleranceData();
			toleranceData.Tolerance = keyValuePair.Value;
			if (false == CmSdk.SetToleranceForTarget(targetNumber, keyValuePair.Key, dataFormTolerance,
				    toleranceData, ComPort()))
			{
				Logger.LogDebug("Set tolerance for {0} target {1} failed!", dataFormTolerance.DataType,
					keyValuePair.Key);
			}
		}
	}

	/// <summary>
	/// Reads limits for both illuminant/observer slots into the sample. Cancellation is checked
	/// between the slots.
	/// </summary>
	private void AddDownloadLimits(int targetNumber, SampleImpl sampleImpl, DataType dataTypeLimits,
		IIlluminantObserver illuminantObserver1, IIlluminantObserver illuminantObserver2,
		List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId>? supportedToleranceIds, CancellationToken cancellationToken)
	{
		if (cancellationToken.IsCancellationRequested)
		{
			return;
		}

		AddDownloadLimits(targetNumber, 0, sampleImpl, dataTypeLimits, illuminantObserver1, supportedToleranceIds,
			cancellationToken);
		if (cancellationToken.IsCancellationRequested)
		{
			return;
		}

		AddDownloadLimits(targetNumber, 1, sampleImpl, dataTypeLimits, illuminantObserver2, supportedToleranceIds,
			cancellationToken);
	}

	/// <summary>
	/// Requests the supported tolerances for one slot, minus gloss for slot 1. A null
	/// illuminant/observer skips the slot. The limit object is created lazily, so a target with no
	/// enabled tolerance gets no empty limit.
	/// </summary>
	private void AddDownloadLimits(int targetNumber, int numObsIll, SampleImpl sampleImpl, DataType dataTypeLimits,
		IIlluminantObserver? illuminantObserver, List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId>? supportedToleranceIds,
		CancellationToken cancellationToken)
	{
		if (illuminantObserver == null)
		{
			return;
		}

		var upperLowerLimits = new ToleranceData();
		ILimit limit = null;
		if (cancellationToken.IsCancellationRequested)
		{
			return;
		}


		var getDataForm = new DataForm()
		{
			IrradiationDirection = IrradiationDirection.ALL_DIRECTION,
			DataType = dataTypeLimits,
		};
		List<KonicaMinoltaCmSdk.CmSdk.CmToleranceId>? toleranceIds;
		if (numObsIll == 0)
		{
			toleranceIds = supportedToleranceIds;
		}
		else
		{
			toleranceIds = supportedToleranceIds.Where(i => CmSdk.CmToleranceId.UGloss != i).ToList();
		}
		
		if (CmSdk.GetToleranceForTarget(targetNumber, numObsIll, getDataForm, upperLowerLimits, toleranceIds, ComPort()))
		{
			foreach (var keyValuePair in upperLowerLimits.Tolerance)
			{
				if (cancellationToken.IsCancellationRequested)
				{
					return;
				}

				if (keyValuePair.Value.Upper_enable != 1 && keyValuePair.Value.Lower_enable != 1)
				{
					continue;
				}

				limit ??= sampleImpl.AddLimit(new CoordCalcConditionImpl(illuminantObserver));
				
				switch ((KonicaMinoltaCmSdk.CmSdk.CmToleranceId)keyValuePair.Key)
				{
					case CmSdk.CmToleranceId.UL:
						limit.Sample_LimitsRow.uL = keyValuePair.Value.Upper_value;
						// The device stores lower bounds as negative numbers; negating turns them
						// back into the positive lower limits the sample uses, the reverse of
						// AddUploadLimits.
						limit.Sample_LimitsRow.lL = -keyValuePair.Value.Lower_value;
						break;
					case CmSdk.CmToleranceId.Ua:
						limit.Sample_LimitsRow.ua = keyValuePair.Value.Upper_value;
						limit.Sample_LimitsRow.la = -keyValuePair.Value.Lower_value;
						break;
					case CmSdk.CmToleranceId.Ub:
						limit.Sample_LimitsRow.ub = keyValuePair.Value.Upper_value;
						limit.Sample_LimitsRow.lb = -keyValuePair.Value.Lower_value;
						break;
					case CmSdk.CmToleranceId.UC:
						limit.Sample_LimitsRow.uC = keyValuePair.Value.Upper_value;
						limit.Sample_LimitsRow.lC = -keyValuePair.Value.Lower_value;
						break;
					case CmSdk.CmToleranceId.Uh:
						limit.Sample_LimitsRow.uh = keyValuePair.Value.Upper_value;
						limit.Sample_LimitsRow.lh = -keyValuePair.Value.Lower_value;
						break;
					case CmSdk.CmToleranceId.UX:
						limit.Sample_LimitsRow.uX = keyValuePair.Value.Upper_value;
						limit.Sample_LimitsRow.lX = -keyValuePair.Value.Lower_value;
						break;
					case CmSdk.CmToleranceId.UY:
						limit.Sample_LimitsRow.uY = keyValuePair.Value.Upper_value;
						limit.Sample_LimitsRow.lY = -keyValuePair.Value.Lower_value;
						break;
					case CmSdk.CmToleranceId.UZ:
						limit.Sample_LimitsRow.uZ = keyValuePair.Value.Upper_value;
						limit.Sample_LimitsRow.lZ = -keyValuePair.Value.Lower_value;
						break;
					case CmSdk.CmToleranceId.UGloss:
						limit.Sample_LimitsRow.uGloss = keyValuePair.Value.Upper_value;
						limit.Sample_LimitsRow.lGloss = -keyValuePair.Value.Lower_value;
						break;
					case CmSdk.CmToleranceId.CIELab_dE:
						limit.Sample_LimitsRow.dE_CIELab = keyValuePair.Value.Upper_value;
						break;
					case CmSdk.CmToleranceId.DCMC:
						limit.Sample_LimitsRow.dCMC = keyValuePair.Value.Upper_value;
						break;
					case CmSdk.CmToleranceId.DE94:
						limit.Sample_LimitsRow.dE_94 = keyValuePair.Value.Upper_value;
						break;
					case CmSdk.CmToleranceId.DE2000:
						limit.Sample_LimitsRow.dE_2000 = keyValuePair.Value.Upper_value;
						break;
					case CmSdk.CmToleranceId.DEhunter:
						limit.Sample_LimitsRow.dE_Hunter = keyValuePair.Value.Upper_value;
						break;
				}
			}
		}
	}

	/// <summary>
	/// The instrument's first spectrum-condition row, which supplies defaults when building new
	/// condition rows.
	/// </summary>
	private SpectrumConditionsDS.SpectrumConditionsRow? SpectrumConditionsRow
	{
		get { return SpectrumConditions.SpectrumConditions[0]; }
	}

	/// <summary>
	/// Calls the SDK delete with -1 as the target number and returns its result. It returns false
	/// on connect failure or exception, and the port is closed on every path.
	/// </summary>
	public bool DeleteStandards()
	{
		try
		{
			if (Connect(out var errorMessages, ComPort()))
			{
				return CmSdk.DeleteTargetData(-1, ComPort());
			}
		}
		catch (Exception exc)
		{
			Logger.LogError(exc, "Exception");
		}
		finally
		{
			Disconnect(ComPort());
		}

		return false;
	}

	/// <summary>
	/// Reads one device slot and maps it to an illuminant/observer pair. It returns null when the
	/// read fails or when the illuminant or observer has no mapping here. Callers treat null as
	/// 'skip this slot'.
	/// </summary>
	private IIlluminantObserver GetIlluminantObserver(int numObsIll)
	{
		var observer = default(Observer);
		var illuminant = default(Illuminant);
		if (CmSdk.GetObserverAndIlluminant(numObsIll, ref observer, ref illuminant, ComPort()))
		{
			var observerDegrees = 0;
			StdIlluminant? stdIlluminant = null;

			switch (illuminant)
			{
				case Illuminant.D50:
					stdIlluminant = StdIlluminant.D50;
					break;
				case Illuminant.D65:
					stdIlluminant = StdIlluminant.D65;
					break;
				case Illuminant.A:
					stdIlluminant = StdIlluminant.A;
					break;
				case Illuminant.C:
					stdIlluminant = StdIlluminant.C;
					break;
				case Illuminant.F2:
					stdIlluminant = StdIlluminant.F2;
					break;
				case Illuminant.F7:
					stdIlluminant = StdIlluminant.F7;
					break;
				case Illuminant.F11:
					stdIlluminant = StdIlluminant.F11;
					break;
			}

			switch (observer)
			{
				case Observer.TWO_DEGREE:
					observerDegrees = 2;
					break;
				case Observer.TEN_DEGREE:
					observerDegrees = 10;
					break;
			}

			if (stdIlluminant != null && observerDegrees > 0)
			{
				return new IlluminantObserverImpl(stdIlluminant.Illuminant, observerDegrees);
			}
		}

		return null;
	}

	/// <summary>
	/// Same pattern as DeleteStandards, for stored sample data.
	/// </summary>
	public bool DeleteSamples()
	{
		try
		{
			if (Connect(out var errorMessages, ComPort()))
			{
				return CmSdk.DeleteSampleData(-1, ComPort());
			}
		}
		catch (Exception exc)
		{
			Logger.LogError(exc, "Exception");
		}
		finally
		{
			Disconnect(ComPort());
		}

		return false;
	}

	/// <summary>
	/// Needs an open connection. Besides returning the info, it caches the serial number,
	/// reinitializes the spectrum conditions and saves the configuration; on a null info none of
	/// this happens.
	/// </summary>
	private InstrumentInfo GetInstrumentInfo()
	{
		var instrumentInfo = CmSdk.GetInstrumentInfo(ComPort());
		if (instrumentInfo == null)
		{
			return null;
		}
		
		InstrumentSerialNumber = instrumentInfo.SerialNum;
		InitSpectrumConditions();
		
		SaveConfiguration();
		return instrumentInfo;
	}

	/// <summary>
	/// Returns the cached serial when present. Otherwise it connects to read it, giving null when
	/// connecting fails and an empty string when no info comes back. The port is closed either way.
	/// </summary>
	public override string SerialNumber
	{
		get
		{
			if (InstrumentSerialNumber != null)
			{
				return InstrumentSerialNumber.ToString();
			}

			string serialNumberStringResult;
			try
			{
				if (!Connect(out var errorMessages, ComPort()))
				{
					serialNumberStringResult = null;
				}
				else
				{
					var instrumentInfo = GetInstrumentInfo();
					serialNumberStringResult = instrumentInfo?.SerialNum.ToString() ?? string.Empty;
				}
			}
			finally
			{
				Disconnect(ComPort());
			}

			return serialNumberStringResult;
		}
	}

	/// <summary>
	/// A dictionary holds at most one entry per key, so the match count is 0 or 1 and null means
	/// the block is absent.
	/// </summary>
	private double[]? GetSpectrumFromDataPack(Dictionary<DataId, List<double>> data, DataId id)
	{
		var matchingEntries = data.Where(d => d.Key == id).ToList();
		if (1 == matchingEntries.Count)
		{
			var spectrumValues = matchingEntries.ElementAt(0).Value;
			return ConvertSpectrum(spectrumValues.ToArray());
		}

		return null;
	}

	/// <summary>
	/// Device values are percentages; dividing by 100 makes them fractions, e.g. 45.0 becomes 0.45,
	/// before converting from the device layout to the selected one.
	/// </summary>
	private double[] ConvertSpectrum(IEnumerable<double> spectrum)
	{
		return SpectrumHelper.ConvertSpectrumFormat(spectrum.Select(x => x / 100.0).ToList(),
			nominalSpectrumFormat, SelectedMeasurementSpectrumFormat().SpectrumFormat);
	}

	/// <summary>
	/// Skips null, empty or whitespace-only messages, so blank entries do not add empty lines.
	/// </summary>
	protected static void AppendLineIfNotEmpty(StringBuilder errorMessages, string errorMessageToAppend)
	{
		if (string.IsNullOrWhiteSpace(errorMessageToAppend))
		{
			return;
		}

		errorMessages.AppendLine(errorMessageToAppend);
	}
}
