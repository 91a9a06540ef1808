#nullable enable

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Colorimetry;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Biz.Sample;
using Selratia.Computation.SpectrumCalc;
using Selratia.Spectrometer.Localization.Abstractions;
using Konicaminolta;
using KonicaMinoltaCmSdk;

namespace KonicaMinoltaCM25cG;

/// <summary>
/// Implements the spectro driver interfaces on top of DriverBase; the explicit interface members at
/// the end forward to the base members of the same names.
/// </summary>
public sealed class KonicaMinoltaCm25cGSpectroDriver : DriverBase, ISpectroDriver, IHasSpectroDriverConfiguration,
    ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
{
    /// <summary>
    /// Used for the logger id, the default measurement-condition mode, the compatibility check in
    /// Connect, the calibration plate id and the slot used to pick a spectrum when uploading.
    /// </summary>
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.KonicaMinoltaCm25CG;

    /// <summary>
    /// Passed to both ReadLatestData calls and to the tolerance get and set calls, so measurements
    /// and tolerances are exchanged for the d255 irradiation direction; target spectra are also
    /// read and written under IrradiationDirection.d255.
    /// </summary>
    private static readonly Konicaminolta.DataForm DefaultDataForm = new Konicaminolta.DataForm
    {
        IrradiationDirection = IrradiationDirection.d255,
        DataType = Konicaminolta.DataType.d255
    };

    /// <summary>
    /// Replaced as a whole only by LoadConfiguration and CreateDefaultConfiguration; the
    /// ConfigurationDS setter merges new content into this same instance instead of swapping the
    /// reference.
    /// </summary>
    Cm25cGConfig configurationDs;
    private readonly ISpectrometerLogger logger;
    private readonly CmSdk cmSdk;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
    /// <summary>
    /// Capacity bound for UploadStandards: existing target numbers plus the samples to upload must
    /// not exceed it, or nothing is uploaded.
    /// </summary>
    private const int MaxTargetsSupportedByDevice = 2500;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    /// <summary>
    /// Builds the list of tolerance ids the firmware accepts, used to pad uploaded tolerance sets
    /// and to filter downloaded ones. For version "1.10" the major part 1 gives ids -1 to -26, and
    /// the minor part 10 adds Plaque, giving 27 ids. For "0.9" it logs and returns null, which
    /// callers treat as "supported ids unknown".
    /// </summary>
    private List<CmSdk.CmToleranceId>? GetSupportedToleranceIds(string version)
    {
        var split = version.Split('.');
        List<CmSdk.CmToleranceId>? toleranceIds = null;

        // Only the first two dot-separated parts are read; a major of 1 or more enables the base
        // set, whatever the minor part.
        if (split.Length >= 1 && int.Parse(split[0]) >= 1) // See Version Info aktualisiert Sep 2021.PDF
        {
            // All tolerance ids from LStar (-1) to DEHunter (-26)
            toleranceIds = Enumerable.Range(1, 26).Select(number => (CmSdk.CmToleranceId)(-number)).ToList();
            // The minor part is compared as an integer, so "1.9" does not add Plaque while "1.10"
            // does.
            if (split.Length > 1 && int.Parse(split[1]) >= 10)
            {
                toleranceIds.Add(CmSdk.CmToleranceId.Plaque);
            }
        }
        else
        {
            logger.LogDebug("Unsupported Firmware version {0}", version);
        }

        return toleranceIds;
    }

    /// <summary>
    /// Assumes the dataset has at least one row; LoadConfiguration guarantees this by creating a
    /// default row when the file is missing, empty or unreadable.
    /// </summary>
    private Cm25cGConfig.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

    /// <summary>
    /// The gloss flag in the configuration alone decides which default condition mode is requested
    /// from the instrument.
    /// </summary>
    private MeasurementConditionMode SelectedMeasurementConditionMode() =>
        MeasurementConditionMode.DefaultAccordingToGlossEnabledState(MasterInstrumentType,
            IsGlossMeasurementEnabled());

    private bool IsGlossMeasurementEnabled() => ConfigurationRow.GlossMeasurementEnabled;

    /// <summary>
    /// Turns the configured port text into the number passed to every SDK call. A null value or
    /// "Auto" yields 0.
    /// </summary>
    private int ComPort()
    {
        var comPortText = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;
        var comPort = 0;
        if (comPortText != "Auto")
        {
            // Drops the first three characters, so "COM12" gives 12; text that does not parse
            // leaves comPort at 0, the same value as "Auto".
            comPortText = comPortText.Substring(3);
            int.TryParse(comPortText, out comPort);
        }

        return comPort;
    }

    /// <summary>
    /// First row of the conditions dataset, which InitSpectrumConditions keeps as its only row;
    /// SetSampleWithSpectrum copies its columns into each downloaded spectrum.
    /// </summary>
    private SpectrumConditionsDS.SpectrumConditionsRow SpectrumConditionsRow => SpectrumConditions.SpectrumConditions[0];

    /// <summary>
    /// Returns the cached serial number once any GetInstrumentInfo call has stored it; otherwise it
    /// opens the port just to read the instrument info.
    /// </summary>
    public override string SerialNumber
    {
        get
        {
            if (instrumentSerialNumber.HasValue)
                return instrumentSerialNumber.ToString()!;

            try
            {
                // A failed connection yields null through the null-forgiving operator, not an
                // empty string.
                if (!Connect(out _, ComPort()))
                    return null!;

                // A successful read also caches the serial number, rebuilds spectrum conditions
                // and saves the configuration as side effects of GetInstrumentInfo.
                return GetInstrumentInfo()?.SerialNum.ToString() ?? string.Empty;
            }
            finally
            {
                // Runs on every path, including after a failed Connect, so the port is released
                // before the property returns.
                Disconnect(ComPort());
            }
        }
    }

    /// <summary>
    /// Held by Measure and InitLocalTrigger and tried by OnPollTimer, so a manual measurement and a
    /// trigger-driven read never talk to the device at the same time.
    /// </summary>
    private readonly object measurementLock = new object();

    /// <summary>
    /// Order matters: the logger must exist before LoadConfiguration logs, and the configuration
    /// must be loaded before InitSpectrumConditions reads ConfigurationRow.
    /// </summary>
    public KonicaMinoltaCm25cGSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
    {
        logger = objectFactory.Create<ISpectrometerLogger>();
        logger.SetDriverId(MasterInstrumentType.InstrumentId);
        spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
        cmSdk = new CmSdk(logger);
        LoadConfiguration();
        InitSpectrumConditions();
    }

    /// <summary>
    /// Reads the XML configuration for this driver id when the file exists. Any exception while
    /// reading falls back to a fresh default configuration, and the file content is discarded.
    /// </summary>
    private void LoadConfiguration()
    {
        try
        {
            logger.LogDebug("Loading configuration.");
            var configFileFullFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            configurationDs = new Cm25cGConfig();
            if (File.Exists(configFileFullFileName))
            {
                logger.LogDebug("Loading configuration from file.");
                configurationDs.ReadXml(configFileFullFileName!);
            }

            // Covers a missing file and a file that loads but holds no configuration row.
            if (configurationDs == null || configurationDs.Configuration.Count < 1)
            {
                CreateDefaultConfiguration();
            }
        }
        catch (Exception exception)
        {
            // Logged at information level because a fresh default configuration is an expected
            // recovery here.
            logger.LogInformation("Reading configuration file failed. Creating a new one.", exception);
            CreateDefaultConfiguration();
        }
    }

    /// <summary>
    /// Creates a dataset with one row: port COM1, aperture MAV, the value count of
    /// SpectrumFormat.R3801036, default calibration interval and date, default limit-transfer flags
    /// and a gloss-enabled measurement mode.
    /// </summary>
    private void CreateDefaultConfiguration()
    {
        logger.LogDebug("Creating default configuration.");
        configurationDs = new Cm25cGConfig();
        configurationDs.Configuration.AddConfigurationRow(
            "COM1", // ComPort
            MavString, // Aperture
            SpectrumFormat.R3801036.ValuesCount, // NumberOfValues
            CalibrationInterval.Default(), // CalibrationInterval
            CalibrationDate.DefaultLastCalibrationDate(), // LastCalTrans
            DownloadUpload.DefaultDownloadLimitsEnabled(),
            DownloadUpload.DefaultUploadLimitsEnabled(),
            DownloadUpload.DefaultShowInactiveGroups(),
            MeasurementConditionMode.Default(MasterInstrumentType).IncludeAGlossMeasurement());
    }

    /// <summary>
    /// Asks the SDK to switch the instrument to the measurement mode that matches the gloss
    /// setting, if it is not already set. On failure the SDK message is shown as information and
    /// false is returned, so callers stop before measuring.
    /// </summary>
    private bool CheckInstrumentConfiguration()
    {
        var configurationOk = true;
        int comPort = ComPort();
        var measurementConditionMode = SelectedMeasurementConditionMode();

        // Set measurement mode
        configurationOk &= cmSdk.SetMeasurementModeIfNotAlreadySet(out string message, measurementConditionMode.MeasCondMode, comPort);
        if (!configurationOk)
        {
            spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
        }

        return configurationOk;
    }

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    /// <summary>
    /// Exposes the live configuration dataset to the configuration UI and the host.
    /// </summary>
    public DataSet ConfigurationDS
    {
        get => configurationDs;
        set
        {
            // Skipping the same instance matters: clearing it first would empty the source before
            // the merge and lose all settings.
            if (!ReferenceEquals(configurationDs, value))
            {
                // Clear then Merge keeps the same dataset object, so ConfigurationRow and earlier
                // references keep pointing at current data.
                configurationDs.Clear();
                if (value != null)
                    configurationDs.Merge(value);
            }

            // Runs even when the same instance was assigned, so edits made directly on the dataset
            // reach the spectrum conditions.
            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Rebuilds the single conditions row used for every new spectrum. It is called after
    /// configuration changes, after instrument info is read and after the aperture is read.
    /// </summary>
    private void InitSpectrumConditions()
    {
        logger.LogDebug("Init spectrum conditions.");
        // ValuesCount picks the spectrum format; ConvertSpectrum reads the same column to decide
        // between 31 and 36 output values, so the two stay in step.
        var spectrumFormat = ConfigurationRow.IsValuesCountNull()
            ? SpectrumFormat.R3801036
            : SpectrumFormat.GetSpectrumFormatByValuesCount(ConfigurationRow.ValuesCount);

        // Clearing first keeps exactly one row, which SpectrumConditionsRow relies on.
        SpectrumConditions.Clear();
        // The serial number is empty until GetInstrumentInfo has run, and the aperture falls back
        // to MAV when the configuration has none.
        SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(),
            "Reflectance", //mode
            GeometryType.GEOMETRY_45_0.Code, // geometry
            SpecularType.SPEX.SpecularTypeCode, // specular
            spectrumFormat.FirstValue, // firstValue
            spectrumFormat.Step, // step
            spectrumFormat.ValuesCount, // valuesCount
            "nm", // xUnit
            "absolute", // yUnit
            SpectrumOriginType.Measured, // origin
            SupplierName, // instrumentSupplier
            InstrumentDriverId, // instrumentType
            instrumentSerialNumber.HasValue ? instrumentSerialNumber.ToString() : string.Empty, // instrumentSerialNumber
            "", // originInfo
            // value "MAV" (Main Aperture) or "SAV" (Small Aperture) is configured after connecting via GetMeasurementArea(). Default: "MAV"
            ConfigurationRow.IsApertureNull() ? MavString : ConfigurationRow.Aperture,
            0, // deltaT
            2 //illuminantObserver
        );
    }

    /// <summary>
    /// Starts hardware-trigger mode: connects, reads instrument info, then under the measurement
    /// lock clears old trigger data, checks the measurement mode, turns trigger mode on and starts
    /// polling. The connection is left open because the poll timer keeps using it.
    /// </summary>
    public bool InitLocalTrigger()
    {
        string errorMessage;
        var connect = Connect(out errorMessage, ComPort());

        if (!connect)
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return false;
        }

        // The result is not needed here; the call caches the serial number, refreshes spectrum
        // conditions and saves the configuration.
        GetInstrumentInfo();

        lock (measurementLock)
        {
            // Removes any measurement taken before polling starts, so the first tick does not
            // report stale data.
            cmSdk.DeleteTriggerData(ComPort());

            // On a mode mismatch trigger mode is not enabled and no timer is created.
            if (!CheckInstrumentConfiguration())
            {
                return false;
            }

            // Trigger Mode On
            cmSdk.SetTriggerMode(OnOff.ON, ComPort());

            // Replaces any existing timer, so calling InitLocalTrigger twice leaves one active
            // poller.
            CreatePollTimer();

            // Start Timer for Polling Trigger Data
            pollTimer!.Start();
        }

        return true;
    }

    /// <summary>
    /// Creates a fresh timer with the default AutoReset of System.Timers.Timer; OnPollTimer stops
    /// and restarts it around each tick instead of relying on that behaviour.
    /// </summary>
    private void CreatePollTimer()
    {
        DeleteCurrentPollTimer();

        pollTimer = new System.Timers.Timer();
        pollTimer.Interval = PollTimerInterval;
        pollTimer.Elapsed += OnPollTimer;
    }

    /// <summary>
    /// Stops, detaches and disposes the timer, so the old instance no longer calls OnPollTimer.
    /// Does nothing when no timer exists.
    /// </summary>
    private void DeleteCurrentPollTimer()
    {
        if (pollTimer == null)
            return;

        pollTimer.Stop();
        pollTimer.Elapsed -= OnPollTimer;
        pollTimer.Dispose();
        pollTimer = null;
    }

    private System.Timers.Timer? pollTimer;
    /// <summary>
    /// Poll period in milliseconds.
    /// </summary>
    private const int PollTimerInterval = 400;

    /// <summary>
    /// Runs on a thread-pool thread. It checks for trigger data, reads and deletes it, then
    /// processes it with trigger mode off, and re-arms the timer at the end.
    /// </summary>
    private void OnPollTimer(object? sender, ElapsedEventArgs e)
    {
        // Stopping first prevents overlapping ticks while the device is queried.
        pollTimer?.Stop();
        // If Measure or InitLocalTrigger holds the lock, this tick is skipped and retried 400 ms
        // later instead of blocking.
        if (!Monitor.TryEnter(measurementLock))
        {
            pollTimer?.Start();
            return;
        }

        try
        {
            var isThereData = IsThereData.OFF;
            // Both the SDK call and the flag must succeed; a failed query counts as no data.
            if (cmSdk.IsThereTriggerData(ref isThereData, ComPort()) && isThereData != IsThereData.OFF)
            {
                var specData = cmSdk.ReadLatestData(DefaultDataForm, ComPort());
                // Deleting right after the read keeps the same trigger data from being picked up
                // again on the next tick.
                cmSdk.DeleteTriggerData(ComPort());
                if (specData == null) // Possibly ERR_NO_TRIGGER_RECV
                {
                    // This return still passes through the outer finally, which restarts the timer
                    // and releases the lock.
                    return;
                }

                try // In order to always execute code in finally, which keeps Hardware Trigger alive.
                {
                    // Trigger mode stays off while the aperture is read and any calibration
                    // dialogs are shown.
                    cmSdk.SetTriggerMode(OnOff.OFF, ComPort());
                    GetMeasurementArea(); //only for trigger mode
                    // When calibration is due, ManageCalibration runs the calibration dialogs and
                    // returns false, so this triggered spectrum is dropped.
                    if (ManageCalibration())
                    {
                        AddSpectrum(specData);
                    }
                }
                catch (Exception exception)
                {
                    logger.LogError(exception, "Exception");
                }
                finally
                {
                    // Re-enables trigger mode even when processing threw, so later button presses
                    // are still reported.
                    cmSdk.SetTriggerMode(OnOff.ON, ComPort());
                }
            }
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Exception");
        }
        finally
        {
            // The timer is restarted before the lock is released, so the next tick may briefly
            // find the lock still held and just reschedule itself.
            pollTimer?.Start();
            Monitor.Exit(measurementLock);
        }
    }

    /// <summary>
    /// Always reports local trigger support; the matching capability entry is LocalTrigger in
    /// GetDeviceCapabilities.
    /// </summary>
    public bool IsLocalTrigger()
    {
        return true;
    }

    /// <summary>
    /// Static, so it is shared by all driver instances in the process; it stays true until
    /// SetCalibrationInterval succeeds once.
    /// </summary>
    private static bool firstConnection = true;

    /// <summary>
    /// Opens the port, then rejects instruments whose info does not match the master instrument
    /// type, adding to the SDK error message. The first successful connection in the process also
    /// sets the instrument's calibration interval to 24.
    /// </summary>
    private bool Connect(out string errorMessage, int comPort)
    {
        if (!cmSdk.Connect(out errorMessage, comPort))
        {
            return false;
        }

        // GetInstrumentInfo here also caches the serial number and saves the configuration before
        // the compatibility result is known.
        if (!CmSdk.CheckInstrumentCompatibility(GetInstrumentInfo(), MasterInstrumentType, ref errorMessage))
        {
            // A mismatched instrument is disconnected at once, so the port is not left open after
            // a false return.
            Disconnect(comPort);
            return false;
        }

        if (firstConnection)
        {
            // If this fails, firstConnection stays true and the next Connect tries again; the
            // connection itself still counts as successful.
            if (cmSdk.SetCalibrationInterval(24, comPort))
            {
                firstConnection = false;
            }
            else
            {
                logger.LogDebug("Cannot SetCalibrationInterval on {0}", comPort);
            }
        }

        return true;
    }

    private void Disconnect(int comPort)
    {
        cmSdk.Disconnect(comPort);
    }

    /// <summary>
    /// Does one manual measurement under the measurement lock: connect, check the mode, handle
    /// calibration, measure, then store the spectrum. Errors are shown in message boxes and
    /// reported as false.
    /// </summary>
    public bool Measure()
    {
        lock (measurementLock)
        {
            logger.LogDebug("Measuring");
            string errorMessage;
            if (!Connect(out errorMessage, ComPort()))
            {
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                return false;
            }

            if (!CheckInstrumentConfiguration())
                return false;

            // A due calibration ends this call with false even when calibration succeeds, so the
            // user must measure again afterwards.
            if (!ManageCalibration())
                return false;

            // GetSpecData also reads the current aperture, so the stored conditions match the
            // aperture actually used.
            var specData = GetSpecData(out errorMessage);
            if (specData == null)
            {
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                return false;
            }

            AddSpectrum(specData);
        }

        return true;
    }

    /// <summary>
    /// Adds a converted spectrum to SpectrumBo with a sample row that uses the spectrum's OID. When
    /// gloss is enabled, it maps a separate copy of the spectrum as the sample's over-white
    /// spectrum and stores the gloss value for that mapping. It then raises change and DataArrived
    /// events and records SpectrumBo in the sample history.
    /// </summary>
    private void AddSpectrum(SpecData? specData)
    {
        if (specData == null)
            return;

        var spectrum = GetSpectrum(specData);
        CopySpectrumConditionsToSpectrum(SpectrumBo);
        var spectrumRow = SpectrumBo.AddSpectrum(spectrum);
        // A second SpectrumBO with the same conditions and values is built for the gloss mapping,
        // so SetOverWhiteSpectrum never receives SpectrumBo itself.
        var copyOfSpectrumBo = new SpectrumBO();
        CopySpectrumConditionsToSpectrum(copyOfSpectrumBo);
        copyOfSpectrumBo.AddSpectrum(spectrum);

        SpectrumBo.SampleBO ??= new SampleBO();

        var sampleRow = SpectrumBo.SampleBO.AddEmptyRealSampleRow();

        // Linking Sample_OID to Spectrum_OID keeps the sample row tied to the spectrum just added;
        // it is skipped when AddSpectrum returns no row.
        if (spectrumRow != null)
            sampleRow.Sample_OID = spectrumRow.Spectrum_OID;

        if (IsGlossMeasurementEnabled())
        {
            logger.LogDebug($"Gloss: {specData.Gloss.ToString()}");
            var g = specData.Gloss;
            var spectrumSampleMapping = SpectrumBo.SampleBO.SetOverWhiteSpectrum(copyOfSpectrumBo, sampleRow);
            SpectrumBo.SampleBO.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(spectrumSampleMapping, g);
        }

        // Events fire only after the spectrum and sample rows are complete, so listeners see the
        // finished data.
        SpectrumBo.FireChangedEvent();
        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.DataArrived);
        Selratia.Spectrometer.Legacy.Model.SampleHistory.Instance.Add(SpectrumBo);
    }


    /// <summary>
    /// Converts the SDK value list to an array and trims it through ConvertSpectrum.
    /// </summary>
    private double[] GetSpectrum(SpecData specData)
    {
        return ConvertSpectrum(specData.Spec.ToArray());
    }

    /// <summary>
    /// Cuts the device's value list down to the configured format and scales percentages to 0..1.
    /// With 39 input values and 36 configured, positions 3 to 38 are kept, dropping two leading
    /// values and one trailing value. With 31 configured, positions 5 to 35 are kept. Every raw
    /// value is still logged.
    /// </summary>
    private double[] ConvertSpectrum(double[] spectrum)
    {
        var convertedSpectrum = new List<double>();
        var counter = 0;
        // A missing ValuesCount is treated as 36, the same default InitSpectrumConditions uses
        // through R3801036.
        var valueCount = ConfigurationRow.IsValuesCountNull() ? 36 : ConfigurationRow.ValuesCount;
        var sb = new StringBuilder("Spectrum: ");
        foreach (var value in spectrum)
        {
            counter++;
            sb.Append(value).Append(";");
            // Any configured count other than 31 uses the 36-value window, whatever its value.
            if (valueCount == 31)
            {
                if (counter < 5)
                    continue;
                if (counter > 35)
                    continue;
            }
            else if (counter < 3 || counter > 38)
                continue;

            // Divide by 100 to get a value between 0.0 and 1.0
            convertedSpectrum.Add(value / 100.0);
        }

        // One log line per spectrum holds all raw values before trimming.
        logger.LogDebug(sb.ToString());

        return convertedSpectrum.ToArray();
    }

    /// <summary>
    /// Reads the aperture first, then triggers a measurement and reads the latest data. It returns
    /// null with the SDK message when the measurement fails.
    /// </summary>
    private SpecData? GetSpecData(out string errorMessage)
    {
        GetMeasurementArea();
        if (cmSdk.PerformMeasurement(out errorMessage, ComPort()))
        {
            return cmSdk.ReadLatestData(DefaultDataForm, ComPort());
        }

        return null;
    }

    /// <summary>
    /// Manual calibration entry point. The mode-check result is not used, so calibration proceeds
    /// even after a mode message was shown; the connection is left open.
    /// </summary>
    public void Calibrate()
    {
        string errorMessage;
        if (!Connect(out errorMessage, ComPort()))
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return;
        }

        CheckInstrumentConfiguration();
        CalibrateInternal();
    }

    /// <summary>
    /// Runs zero, white and, when gloss is enabled, gloss calibration in that order. Each step
    /// first asks the user with OK/Cancel; a cancel or a failure stops the chain and leaves the
    /// last calibration date unchanged.
    /// </summary>
    private void CalibrateInternal()
    {
        if (!PerformZeroCalibration(TextRes.PerformZeroCalibration, SpectroLiteralsResx.Calibration, ComPort()))
            return;

        // The white-calibration prompt is formatted with the plate id read from the instrument, so
        // the user is told which plate to use.
        var dialogMessage = string.Format(TextRes.PerformWhiteCalibration, CmSdk.CalibrationPlateId(MasterInstrumentType, ComPort()));
        if (!PerformWhiteCalibration(dialogMessage, SpectroLiteralsResx.Calibration, ComPort()))
            return;

        if (IsGlossMeasurementEnabled() && !PerformGlossCalibration(TextRes.PerformGlossCalibration, SpectroLiteralsResx.Calibration, ComPort()))
            return;

        // Only a fully completed chain stamps the calibration date and saves it, which clears
        // NeedsCalibration until the interval runs out again.
        UpdateConfigurationRow();
        SaveConfiguration();

        (ConfigurationControl as ConfigurationControl)?.PostCheckConnection(true);
    }

    /// <summary>
    /// Asks the user to prepare for zero calibration, then runs it. A cancel shows "aborted" and a
    /// failure shows "failed", both as information, and both return false.
    /// </summary>
    private bool PerformZeroCalibration(string dialogMessage, string caption, int comport)
    {
        if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(dialogMessage, caption) == SpectroMessageBoxHelperDialogResult.Cancel)
        {
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
            return false;
        }

        // Processes pending window messages so the closed dialog is repainted away before the
        // blocking SDK call.
        Application.DoEvents();

        if (!cmSdk.PerformZeroCalibration(comport))
        {
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.Information);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same prompt, run and report pattern as the zero step, for white calibration.
    /// </summary>
    private bool PerformWhiteCalibration(string dialogMessage, string caption, int comport)
    {
        if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(dialogMessage, caption) == SpectroMessageBoxHelperDialogResult.Cancel)
        {
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
            return false;
        }

        Application.DoEvents();

        if (!cmSdk.PerformWhiteCalibration(comport))
        {
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.Information);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same pattern for gloss, except that a failed gloss calibration is reported as an error, not
    /// as information.
    /// </summary>
    private bool PerformGlossCalibration(string dialogMessage, string caption, int comport)
    {
        if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(dialogMessage, caption) == SpectroMessageBoxHelperDialogResult.Cancel)
        {
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
            return false;
        }

        Application.DoEvents();

        if (!cmSdk.PerformGlossCalibration(comport))
        {
            spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Connects, reads instrument info and aperture, and builds a success message with name, serial
    /// number, aperture, firmware version, SDK version and calibration plate id. Any exception
    /// becomes the generic "cannot connect" message, and the port is closed in the finally block on
    /// every path.
    /// </summary>
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
        try
        {
            string errorMessage;
            var connectionOk = Connect(out errorMessage, ComPort());

            if (!connectionOk)
            {
                message = errorMessage;
                return false;
            }

            // Connect already read the info once; this second read supplies the values for the
            // message and refreshes the cached serial number.
            var instrumentInfo = GetInstrumentInfo();
            if (instrumentInfo is null)
            {
                message = SpectroLiteralsResx.CannotConnect;
                return false;
            }

            // Called before formatting, so ConfigurationRow.Aperture in the message reflects the
            // aperture just read from the instrument.
            GetMeasurementArea();

            cmSdk.GetSdkVersion(out var version);
            message = string.Format(TextRes.CheckConnectionSuccessMessage, instrumentInfo.Name, instrumentInfo.SerialNum, ConfigurationRow.Aperture, instrumentInfo.Version, version, CmSdk.CalibrationPlateId(MasterInstrumentType, ComPort()));

            return true;
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Exception");
            message = SpectroLiteralsResx.CannotConnect;
            return false;
        }
        finally
        {
            Disconnect(ComPort());
        }
    }

    /// <summary>
    /// Reads the instrument info and, when present, caches the serial number, rebuilds the spectrum
    /// conditions so they carry it, and saves the configuration. Returns null without side effects
    /// when the SDK returns none.
    /// </summary>
    private InstrumentInfo? GetInstrumentInfo()
    {
        var instrumentInfo = cmSdk.GetInstrumentInfo(ComPort());
        if (instrumentInfo is null) return null;

        instrumentSerialNumber = instrumentInfo.SerialNum;
        InitSpectrumConditions();
        SaveConfiguration();
        return instrumentInfo;
    }

    /// <summary>
    /// Reads the active measurement area. On success it stores MAV or SAV in the configuration,
    /// saves it and rebuilds the spectrum conditions; on failure the aperture argument carries the
    /// error text, which is shown.
    /// </summary>
    private void GetMeasurementArea()
    {
        string? aperture = null;
        MeasArea measArea = default;
        if (!cmSdk.GetMeasurementArea(ref aperture, ref measArea, ComPort()))
        {
            spectroMessageBoxHelper.ErrorWithCaption(aperture!, SpectroLiteralsResx.ERROR);
            return;
        }

        // Any area other than MeasArea.Main is stored as SAV.
        ConfigurationRow.Aperture = measArea == MeasArea.Main ? MavString : SavString;
        SaveConfiguration();
        InitSpectrumConditions();
    }

    /// <summary>
    /// A new control is created on each access, bound to the live configuration dataset.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs, spectroMessageBoxHelper);

    /// <summary>
    /// Loads the embedded instrument picture, or null when the resource is missing.
    /// </summary>
    public Image? InstrumentImage
    {
        get
        {
            using Stream? stream = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("KonicaMinoltaCM25cG.CM25cG.jpg");
            // The image is copied into a new Bitmap because Image.FromStream needs its stream to
            // stay open, and the using block disposes the stream on return.
            return stream is not null ? new Bitmap(Image.FromStream(stream)) : null;
        }
    }

    /// <summary>
    /// Stops polling before disconnecting, so no tick runs against a closed port.
    /// </summary>
    public void Dispose()
    {
        DeleteCurrentPollTimer();
        Disconnect(ComPort());
    }

    /// <summary>
    /// Entries with null carry no value; DownloadSample, UploadStandard, DownloadStandard and
    /// History carry 1000.
    /// </summary>
    public IDictionary<DeviceCapability, object?> GetDeviceCapabilities() =>
        new Dictionary<DeviceCapability, object?>
        {
            { DeviceCapability.Corrupted, null },
            { DeviceCapability.CreateGroup, null },
            { DeviceCapability.DeleteGroup, null },
            { DeviceCapability.RenameGroup, null },
            { DeviceCapability.DownloadSample, 1000 },
            { DeviceCapability.UploadStandard, 1000 },
            { DeviceCapability.DownloadStandard, 1000 },
            { DeviceCapability.History, 1000 },
            { DeviceCapability.LocalTrigger, null }
        };

    /// <summary>
    /// Builds the "number: name" text used for folder names, for example 3 and "Red" give "3: Red".
    /// </summary>
    private static string GetNameWithNumIndex(int numIndex, string name)
    {
        return $"{numIndex}: {name}";
    }

    /// <summary>
    /// Parses the number before the first colon: "3: Red" gives 3 and "Red" gives -1. A prefix that
    /// does not parse gives 0, because TryParse writes 0 on failure.
    /// </summary>
    private static int GetNumIndexByName(string name)
    {
        var numIndex = -1;
        var separatorIndex = name.IndexOf(':');
        if (separatorIndex > -1)
        {
            int.TryParse(name.Substring(0, separatorIndex), out numIndex);
        }

        return numIndex;
    }

    /// <summary>
    /// Returns the text after the first colon and the following character, so "3: Red" gives "Red";
    /// text without a colon is returned unchanged.
    /// </summary>
    private static string GetNameWithoutNumIndex(string name)
    {
        var nameWithoutNumIndex = name;
        var separatorIndex = name.IndexOf(':');
        if (separatorIndex > -1)
        {
            // Skips two characters, assuming the single space written by GetNameWithNumIndex.
            nameWithoutNumIndex = name.Substring(separatorIndex + 2);
        }

        return nameWithoutNumIndex;
    }

    /// <summary>
    /// Dispatches a download by capability under downloadUploadLock. Other capabilities, and null
    /// results, give an empty SampleBO, and Lab values and color previews are computed before it is
    /// returned.
    /// </summary>
    public SampleBO? DownloadSamples(DeviceCapability deviceCapability, Guid folderId, bool clearAfterDownload,
        string? name, CancellationToken cancellationToken = default)
    {
        lock (downloadUploadLock)
        {
            SampleBO? newSampelBo = null;
            switch (deviceCapability)
            {
                case DeviceCapability.DownloadStandard:
                    newSampelBo = DownloadStandards(name, cancellationToken);
                    break;
                case DeviceCapability.DownloadSample:
                    newSampelBo = DownloadSamples(name, cancellationToken);
                    break;
                case DeviceCapability.History:
                    newSampelBo = DownloadHistory();
                    break;
            }

            newSampelBo ??= new SampleBO();
            newSampelBo.CalculateLabAndColorPreview(false);
            return newSampelBo;
        }
    }

    /// <summary>
    /// Renames a device group. The old name's numeric prefix selects the group, and the new name is
    /// stripped of any prefix and re-prefixed with that number. On failure newNameOnDevice is set
    /// back to oldName.
    /// </summary>
    public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
    {
        var indexm = GetNumIndexByName(oldName);
        // Group 0 is the built-in "No group" entry and cannot be renamed; this returns before any
        // connection is opened.
        if (indexm == NoGroupNumIndex)
        {
            newNameOnDevice = oldName;
            return false;
        }

        newNameOnDevice = string.Empty;
        string errorMessage;
        var connect = Connect(out errorMessage, ComPort());

        if (!connect)
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return false;
        }

        try
        {
            var name = GetNameWithoutNumIndex(newName);
            // The device name is set before the SDK call so it is ready on success; the failure
            // paths overwrite it with oldName.
            newNameOnDevice = GetNameWithNumIndex(indexm, name);
            if (cmSdk.SetGroupName(indexm, name, ComPort()))
            {
                return true;
            }

            newNameOnDevice = oldName;
            return false;
        }
        catch (Exception ex)
        {
            newNameOnDevice = oldName;
            logger.LogDebug(ex, "Exception");
            // The exception is logged and rethrown, and the finally block still disconnects.
            throw;
        }
        finally
        {
            Disconnect(ComPort());
        }
    }

    /// <summary>
    /// History comes from the in-process SampleHistory that AddSpectrum fills, not from the device.
    /// </summary>
    private SampleBO? DownloadHistory()
    {
        return SampleHistory.Instance.SampleBo;
    }

    /// <summary>
    /// Only standards have folders: this clears the group cache and reloads the groups. Sample and
    /// history downloads get null.
    /// </summary>
    public FolderBO? GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
    {
        lock (downloadUploadLock)
        {
            FolderBO? folderBo = null;
            switch (sampleType)
            {
                case DeviceCapability.DownloadStandard:
                    lastDownloadedStandardsNumName.Clear();
                    folderBo = GetGroups(cancellationToken);
                    break;
                case DeviceCapability.DownloadSample:
                case DeviceCapability.History:
                default:
                    break;
            }

            return folderBo;
        }
    }

    /// <summary>
    /// Connects and fills a FolderBO with all groups or only active ones, depending on
    /// ShowInactiveGroups. Cancellation or a failed connection gives an empty FolderBO.
    /// </summary>
    private FolderBO? GetGroups(CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested)
        {
            return new FolderBO();
        }

        string errorMessage;
        var connect = Connect(out errorMessage, ComPort());

        if (!connect)
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return new FolderBO();
        }

        try
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return new FolderBO();
            }

            lastDownloadedStandardsNumName.Clear();
            // Resets the selection to -1 (no group), so a later DownloadSamples does not filter by
            // a standard from an earlier group list.
            numCurrentSelectedFolder = -1;

            FolderBO folderBo = new FolderBO();
            // Add all groups or just active groups
            if (ConfigurationRow.ShowInactiveGroups)
                return FillAllGroups(cancellationToken, folderBo);

            return FillActiveGroups(cancellationToken, folderBo);
        }
        catch (Exception exception)
        {
            logger.LogDebug(exception, "Exception");
            throw;
        }
        finally
        {
            Disconnect(ComPort());
        }
    }

    /// <summary>
    /// Adds "0: No group" and then groups 1 to 50 from the SDK list in order; when GetAllGroups
    /// fails only the "No group" entry is returned.
    /// </summary>
    private FolderBO? FillAllGroups(CancellationToken cancellationToken, FolderBO folderBo)
    {
        if (cancellationToken.IsCancellationRequested)
        {
            return new FolderBO();
        }

        AddGroupToFolderBo(folderBo, NoGroupNumIndex, NoGroupName);
        if (cmSdk.GetAllGroups(out var allGroups, ComPort()))
        {
            // Group numbers are the list position plus one, so allGroups[0] becomes group 1.
            for (int i = 0; i < 50; i++)
            {
                AddGroupToFolderBo(folderBo, i + 1, allGroups[i]);
            }
        }

        folderBo.AcceptChanges();
        return folderBo;
    }

    /// <summary>
    /// Adds "0: No group" and then each active group whose name can be read. Failure to load the
    /// active list is only logged.
    /// </summary>
    private FolderBO? FillActiveGroups(CancellationToken cancellationToken, FolderBO folderBo)
    {
        if (!cmSdk.GetActiveGroup(out var nums, ComPort()))
        {
            logger.LogDebug("Groups could not be loaded");
        }

        AddGroupToFolderBo(folderBo, NoGroupNumIndex, NoGroupName);

        string? groupName = null;
        foreach (var groupNum in nums)
        {
            // Group 0 is skipped because it was already added as "No group"; adding it again would
            // make the cache's Dictionary.Add throw.
            if (groupNum == NoGroupNumIndex)
                continue;

            if (cancellationToken.IsCancellationRequested)
            {
                return new FolderBO();
            }

            // groupName is reused through ref; only groups whose name read succeeds are added.
            if (cmSdk.GetGroupName(ref groupName, groupNum, ComPort()))
            {
                AddGroupToFolderBo(folderBo, groupNum, groupName!);
            }
        }

        folderBo.AcceptChanges();
        return folderBo;
    }

    /// <summary>
    /// Adds the folder row and an empty standards dictionary for the group. Dictionary.Add throws
    /// if the group number is already cached, so each number must be added once per refresh.
    /// </summary>
    private void AddGroupToFolderBo(FolderBO folderBo, int groupNum, string groupName)
    {
        folderBo.AddSpectroMeterFolderRow(GetNameWithNumIndex(groupNum, groupName), string.Empty);
        lastDownloadedStandardsNumName.Add(groupNum, new Dictionary<int, string>());
    }

    /// <summary>
    /// Samples are downloaded in device order, from 1 up to count. Entries that fail to read or
    /// have no data are skipped, and sampleIndex counts only the samples that were added.
    /// </summary>
    private SampleBO? DownloadSamples(string? name, CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested)
        {
            return new SampleBO();
        }

        logger.LogDebug("Download samples: {0}", name);
        string errorMessage;
        var connect = Connect(out errorMessage, ComPort());
        if (!connect)
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return new SampleBO();
        }

        try
        {
            SampleBO sampleBo = new SampleBO();

            if (!cmSdk.GetSampleCount(out var count, ComPort()))
            {
                return sampleBo;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return sampleBo;
            }

            // The folder or standard name is parsed for its number, for example "12: Std" gives
            // 12; a name without a colon gives -1 and disables filtering.
            var selectedFolderIndex = GetNumIndexByName(name!);

            var sampleIndex = 0;
            for (int i = 1; i <= count; i++)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return new SampleBO();
                }

                var sampleData = new SampleData();
                if (cmSdk.GetSampleData(i, sampleData, ComPort()))
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return new SampleBO();
                    }

                    // Error handling
                    if (sampleData.Data == null)
                    {
                        continue;
                    }

                    // Filtering applies only when the parsed number is a standard cached under the
                    // currently selected group, that is, a name produced by GetTargetFolders; the
                    // sample's relation_target must then equal that target number.
                    if (selectedFolderIndex > -1
                        && lastDownloadedStandardsNumName.ContainsKey(numCurrentSelectedFolder)
                        && lastDownloadedStandardsNumName[numCurrentSelectedFolder].ContainsKey(selectedFolderIndex)
                        && sampleData.relation_target != selectedFolderIndex)
                    {
                        // Sample does not belong to the selected standard.
                        continue;
                    }

                    // Names start with the related target number as four digits, then the stored
                    // name or the device index; target 12 with an empty name at index 3 gives
                    // "00120003".
                    var sampleName = sampleData.relation_target.ToString("D4") + (string.IsNullOrEmpty(sampleData.Name) ? i.ToString("D4") : sampleData.Name);
                    // sampleIndex advances only for added samples, so rows stay dense when entries
                    // are skipped.
                    SetSampleWithSpectrum(sampleBo, sampleData.Area, GetSpectrum(sampleData.Data), sampleIndex, sampleName, sampleData.Date, sampleData.Data.Gloss);
                    sampleIndex++;
                }
            }

            return sampleBo;
        }
        catch (Exception exception)
        {
            logger.LogDebug(exception, "Exception");
            throw;
        }
        finally
        {
            Disconnect(ComPort());
        }
    }

    /// <summary>
    /// The filter list holds just the group number, so the device lists only targets of that group.
    /// </summary>
    private static List<int> GetTargetFilterListForGroup(int folderGroupNumber)
    {
        return new List<int>{folderGroupNumber};
    }

    /// <summary>
    /// Downloads standards, optionally limited to one group. When a group is selected it saves the
    /// device's target filter, filters by that group, lists the targets and then restores the old
    /// filter before loading the target data.
    /// </summary>
    private SampleBO? DownloadStandards(string? name, CancellationToken cancellationToken)
    {
        logger.LogDebug("Download standards: {0}", name);
        if (cancellationToken.IsCancellationRequested)
        {
            return new SampleBO();
        }

        string errorMessage;
        if (!Connect(out errorMessage, ComPort()))
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return new SampleBO();
        }

        try
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return new SampleBO();
            }

            // No group selected is display with numCurrentSelectedFolder = -1
            numCurrentSelectedFolder = GetNumIndexByName(name!);
            // Also sets numCurrentSelectedFolder, which FillSampleBoWithTargets, GetTargetFolders
            // and DownloadSamples read afterwards.
            var groupSelected = numCurrentSelectedFolder > -1;

            FilterIndex oldFilterIndex = FilterIndex.DISABLE;
            var oldFilterlist = new List<int>();
            if (groupSelected)
            {
                // The group's standards cache is emptied so FillSampleBoWithTargets can refill it
                // without duplicate keys.
                if (lastDownloadedStandardsNumName.TryGetValue(numCurrentSelectedFolder, out var dict)) // dict of current selected folder not null
                {
                    dict.Clear();
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    return new SampleBO();
                }

                // Get old target filter setting, set Filter to Group
                cmSdk.GetTargetFilter(ref oldFilterIndex, ref oldFilterlist, ComPort());
                var filterlist = GetTargetFilterListForGroup(numCurrentSelectedFolder);

                if (cancellationToken.IsCancellationRequested)
                {
                    return new SampleBO();
                }

                // There are no cancellation checks from here until the old filter is restored, so
                // a cancel cannot leave the device filtered by group.
                cmSdk.SetTargetFilter(FilterIndex.TargetNumber, filterlist, ComPort());
            }

            // GetTargetNumberList2 is tried first, and the older GetTargetNumberList is used when
            // it fails.
            var ok = cmSdk.GetTargetNumberList2(out var targetNumberList, ComPort());
            if (!ok)
            {
                ok = cmSdk.GetTargetNumberList(out targetNumberList, ComPort());
            }

            // The filter is restored before the list result is checked, so the device filter is
            // reset even when listing failed.
            if (groupSelected)
            {
                // Restore old target filter
                cmSdk.SetTargetFilter(oldFilterIndex, oldFilterlist, ComPort());
            }

            if (!ok)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.LoadingStandardsFailed, SpectroLiteralsResx.ERROR);
                return new SampleBO();
            }

            return FillSampleBoWithTargets(cancellationToken, targetNumberList, groupSelected);
        }
        catch (Exception e)
        {
            logger.LogDebug(e, "Exception");
            throw;
        }
        finally
        {
            Disconnect(ComPort());
        }
    }


    /// <summary>
    /// Loads each listed target into sampleBo and, when enabled, its tolerance limits for the
    /// instrument's two observer/illuminant configurations. Targets are skipped when unreadable,
    /// when they do not hold exactly one irradiation-direction entry, or when they fail the group
    /// checks.
    /// </summary>
    private SampleBO? FillSampleBoWithTargets(CancellationToken cancellationToken, List<int> targetNumbers, bool onlyLoadGroup)
    {
        if (cancellationToken.IsCancellationRequested)
        {
            return new SampleBO();
        }

        // Configurations 0 and 1 are read once per download, not per target; either may be null
        // when the instrument reports an unmapped pair.
        var illuminantObserver1 = GetIlluminantObserver(0);

        if (cancellationToken.IsCancellationRequested)
        {
            return new SampleBO();
        }

        var illuminantObserver2 = GetIlluminantObserver(1);

        var sampleBo = new SampleBO();
        List<CmSdk.CmToleranceId>? supportedToleranceIds = null;

        // Supported tolerance ids are read only when limits are downloaded, because only
        // AddDownloadLimits uses them.
        if (ConfigurationRow.DownloadLimitsEnabled)
        {
            var instrumentInfo = GetInstrumentInfo();
            if (instrumentInfo is not null)
                supportedToleranceIds = GetSupportedToleranceIds(instrumentInfo.Version);
        }

        var validTargetCount = 0;
        foreach (var targetNumber in targetNumbers)
        {
            // Target number 0 is never loaded.
            if (targetNumber == 0)
            {
                continue;
            }

            var tData = new TargetData();
            if (cmSdk.GetTargetData(targetNumber, tData, ComPort()))
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return new SampleBO();
                }

                // tData.Data[IrradiationDirection.d255] below is read only for targets with
                // exactly one entry.
                if (tData.Data.Count != 1)
                {
                    continue;
                }

                // In all groups mode valid targets are both groups with standards and group without a standard
                // (in that case there are 5 groups for no group: A,B,C,D and * group)
                if (onlyLoadGroup && numCurrentSelectedFolder != NoGroupNumIndex
                    && !tData.Group.Contains(numCurrentSelectedFolder))
                {
                    // Selected Group is not in Group List of Standard.
                    continue;
                }

                if (onlyLoadGroup && numCurrentSelectedFolder == NoGroupNumIndex
                    && tData.Group.Count(g => g == NoGroupNumIndex) != 5)
                {
                    // No group number 0 in grouplist of standard.
                    continue;
                }

                // Records the target under the selected group, feeding GetTargetFolders and the
                // filter in DownloadSamples; with -1 selected there is no cache entry and nothing
                // is recorded.
                if (lastDownloadedStandardsNumName.TryGetValue(numCurrentSelectedFolder, out var dict))
                {
                    dict.Add(targetNumber, tData.Name);
                }

                foreach (var spectrumValues in tData.Data[IrradiationDirection.d255])
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return new SampleBO();
                    }

                    // An empty target name falls back to the four-digit target number, for example
                    // 7 gives "0007".
                    var name = string.IsNullOrEmpty(tData.Name) ? targetNumber.ToString("D4") : tData.Name;
                    // Target spectra use the same trimming and scaling as measured spectra.
                    var sample = SetSampleWithSpectrum(sampleBo, tData.Area, ConvertSpectrum(spectrumValues.ToArray()), validTargetCount, name, tData.Date, tData.Gloss);

                    if (ConfigurationRow.DownloadLimitsEnabled)
                    {
                        AddDownloadLimits(targetNumber, sample, illuminantObserver1, illuminantObserver2, supportedToleranceIds, cancellationToken);
                    }
                }

                // Counts accepted targets and serves as the row index in SetSampleWithSpectrum.
                validTargetCount++;
            }
        }

        return sampleBo;
    }

    /// <summary>
    /// Creates a spectrum with a copy of the driver's conditions, except that the aperture comes
    /// from the stored measurement area. It places the spectrum at the given sample index, sets the
    /// name and dates, and returns a SampleImpl wrapper.
    /// </summary>
    private SampleImpl SetSampleWithSpectrum(SampleBO sampleBo, MeasArea measArea, double[] spectrumArray, int index,
        string sampleName, DateTime date, double gloss)
    {
        var spectrum = new SpectrumBO();
        // Each downloaded spectrum gets its own conditions row with a new GUID; only the aperture
        // differs from the driver's row.
        var spectrumConditions = spectrum.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(),
            SpectrumConditionsRow.Mode,
            SpectrumConditionsRow.Geometry,
            SpectrumConditionsRow.Specular,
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
            (measArea == MeasArea.Main ? MavString : SavString),
            0, 2);

        spectrum.AddSpectrum(spectrumArray, spectrumConditionsRow: spectrumConditions);
        sampleBo.SetOverWhiteSpectrum(spectrum, index);
        sampleBo.Sample[index].Name = sampleName;

        // CM-M6/CM-25cG Recording Tabel  UTC +0
        var recordingTime = TimeZoneInfo.ConvertTime(date, TimeZoneInfo.Local, TimeZoneInfo.Utc);
        sampleBo.Sample[index].CreationDate = recordingTime;
        sampleBo.Sample[index].ModificationDate = recordingTime;
        // The wrapper is created after the row fields are set so its Measurement reflects them.
        var sampleImpl = new SampleImpl(sampleBo, sampleBo.Sample[index]);

        // Only supply Gloss if supplied.
        if (Math.Abs(gloss) > 1e-7)
        {
            // A gloss within 1e-7 of zero is treated as no gloss and left unset.
            sampleImpl.Measurement.Gloss = gloss;
        }

        return sampleImpl;
    }

    /// <summary>
    /// Lists the standards cached by the last DownloadStandards for the selected group as "number:
    /// name" folders. Without a selection or cache entry it returns an empty FolderBO.
    /// </summary>
    public FolderBO? GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
    {
        FolderBO folderBo = new FolderBO();

        if (numCurrentSelectedFolder < 0 || !lastDownloadedStandardsNumName.ContainsKey(numCurrentSelectedFolder))
        {
            return folderBo;
        }

        var dict = lastDownloadedStandardsNumName[numCurrentSelectedFolder];
        foreach (var std in dict)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return new FolderBO();
            }

            folderBo.AddSpectroMeterFolderRow(GetNameWithNumIndex(std.Key, std.Value), string.Empty);
        }

        return folderBo;
    }

    /// <summary>
    /// Uploads under downloadUploadLock with the device's 2500-target limit; UploadStandards
    /// uploads only for UploadStandard and returns 0 for other capabilities.
    /// </summary>
    public int UploadSamples(SampleBO sampleBo, DeviceCapability deviceCapability, bool clearBeforeDownload, CancellationToken cancellationToken = default)
    {
        lock (downloadUploadLock)
        {
            var amountOfUploadedSamples = UploadStandards(sampleBo, deviceCapability, MaxTargetsSupportedByDevice, cancellationToken);
            return amountOfUploadedSamples;
        }
    }

    /// <summary>
    /// Writes each sample as a new target into free target numbers from 1 upward, with the
    /// instrument's active groups and, when enabled, tolerance limits. Returns how many targets
    /// were written; after a cancel it returns the count so far.
    /// </summary>
    private int UploadStandards(SampleBO sampleBo, DeviceCapability deviceCapability, int maxElementsSupportedByDevice, CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested)
        {
            return 0;
        }

        if (deviceCapability != DeviceCapability.UploadStandard)
        {
            return 0;
        }

        string errorMessage;
        var connect = Connect(out errorMessage, ComPort());

        if (!connect)
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return 0;
        }

        var numUploaded = 0;
        try
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return 0;
            }

            // The active group list is assigned to each uploaded target; a failed read is only
            // logged.
            if (!cmSdk.GetActiveGroup(out var nums, ComPort()))
            {
                logger.LogDebug("Groups could not be loaded");
            }

            if (cmSdk.GetTargetNumberList(out var targetNumberList, ComPort()))
            {
                // For example, 2400 existing targets plus 150 samples is 2550, over 2500, so an
                // error is shown and nothing is written.
                if (targetNumberList!.Count + sampleBo.Sample.Count > maxElementsSupportedByDevice)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.NotEnoughSpace, SpectroLiteralsResx.ERROR);
                }
                else
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return 0;
                    }

                    var illuminantObserver1 = GetIlluminantObserver(0);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return 0;
                    }

                    var illuminantObserver2 = GetIlluminantObserver(1);
                    List<CmSdk.CmToleranceId>? supportedToleranceIds = null;

                    if (ConfigurationRow.UploadLimitsEnabled)
                    {
                        var instrumentInfo = GetInstrumentInfo();
                        if (instrumentInfo is not null)
                            supportedToleranceIds = GetSupportedToleranceIds(instrumentInfo.Version);
                    }

                    const int minTargetNumber = 1; // Target 0 is clear target
                    // Target numbers start at 1 because 0 is reserved as the clear target.
                    var index = minTargetNumber;
                    foreach (var row in sampleBo.Sample)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return numUploaded;
                        }

                        // Skips numbers already used on the device; numbers written in this run
                        // are passed by the index++ after a successful write.
                        while (targetNumberList.Contains(index))
                        {
                            // Search for empty target
                            index++;
                        }

                        var sample = new SampleImpl(sampleBo, row);
                        var targetData = new TargetData();
                        targetData.Name = sample.Name;
                        // Reverse of the download conversion: the stored UTC modification time is
                        // written to the device as local time.
                        var dtModified = TimeZoneInfo.ConvertTime((DateTime)sample.ModificationDate, TimeZoneInfo.Utc, TimeZoneInfo.Local);
                        targetData.Date = dtModified;

                        // Picks the sample's spectrum measurement compatible with this
                        // instrument's slot.
                        var spectrumMeas = sample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(null, Selratia.BusinessObject.SlotImpl.CreateSlotForInstrumentType(MasterInstrumentType));
                        var spectrumLists = new List<List<double>>();

                        if (cancellationToken.IsCancellationRequested)
                        {
                            return numUploaded;
                        }

                        // The over-white spectrum is first resampled to R3801036, so the padded
                        // list always has the device's length.
                        var oldValues = SpectrumHelper.ConvertSpectrumFormat(spectrumMeas.DefaultOverWhiteSpectrum.YData, spectrumMeas.DefaultOverWhiteSpectrum.SpectrumConditions.SpectrumFormat, SpectrumFormat.R3801036);
                        var firstValue = oldValues[0] * 100.0;
                        var last = oldValues[oldValues.Length - 1] * 100.0;

                        if (cancellationToken.IsCancellationRequested)
                        {
                            return numUploaded;
                        }

                        // Padding rebuilds the device layout that ConvertSpectrum trims: two
                        // copies of the first value, the 36 scaled values, then one copy of the
                        // last, 39 values in all.
                        var paddedSpectrum = new List<double> { firstValue, firstValue };
                        foreach (var oldValue in oldValues)
                        {
                            // Multiplied by 100 to get a value between 0.0 and 100.0
                            paddedSpectrum.Add(oldValue * 100.0);
                        }

                        paddedSpectrum.Add(last);
                        spectrumLists.Add(paddedSpectrum);
                        targetData.Data.Add(IrradiationDirection.d255, spectrumLists);
                        // Only supply Gloss if supplied.
                        if (Math.Abs(spectrumMeas.Gloss) > 1e-7)
                        {
                            targetData.Gloss = spectrumMeas.Gloss;
                        }

                        // Instrument Name Length is 30 Bytes max else validity check in IF-33 fails.
                        const int maxNameLen = 30;
                        // Names longer than 30 characters are cut to the first 30.
                        if (targetData.Name.Length > maxNameLen)
                        {
                            targetData.Name = targetData.Name.Substring(0, maxNameLen);
                        }

                        targetData.Group = nums;

                        if (cancellationToken.IsCancellationRequested)
                        {
                            return numUploaded;
                        }

                        // A failed write is skipped without advancing index, so the next sample
                        // tries the same free target number.
                        if (!cmSdk.SetTargetData(targetData, index, ComPort()))
                        {
                            continue;
                        }

                        if (ConfigurationRow.UploadLimitsEnabled)
                        {
                            AddUploadLimits(index, sample, illuminantObserver1, illuminantObserver2, supportedToleranceIds);
                        }

                        // Advanced only after a successful write, together with the count returned
                        // to the caller.
                        index++;
                        numUploaded++;
                    }
                }
            }
            else
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed, SpectroLiteralsResx.ERROR);
            }
        }
        catch (Exception e)
        {
            // Any exception ends the upload with an error box; targets already written stay on the
            // device and are counted.
            logger.LogError(e, "Exception");
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed, SpectroLiteralsResx.ERROR);
        }
        finally
        {
            Disconnect(ComPort());
        }

        return numUploaded;
    }

    /// <summary>
    /// The number 1 or 2 here only identifies the used observer illuminant configuration. NOT the actual observer illuminant values.
    /// </summary>
    private void AddUploadLimits(
        int targetNumber,
        SampleImpl sampleImpl,
        IIlluminantObserver? illuminantObserver1,
        IIlluminantObserver? illuminantObserver2,
        List<CmSdk.CmToleranceId>? supportedToleranceIds)
    {
        // One Dictionary per Observer/Illuminant
        Dictionary<int, Dictionary<int, Konicaminolta.ToleranceParam>> toleranceDictDict = new()
        {
            { 0, new Dictionary<int, Konicaminolta.ToleranceParam>() },
            { 1, new Dictionary<int, Konicaminolta.ToleranceParam>() }
        };

        // Sorts each limit into configuration 0 or 1 by matching its illuminant and observer, then
        // turns each limit attribute into an SDK tolerance entry keyed by tolerance id.
        foreach (var limit in sampleImpl.Limits)
        {
            int observerIlluminantNumber;
            var limitObserverIlluminant = limit.IlluminantObserver;
            // Configuration 0 is checked first, so a limit matching both configurations goes to 0.
            if (illuminantObserver1 is not null && limitObserverIlluminant.Illuminant == illuminantObserver1.Illuminant && limitObserverIlluminant.Observer == illuminantObserver1.Observer)
            {
                observerIlluminantNumber = 0;
            }
            else if (illuminantObserver2 is not null && limitObserverIlluminant.Illuminant == illuminantObserver2.Illuminant && limitObserverIlluminant.Observer == illuminantObserver2.Observer)
            {
                observerIlluminantNumber = 1;
            }
            else
            {
                continue; // Ignore all illuminant observers other than "illuminantObserver1" and "illuminantObserver2".
            }

            // Walks every value field of every attribute group of the limit.
            var limitGroups = LimitAttribute.GetGroupsWithAttributes(limit);
            foreach (var group in limitGroups)
            {
                foreach (var attribute in group.ValueFields)
                {
                    int toleranceNumber = GetToleranceNumberForAttribute(attribute);
                    // Attributes without an SDK tolerance id map to 0 and are not uploaded.
                    if (toleranceNumber == 0) continue;
                    var limitValue = (double)limit.Sample_LimitsRow[attribute];
                    var toleranceDict = toleranceDictDict[observerIlluminantNumber];
                    // Upper and lower attributes of one quantity share one entry, for example uL
                    // and lL both fill id UL.
                    if (!toleranceDict.ContainsKey(toleranceNumber))
                    {
                        toleranceDict.Add(toleranceNumber, new Konicaminolta.ToleranceParam());
                    }

                    var toleranceParam = toleranceDict[toleranceNumber];
                    // Only a positive value enables a side, and the first value seen for a side
                    // wins.
                    if (LimitImpl.IsUpperLimit(attribute) && limitValue > 0.0)
                    {
                        if (toleranceParam.Upper_enable != 1)
                        {
                            toleranceParam.Upper_enable = 1;
                            toleranceParam.Upper_value = limitValue;
                        }
                    }
                    else if (LimitImpl.IsLowerLimit(attribute) && limitValue > 0.0)
                    {
                        if (toleranceParam.Lower_enable != 1)
                        {
                            toleranceParam.Lower_enable = 1;
                            // The device keeps lower tolerances as negative numbers, so a lower
                            // limit of 1.5 is sent as -1.5; AddDownloadLimits negates it back.
                            toleranceParam.Lower_value = -limitValue;
                        }
                    }
                    else if (toleranceParam.Upper_enable != 1
                             || toleranceParam.Lower_enable != 1)
                    {
                        // Single limit (Gloss)
                        toleranceParam.Upper_enable = 1;
                        // Reached by single-value attributes such as the delta-E ones, and also by
                        // upper or lower attributes whose value is not positive, unless both sides
                        // are already enabled.
                        toleranceParam.Upper_value = limitValue;
                        toleranceParam.Lower_enable = 0;
                    }
                }
            }
        }

        // Nothing is sent for a sample with no mappable limits.
        if (toleranceDictDict[0].Count > 0 || toleranceDictDict[1].Count > 0)
        {
            // If supported limits are known add empty limits for unsupported items tp prevent exceptions in CM SDK
            // "Delta C*ab - Taylor-Kuehni Version" (-29) requires an additional limit below 1.5.3
            if (supportedToleranceIds is not null)
            {
                // Each supported id not set from the sample gets a disabled entry, so both
                // configurations carry the full id set the firmware expects.
                foreach (var toleranceDict in toleranceDictDict)
                    foreach (var cmToleranceId in supportedToleranceIds)
                    {
                        if (toleranceDict.Value.ContainsKey((int)cmToleranceId)) continue;
                        var toleranceParam = new Konicaminolta.ToleranceParam
                        {
                            Upper_enable = 0,
                            Lower_enable = 0,
                            Upper_value = 1.0,
                            Lower_value = 0.0
                        };
                        toleranceDict.Value.Add((int)cmToleranceId, toleranceParam);
                    }
            }

            // Both configurations are written, including one that only holds padding entries.
            foreach (var toleranceDictEntry in toleranceDictDict)
            {
                var toleranceData = new Konicaminolta.ToleranceData();
                toleranceData.Tolerance = toleranceDictEntry.Value;
                // This operation cannot be interrupted, so no CancellationToken support here.
                if (!cmSdk.SetToleranceForTarget(targetNumber, toleranceDictEntry.Key, DefaultDataForm, toleranceData, ComPort()))
                {
                    logger.LogDebug("Set tolerance for target failed!");
                }
            }
        }
    }   

    /// <summary>
    /// Downloads limits for configuration 0 and then 1, stopping early on cancellation.
    /// </summary>
    private void AddDownloadLimits(int targetNumber, SampleImpl sampleImpl, IIlluminantObserver? illuminantObserver1, IIlluminantObserver? illuminantObserver2, List<CmSdk.CmToleranceId>? supportedToleranceIds, CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        AddDownloadLimits(targetNumber, 0, sampleImpl, illuminantObserver1, supportedToleranceIds, cancellationToken);

        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }
        AddDownloadLimits(targetNumber, 1, sampleImpl, illuminantObserver2, supportedToleranceIds, cancellationToken);
    }

    /// <summary>
    /// Reads the target's tolerances for one configuration and copies each enabled one into a
    /// single limit created for that illuminant and observer. A null configuration or a failed read
    /// adds nothing.
    /// </summary>
    private void AddDownloadLimits(int targetNumber, int numObsIll, SampleImpl sampleImpl, IIlluminantObserver? illuminantObserver, List<CmSdk.CmToleranceId>? supportedToleranceIds, CancellationToken cancellationToken)
    {
        if (illuminantObserver is null)
            return;
        var toleranceData = new Konicaminolta.ToleranceData();
        ILimit? limit = null;

        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        if (cmSdk.GetToleranceForTarget(targetNumber, numObsIll, DefaultDataForm, toleranceData, supportedToleranceIds, ComPort()))
        {
            // Only entries with an enabled side are used, so a sample gets no limit when all
            // tolerances are disabled.
            foreach (var kvp in toleranceData.Tolerance.Where(x => x.Value.Upper_enable == 1 || x.Value.Lower_enable == 1))
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                // The limit is created on the first enabled tolerance, so no empty limit is added.
                if (limit is null)
                    limit = sampleImpl.AddLimit(new CoordCalcConditionImpl(illuminantObserver));

                // Ids with an empty case have no matching limit column and are ignored; for the
                // delta-E ids only the upper value is used.
                switch ((CmSdk.CmToleranceId) kvp.Key)
                {
                    case CmSdk.CmToleranceId.YIF0313:
                        break;
                    case CmSdk.CmToleranceId.TaylorKuehniDE:
                        break;
                    case CmSdk.CmToleranceId.DE2000:
                        limit.Sample_LimitsRow.dE_2000 = kvp.Value.Upper_value;
                        break;
                    case CmSdk.CmToleranceId.DE94:
                        limit.Sample_LimitsRow.dE_94 = kvp.Value.Upper_value;
                        break;
                    case CmSdk.CmToleranceId.DCMC:
                        limit.Sample_LimitsRow.dCMC = kvp.Value.Upper_value;
                        break;
                    case CmSdk.CmToleranceId.CIELab_dE:
                        limit.Sample_LimitsRow.dE_CIELab = kvp.Value.Upper_value;
                        break;
                    case CmSdk.CmToleranceId.Plaque:
                        break;
                    case CmSdk.CmToleranceId.UGloss:
                        // Single values
                        // Set upper limit to value and lower limit to negative value.
                        // Same algorithm as Plaque tolerance ID
                        limit.Sample_LimitsRow.uGloss = kvp.Value.Upper_value;
                        // Negating turns the device's negative lower value back into the positive
                        // value the limit row uses.
                        limit.Sample_LimitsRow.lGloss = -kvp.Value.Lower_value;
                        break;
                    case CmSdk.CmToleranceId.ISO5017_10:
                        break;
                    case CmSdk.CmToleranceId.AverageLStaraStardEbStar2000:
                        break;
                    case CmSdk.CmToleranceId.AverageLStaraStardEbStar94:
                        break;
                    case CmSdk.CmToleranceId.AverageLStaraStarbStarCMC:
                        break;
                    case CmSdk.CmToleranceId.AverageLStarbStarHue:
                        break;
                    case CmSdk.CmToleranceId.AverageLStaraStarbStarH:
                        break;
                    case CmSdk.CmToleranceId.AverageLStaraStarbStarCE1976:
                        break;
                    case CmSdk.CmToleranceId.AverageLStaraStarbStarC:
                        break;
                    case CmSdk.CmToleranceId.AverageLStaraStarbStar:
                        break;
                    case CmSdk.CmToleranceId.LStarA:
                        break;
                    case CmSdk.CmToleranceId.LabToXYZMode0TaylorKuehniDE:
                        break;
                    case CmSdk.CmToleranceId.UZ:
                        limit.Sample_LimitsRow.uZ = kvp.Value.Upper_value;
                        limit.Sample_LimitsRow.lZ = -kvp.Value.Lower_value;
                        break;
                    case CmSdk.CmToleranceId.UY:
                        limit.Sample_LimitsRow.uY = kvp.Value.Upper_value;
                        limit.Sample_LimitsRow.lY = -kvp.Value.Lower_value;
                        break;
                    case CmSdk.CmToleranceId.UX:
                        limit.Sample_LimitsRow.uX = kvp.Value.Upper_value;
                        limit.Sample_LimitsRow.lX = -kvp.Value.Lower_value;
                        break;
                    case CmSdk.CmToleranceId.ColorCodeNumber:
                        break;
                    case CmSdk.CmToleranceId.ColorCodeCharacter:
                        break;
                    case CmSdk.CmToleranceId.ColorName:
                        break;
                    case CmSdk.CmToleranceId.Uh:
                        limit.Sample_LimitsRow.uh = kvp.Value.Upper_value;
                        limit.Sample_LimitsRow.lh = -kvp.Value.Lower_value;
                        break;
                    case CmSdk.CmToleranceId.UC:
                        limit.Sample_LimitsRow.uC = kvp.Value.Upper_value;
                        limit.Sample_LimitsRow.lC = -kvp.Value.Lower_value;
                        break;
                    case CmSdk.CmToleranceId.Ub:
                        limit.Sample_LimitsRow.ub = kvp.Value.Upper_value;
                        limit.Sample_LimitsRow.lb = -kvp.Value.Lower_value;
                        break;
                    case CmSdk.CmToleranceId.Ua:
                        limit.Sample_LimitsRow.ua = kvp.Value.Upper_value;
                        limit.Sample_LimitsRow.la = -kvp.Value.Lower_value;
                        break;
                    case CmSdk.CmToleranceId.UL:
                        limit.Sample_LimitsRow.uL = kvp.Value.Upper_value;
                        limit.Sample_LimitsRow.lL = -kvp.Value.Lower_value;
                        break;
                    case CmSdk.CmToleranceId.DEhunter:
                        limit.Sample_LimitsRow.dE_Hunter = kvp.Value.Upper_value;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Maps limit-row column names to SDK tolerance ids; the upper and lower columns of a quantity
    /// share one id.
    /// </summary>
    private static int GetToleranceNumberForAttribute(string attribute)
    {
        switch (attribute)
        {
            case "lL":
            case "uL":
                return (int)CmSdk.CmToleranceId.UL;
            case "la":
            case "ua":
                return (int)CmSdk.CmToleranceId.Ua;
            case "lb":
            case "ub":
                return (int)CmSdk.CmToleranceId.Ub;
            case "lC":
            case "uC":
                return (int)CmSdk.CmToleranceId.UC;
            case "lh":
            case "uh":
                return (int)CmSdk.CmToleranceId.Uh;
            case "lX":
            case "uX":
                return (int)CmSdk.CmToleranceId.UX;
            case "lY":
            case "uY":
                return (int)CmSdk.CmToleranceId.UY;
            case "lZ":
            case "uZ":
                return (int)CmSdk.CmToleranceId.UZ;
            case "lGloss":
            case "uGloss":
                return (int)CmSdk.CmToleranceId.UGloss;
            case "dE_CIELab":
                return (int)CmSdk.CmToleranceId.CIELab_dE;
            case "dCMC":
                return (int)CmSdk.CmToleranceId.DCMC;
            case "dE_94":
                return (int)CmSdk.CmToleranceId.DE94;
            case "dE_2000":
                return (int)CmSdk.CmToleranceId.DE2000;
            case "dE_Hunter":
                return (int)CmSdk.CmToleranceId.DEhunter;
            // 0 marks an attribute with no tolerance id, and AddUploadLimits skips it.
            default:
                return 0;
        }
    }

    /// <summary>
    /// Connects and passes -1 as the target number to DeleteTargetData. Returns the SDK result, or
    /// false on a failed connection or an exception; the port is closed in every case.
    /// </summary>
    public bool DeleteStandards()
    {
        try
        {
            string errorMessage;
            var connect = Connect(out errorMessage, ComPort());

            if (connect)
            {
                return cmSdk.DeleteTargetData(-1, ComPort());
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Exception");
        }
        finally
        {
            Disconnect(ComPort());
        }

        return false;
    }

    /// <summary>
    /// Group number of the built-in "No group" folder; it cannot be renamed and is not added twice.
    /// </summary>
    private const int NoGroupNumIndex = 0;
    private const string NoGroupName = "No group";
    /// <summary>
    /// Held by DownloadSamples, GetSamplesFolder and UploadSamples.
    /// </summary>
    private readonly object downloadUploadLock = new object();
    /// <summary>
    /// Group number parsed from the last DownloadStandards name, or -1 after GetGroups;
    /// DownloadSamples and GetTargetFolders read it.
    /// </summary>
    private int numCurrentSelectedFolder;
    /// <summary>
    /// Outer key is the group number and inner maps target number to standard name. Groups are
    /// added by AddGroupToFolderBo, standards by FillSampleBoWithTargets.
    /// </summary>
    private readonly Dictionary<int, Dictionary<int, string>> lastDownloadedStandardsNumName = new Dictionary<int, Dictionary<int, string>>();


    /// <summary>
    /// Reads the instrument's observer/illuminant configuration 0 or 1 and maps it to an
    /// IIlluminantObserver. Returns null when the read fails or either value has no mapping here.
    /// </summary>
    private IIlluminantObserver? GetIlluminantObserver(int numObsIll)
    {
        Konicaminolta.Observer observer = default;
        Konicaminolta.Illuminant illuminant = default;
        if (cmSdk.GetObserverAndIlluminant(numObsIll, ref observer, ref illuminant, ComPort()))
        {
            var observerK = 0;
            StdIlluminant? stdIlluminant = null;
            // Matching uses the SDK enum member names, so a renamed or new member falls through to
            // null.
            switch (illuminant.ToString())
            {
                case "d50":
                    stdIlluminant = StdIlluminant.D50;
                    break;
                case "d65":
                    stdIlluminant = StdIlluminant.D65;
                    break;
                case "a":
                    stdIlluminant = StdIlluminant.A;
                    break;
                case "c":
                    stdIlluminant = StdIlluminant.C;
                    break;
                case "f2":
                    stdIlluminant = StdIlluminant.F2;
                    break;
                case "f7":
                    stdIlluminant = StdIlluminant.F7;
                    break;
                case "f11":
                    stdIlluminant = StdIlluminant.F11;
                    break;
            }

            switch (observer.ToString())
            {
                case "deg_2":
                    observerK = 2;
                    break;
                case "deg_10":
                    observerK = 10;
                    break;
            }

            // For example d65 with deg_10 gives illuminant D65 and observer 10.
            if (stdIlluminant is not null && observerK > 0)
            {
                return new IlluminantObserverImpl(stdIlluminant.Illuminant, observerK);
            }
        }

        return null;
    }


    /// <summary>
    /// Same pattern as DeleteStandards, for stored samples: passes -1 to DeleteSampleData and
    /// always disconnects.
    /// </summary>
    public bool DeleteSamples()
    {
        try
        {
            string errorMessage;
            var connect = Connect(out errorMessage, ComPort());

            if (connect)
            {
                return cmSdk.DeleteSampleData(-1, ComPort());
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Exception");
        }
        finally
        {
            Disconnect(ComPort());
        }

        return false;
    }

    /// <summary>
    /// Based only on the stored calibration date and interval; the instrument's own status is
    /// checked separately in ManageCalibration.
    /// </summary>
    public bool NeedsCalibration => IsCalibrationRequired(ConfigurationRow);

    /// <summary>
    /// A null row counts as needing calibration.
    /// </summary>
    public static bool IsCalibrationRequired(Cm25cGConfig.ConfigurationRow configurationRow)
    {
        if (configurationRow == null)
        {
            return true;
        }

        return CalibrationDate.NeedsCalibration(configurationRow.LastCalTrans, configurationRow.CalibrationInterval);
    }

    /// <summary>
    /// Stamps the current UTC time as the last calibration and accepts the change, so
    /// SaveConfiguration writes it as the unchanged state.
    /// </summary>
    private void UpdateConfigurationRow()
    {
        ConfigurationRow.LastCalTrans = CalibrationDate.UtcNow();
        ConfigurationRow.AcceptChanges();
    }

    /// <summary>
    /// Aperture codes written to the configuration and spectrum conditions: MAV for the main area,
    /// SAV for any other.
    /// </summary>
    private const string MavString = "MAV";
    private const string SavString = "SAV";
    /// <summary>
    /// Null until GetInstrumentInfo succeeds; once set it is reused by SerialNumber and
    /// InitSpectrumConditions.
    /// </summary>
    private int? instrumentSerialNumber;

    /// <summary>
    /// Check if calibration is required
    /// If calibration is required, then perform calibration
    /// </summary>
    /// <returns>True if no calibration was required</returns>
    private bool ManageCalibration()
    {
        // Asks the instrument whether it is itself out of calibration; the status output is not
        // used.
        bool xZero = cmSdk.InstrumentNeedsCalibration(out var status, ComPort());

        // If ((no own calibration required) and (instrument not out of calibration))  
        if (!NeedsCalibration && !xZero)
        {
            // Nothing to do here
            return true;
        }

        // calibration
        CalibrateInternal();
        // Returns false even after a successful calibration, so the caller drops the current
        // measurement.
        return false;
    }

    /// <summary>
    /// These explicit members forward ISpectroDriver to the DriverBase members of the same name.
    /// </summary>
    string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;
    string ISpectroDriver.SupplierName => SupplierName;
    SpectrumBO ISpectroDriver.Spectrum { get => Spectrum; set => Spectrum = value; }
    void ISpectroDriver.SaveConfiguration() => SaveConfiguration();
    SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;
    event MeasureStatusEventHandler? ISpectroDriver.MeasureStatus { add => this.MeasureStatus += value; remove => this.MeasureStatus -= value; }
}
