/*
 * Drives a CM-23d through the CmSdk wrapper on one COM port taken from a one-row settings DataSet
 * that is loaded in the constructor. Readings come in two ways: Measure takes one on demand, and
 * after InitLocalTrigger a 400 ms timer polls for readings triggered on the instrument. Both paths
 * share measurementLock and run the same steps: align the specular mode, check whether calibration
 * is due, read the SCI and SCE spectra, then add them through AddSpectrum to SpectrumBo and the
 * sample history. The spectrum conditions are rebuilt from the configured specular mode and the
 * cached serial number whenever either one changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using Selratia.Biz.Datasets;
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
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using KonicaMinoltaCm26xxBase;
using Konicaminolta;
using KonicaMinoltaCmSdk;
using TextRes = KonicaMinoltaCm26xxBase.TextRes;

namespace KonicaMinoltaCM23d;

/// <summary>
/// Driver of the Konica Minolta CM-23d, built on DriverBase as the CM-25d driver is: it measures
/// SCI, SCE or both (400-700 nm in 10 nm steps) on demand or when triggered on the instrument,
/// runs the zero and white calibration and keeps the measured samples in the sample history. It
/// transfers no targets or samples stored on the instrument, so it offers only the local trigger
/// and the download of the measured history.
/// </summary>
public sealed class KonicaMinoltaCm23dSpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable,
                                                      ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync,
                                                      IHasSpectroDriverConfiguration
{
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.KonicaMinoltaCm23d;

    /// <summary>
    /// The SCI and SCE reading forms are the keys of every reading dictionary; GetSpectrum finds an
    /// entry by its DataType alone.
    /// </summary>
    private static readonly DataForm DataFormSci = new()
    {
        IrradiationDirection = IrradiationDirection.SSD_IRRADIATION_DIRECTION_NONE,
        DataType = DataType.DATA_SPEC_SCI
    };

    private static readonly DataForm DataFormSce = new()
    {
        IrradiationDirection = IrradiationDirection.SSD_IRRADIATION_DIRECTION_NONE,
        DataType = DataType.DATA_SPEC_SCE
    };

    /// <summary>
    /// The 24 h calibration interval is sent once per process, shared by all instances; it is
    /// retried on each connect until it succeeds.
    /// </summary>
    private static bool firstConnection = true;

    /// <summary>
    /// Replaced by a new instance in CreateDefaultConfiguration; the ConfigurationDS setter instead
    /// merges into the existing one.
    /// </summary>
    private DataSet configurationDs;
    private readonly ISpectrometerLogger logger;
    /// <summary>
    /// Holds the connection methods; reading, compatibility and plate-ID calls go through static
    /// CmSdk members instead.
    /// </summary>
    private readonly CmSdk cmSdk;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

    /// <summary>
    /// Held by Measure and by InitLocalTrigger's setup; OnPollTimer only tries to take it, so a
    /// tick never waits behind a manual measurement.
    /// </summary>
    private readonly object measurementLock = new();
    private System.Timers.Timer? pollTimer;
    private const int PollTimerInterval = 400;
    /// <summary>
    /// Set by GetInstrumentInfo; until then the spectrum conditions carry an empty serial number.
    /// </summary>
    private int? instrumentSerialNumber;

    /// <summary>
    /// The measuring area and UV cut-off the CM-25d driver records in its spectrum conditions.
    /// </summary>
    private const string MavString = "MAV";
    private const int UvCutOff = 400;

    /// <summary>
    /// Reported as the DownloadHistory capability value.
    /// </summary>
    private const int MaxTargetsSupportedByDevice = 1000;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    /// <summary>
    /// The logger is created before LoadConfiguration because loading logs, and the configuration
    /// is loaded before InitSpectrumConditions because that reads the SpecularComponent column.
    /// </summary>
    public KonicaMinoltaCm23dSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
    {
        logger = objectFactory.Create<ISpectrometerLogger>();
        logger.SetDriverId(MasterInstrumentType.InstrumentId);
        spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
        cmSdk = new CmSdk(logger);

        LoadConfiguration();
        InitSpectrumConditions();
    }

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    /// <summary>
    /// A fresh dictionary for each reading, so both slots start as null and any spectrum found
    /// afterwards came from that read.
    /// </summary>
    private static Dictionary<DataForm, SpecData?> CreateDataFormSpecData()
    {
        return new Dictionary<DataForm, SpecData?>
        {
            { DataFormSci, null },
            { DataFormSce, null }
        };
    }

    private void LoadConfiguration()
    {
        try
        {
            logger.LogDebug("Loading configuration.");
            // The settings file path depends on the driver ID, so each driver keeps its own file.
            var fileFullFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            configurationDs = CreateConfigurationDs();
            if (File.Exists(fileFullFileName))
            {
                logger.LogDebug("Loading configuration from file.");
                configurationDs.ReadXml(fileFullFileName);
            }

            // A missing file, or one with no Configuration row, leaves the table empty, and
            // defaults are created.
            if (configurationDs.Tables["Configuration"].Rows.Count < 1)
            {
                CreateDefaultConfiguration();
            }
        }
        catch (Exception ex)
        {
            // Any failure, such as malformed XML, discards what was read and falls back to a new
            // default dataset.
            logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
            CreateDefaultConfiguration();
        }
    }

    /// <summary>
    /// The settings file: one Configuration row (COM port, calibration interval and last
    /// calibration, specular component).
    /// </summary>
    private static DataSet CreateConfigurationDs()
    {
        var dataSet = new DataSet("Cm23dConfig") { Namespace = "http://tempuri.org/Cm23dConfig.xsd" };
        var configuration = dataSet.Tables.Add("Configuration");
        configuration.Columns.Add("ComPort", typeof(string));
        configuration.Columns.Add("CalibrationInterval", typeof(int));
        configuration.Columns.Add("LastCalTrans", typeof(DateTime));
        configuration.Columns.Add("SpecularComponent", typeof(int));
        return dataSet;
    }

    private void CreateDefaultConfiguration()
    {
        logger.LogDebug("Creating default configuration.");
        configurationDs = CreateConfigurationDs();
        // The values follow the column order: ComPort, CalibrationInterval, LastCalTrans,
        // SpecularComponent.
        configurationDs.Tables["Configuration"].Rows.Add(
            "Auto",
            CalibrationInterval.Default(),
            CalibrationDate.DefaultLastCalibrationDate(),
            MeasurementConditionScie.Default(MasterInstrumentType).Id);
    }

    /// <summary>
    /// Merged into the existing dataset, so holders of it keep the same instance; the spectrum
    /// conditions are rebuilt on every assignment.
    /// </summary>
    public DataSet ConfigurationDS
    {
        get => configurationDs;
        set
        {
            // DataSet does not overload ==, so this is a reference check: assigning the current
            // instance skips the Clear, which would otherwise empty it before merging it into
            // itself.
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

    /// <summary>
    /// A new panel is built on each access, over the driver's own dataset instance and for the
    /// CM-23d, so only the columns created in CreateConfigurationDs get lines.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl => new Cm26xxConfigurationControl(configurationDs, MasterInstrumentType);

    /// <summary>
    /// No picture of this model ships with the part, so the settings form shows none.
    /// </summary>
    public System.Drawing.Image? InstrumentImage => null;

    private void InitSpectrumConditions()
    {
        logger.LogDebug("Init spectrum conditions.");
        // Maps the configured SCI/SCE choice to the geometry and specular codes stored in the
        // condition row.
        ToColibriEnumsConverter.GetGeometryTypeAndSpecularComponent(SelectedMeasurementConditionScie(), out GeometryType geometryType, out SpecularType specularType);

        var spectrumFormat = SpectrumFormat.R4001031;
        // Cleared first so the table holds exactly one condition row after each rebuild.
        SpectrumConditions.Clear();
        SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(), "Reflectance", geometryType.Code, specularType.SpecularTypeCode,
            spectrumFormat.FirstValue, spectrumFormat.Step, spectrumFormat.ValuesCount, "nm", "absolute",
            (string)SpectrumOriginType.Measured, SupplierName, MasterInstrumentType.InstrumentId,
            instrumentSerialNumber.HasValue ? instrumentSerialNumber.ToString()! : string.Empty,
            string.Empty, MavString, UvCutOff, 2);
    }

    /// <summary>
    /// A null column gives the instrument default; an ID the lookup does not know is passed to
    /// FromIdOrDefault, which resolves it.
    /// </summary>
    private MeasurementConditionScie SelectedMeasurementConditionScie()
    {
        return ConfigurationRow.IsNull("SpecularComponent")
            ? MeasurementConditionScie.Default(MasterInstrumentType)
            : MeasurementConditionScie.FromIdOrDefault((int)ConfigurationRow["SpecularComponent"], MasterInstrumentType);
    }

    public bool InitLocalTrigger()
    {
        // Setup order: connect, read the instrument info (this caches the serial and rebuilds the
        // conditions), then, under the lock, clear old trigger data, align the specular mode,
        // switch trigger mode on and start polling.
        if (!Connect(out var errorMessage, ComPort))
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return false;
        }

        // The result is not checked; a null reply leaves the cached serial and the conditions
        // unchanged.
        GetInstrumentInfo();

        lock (measurementLock)
        {
            // Clears readings stored before polling starts, so the first tick does not add them as
            // new samples.
            cmSdk.DeleteTriggerData(ComPort);
            if (!ManageSpecularMode())
            {
                // If the specular mode cannot be read or set, trigger mode stays off and no timer
                // is created.
                return false;
            }

            cmSdk.SetTriggerMode(OnOff.ON, ComPort);

            CreatePollTimer();
            pollTimer!.Start();
        }

        return true;
    }

    public override void StopLocalTrigger()
    {
        // Only polling stops; nothing is sent to the instrument here.
        DeleteCurrentPollTimer();
    }

    public bool IsLocalTrigger() => true;

    private void CreatePollTimer()
    {
        // Any earlier timer is disposed first, so calling InitLocalTrigger twice still leaves a
        // single timer; the new timer is started by the caller.
        DeleteCurrentPollTimer();
        pollTimer = new System.Timers.Timer();
        pollTimer.Interval = PollTimerInterval;
        pollTimer.Elapsed += OnPollTimer;
    }

    private void DeleteCurrentPollTimer()
    {
        if (pollTimer == null)
        {
            return;
        }

        // The timer is unhooked and set to null, so the null-conditional Stop and Start calls in
        // OnPollTimer do nothing once polling has been stopped.
        pollTimer.Stop();
        pollTimer.Elapsed -= OnPollTimer;
        pollTimer.Dispose();
        pollTimer = null;
    }

    /// <summary>
    /// The timer is stopped while it runs so ticks never overlap. If a manual measurement holds the
    /// lock, this tick is skipped.
    /// </summary>
    private void OnPollTimer(object sender, ElapsedEventArgs e)
    {
        pollTimer?.Stop();

        // Non-blocking: when Measure holds the lock, the timer is restarted and the next tick
        // tries again.
        if (!Monitor.TryEnter(measurementLock))
        {
            pollTimer?.Start();
            return;
        }

        try
        {
            var hasNewData = IsThereData.NONE;
            // Both a failed query and a NONE reply end the tick; the outer finally still restarts
            // the timer and releases the lock.
            if (!cmSdk.IsThereTriggerData(ref hasNewData, ComPort) || hasNewData == IsThereData.NONE)
            {
                return;
            }

            var dataFormSpecData = CreateDataFormSpecData();
            // After a failed read the trigger data is kept, so the next tick finds it again and
            // retries the read.
            if (!CmSdk.TryToReadLatestData(out _, dataFormSpecData, ComPort))
            {
                return;
            }

            // Trigger data is cleared once read, so the same measurement is not added twice.
            cmSdk.DeleteTriggerData(ComPort);

            try
            {
                // Trigger mode is off while calibration may prompt the user.
                cmSdk.SetTriggerMode(OnOff.OFF, ComPort);
                // When calibration is due, ManageCalibration runs it and returns false, so this
                // triggered reading, already deleted from the device, is not added.
                if (ManageCalibration())
                {
                    AddSpectrum(dataFormSpecData);
                }
            }
            catch (Exception pollException)
            {
                logger.LogError(pollException, "Exception");
            }
            finally
            {
                // Trigger mode is switched back on even when calibration or AddSpectrum throws.
                cmSdk.SetTriggerMode(OnOff.ON, ComPort);
            }
        }
        catch (Exception exOuter)
        {
            logger.LogError(exOuter, "Exception");
        }
        finally
        {
            // Monitor.Exit is reached only after TryEnter succeeded, because the early return at
            // the top lies outside this try.
            pollTimer?.Start();
            Monitor.Exit(measurementLock);
        }
    }

    private bool Connect(out string errorMessage, int comPort)
    {
        // The connection result is returned whether or not the interval could be set; a failed
        // interval write only logs and is retried on the next connect.
        var result = cmSdk.Connect(out errorMessage, comPort);
        if (result && firstConnection)
        {
            if (cmSdk.SetCalibrationInterval(24, comPort))
            {
                firstConnection = false;
            }
            else
            {
                logger.LogDebug("Cannot SetCalibrationInterval on {0}", comPort);
            }
        }

        return result;
    }

    private void Disconnect(int comPort)
    {
        cmSdk.Disconnect(comPort);
    }

    /// <summary>
    /// The whole sequence runs under the lock, so poll ticks skip it. If calibration is due, the
    /// calibration runs instead and false is returned without a measurement, so the user has to
    /// measure again.
    /// </summary>
    public bool Measure()
    {
        lock (measurementLock)
        {
            logger.LogDebug("Measuring");
            if (!Connect(out var errorMessage, ComPort))
            {
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                return false;
            }

            if (!ManageSpecularMode() || !ManageCalibration())
            {
                return false;
            }

            if (!cmSdk.PerformMeasurement(out errorMessage, ComPort))
            {
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                return false;
            }

            var dataFormSpecData = CreateDataFormSpecData();
            if (!CmSdk.TryToReadLatestData(out errorMessage, dataFormSpecData, ComPort))
            {
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                return false;
            }

            return AddSpectrum(dataFormSpecData);
        }
    }

    private double[]? GetSpectrum(Dictionary<DataForm, SpecData?> dataFormSpecData, DataType dataType)
    {
        // A dictionary with no matching key gives a default pair whose Value is null, so a missing
        // or unread slot gives null rather than an exception.
        var specData = dataFormSpecData.FirstOrDefault(e => e.Key.DataType == dataType).Value;
        return specData == null ? null : ConvertSpectrum(specData.Spec);
    }

    /// <summary>
    /// Device values are percent and are scaled to fractions: 85.2 becomes 0.852.
    /// </summary>
    private double[] ConvertSpectrum(IEnumerable<double> spectrum)
    {
        // The raw percent values are logged before scaling, for comparison with the instrument
        // display.
        var values = new List<double>();
        var sb = new StringBuilder("Spectrum: ");
        foreach (var val in spectrum)
        {
            sb.Append(val).Append(';');
            values.Add(val / 100.0);
        }

        logger.LogDebug(sb.ToString());
        return values.ToArray();
    }

    /// <summary>
    /// When both are present, SCI is slot 1 and SCE slot 2; a lone spectrum goes into slot 1. Each
    /// measurement adds a real-sample row and is recorded in the sample history.
    /// </summary>
    private bool AddSpectrum(Dictionary<DataForm, SpecData?> dataFormSpecData)
    {
        var sci = GetSpectrum(dataFormSpecData, DataType.DATA_SPEC_SCI);
        // Null and zero-length arrays both count as absent.
        var hasSci = sci is { Length: > 0 };
        var sce = GetSpectrum(dataFormSpecData, DataType.DATA_SPEC_SCE);
        var hasSce = sce is { Length: > 0 };

        // A second spectrum object receives the same data and is handed to SetOverWhiteSpectrum
        // together with the new sample row.
        var emptySpectrum = new SpectrumBO();

        // Both objects get the current conditions (geometry, format, serial) before data is added,
        // so the samples carry the settings in force at measurement time.
        CopySpectrumConditionsToSpectrum(SpectrumBo);
        CopySpectrumConditionsToSpectrum(emptySpectrum);

        // Holds the slot-1 row; its OID becomes the sample OID, which links the sample to its
        // spectrum.
        SpectrumDS.SpectrumRow? spectrum;
        if (hasSci && hasSce)
        {
            spectrum = SpectrumBo.AddSpectrum(sci!, 1);
            emptySpectrum.AddSpectrum(sci!, 1);
            SpectrumBo.AddSpectrum(sce!, 2);
            emptySpectrum.AddSpectrum(sce!, 2);
        }
        else if (hasSci)
        {
            spectrum = SpectrumBo.AddSpectrum(sci!, 1);
            emptySpectrum.AddSpectrum(sci!, 1);
        }
        else if (hasSce)
        {
            spectrum = SpectrumBo.AddSpectrum(sce!, 1);
            emptySpectrum.AddSpectrum(sce!, 1);
        }
        else
        {
            logger.LogError("no sci or sce spectrum found");
            return false;
        }

        // The sample set is created on the first measurement and then reused, so each measurement
        // appends a row to it.
        SpectrumBo.SampleBO ??= new SampleBO();
        var sampleRow = SpectrumBo.SampleBO.AddEmptyRealSampleRow();
        // If AddSpectrum returns no row, the sample keeps the OID its new row already has.
        if (spectrum != null)
        {
            sampleRow.Sample_OID = spectrum.Spectrum_OID;
        }

        SpectrumBo.SampleBO.SetOverWhiteSpectrum(emptySpectrum, sampleRow);
        SpectrumBo.SetVisibilityAndFireChangedEvent();

        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.DataArrived);

        // The same SpectrumBo is recorded, and DownloadSamples later returns the history's
        // SampleBo.
        SampleHistory.Instance.Add(SpectrumBo);
        return true;
    }

    /// <summary>
    /// The device is written only when its specular mode differs from the configuration.
    /// </summary>
    private bool ManageSpecularMode()
    {
        // The current mode is read first, so an unchanged mode causes no write.
        if (!cmSdk.GetSpecularComponent(out var errorMessage, out var currentMeasCondScie, ComPort))
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return false;
        }

        var measCondScie = SelectedMeasurementConditionScie().MeasCondScie;
        if (measCondScie != currentMeasCondScie &&
            !cmSdk.SetSpecularComponent(out errorMessage, measCondScie, ComPort))
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Calibrates whenever asked, whether or not NeedsCalibration is true. The specular-mode result
    /// is ignored; a failure there has already shown its message, and calibration still goes ahead.
    /// </summary>
    public void Calibrate()
    {
        if (!Connect(out var errorMessage, ComPort))
        {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return;
        }

        ManageSpecularMode();

        CalibrateInternal();
    }

    /// <summary>
    /// Compatibility prompt, then zero calibration, then white calibration. Cancel or failure at
    /// any step stops without recording a calibration date.
    /// </summary>
    private void CalibrateInternal()
    {
        var message = string.Empty;
        // Thanks to &&, the question appears only when the instrument is reported incompatible;
        // answering OK calibrates anyway. GetInstrumentInfo also refreshes the serial and saves
        // the configuration.
        if (!CmSdk.CheckInstrumentCompatibility(GetInstrumentInfo(), MasterInstrumentType, ref message) &&
            spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, SpectroLiteralsResx.Calibration)
            == SpectroMessageBoxHelperDialogResult.Cancel)
        {
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
            return;
        }

        if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.PerformZeroCalibration, SpectroLiteralsResx.Calibration)
            == SpectroMessageBoxHelperDialogResult.Cancel)
        {
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
            return;
        }

        // Lets Windows process pending messages, so the form repaints after the dialog closes and
        // before the blocking SDK call.
        System.Windows.Forms.Application.DoEvents();
        if (!cmSdk.PerformZeroCalibration(ComPort))
        {
            spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
            return;
        }

        // The plate ID is inserted into the white-calibration prompt through its format
        // placeholder.
        var calibrationPlateId = CmSdk.CalibrationPlateId(MasterInstrumentType, ComPort);
        if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(string.Format(TextRes.PerformWhiteCalibration, calibrationPlateId), SpectroLiteralsResx.Calibration)
            == SpectroMessageBoxHelperDialogResult.Cancel)
        {
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
            return;
        }

        System.Windows.Forms.Application.DoEvents();
        if (!cmSdk.PerformWhiteCalibration(ComPort))
        {
            spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
            return;
        }

        spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationComplete, SpectroLiteralsResx.Information);
        // The calibration time is saved only after the white calibration succeeds.
        ConfigurationRow["LastCalTrans"] = CalibrationDate.UtcNow();
        // The row is marked unchanged before SaveConfiguration is called.
        ConfigurationRow.AcceptChanges();
        SaveConfiguration();
    }

    /// <summary>
    /// True means the caller may go on measuring. False means a calibration was due and has just
    /// been run interactively, whether it succeeded or not; the caller then drops the current
    /// measurement.
    /// </summary>
    private bool ManageCalibration()
    {
        if (!NeedsCalibration)
        {
            return true;
        }

        CalibrateInternal();
        return false;
    }

    /// <summary>
    /// Always disconnects on exit, even after a successful check.
    /// </summary>
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
        try
        {
            if (!Connect(out message, ComPort))
            {
                return false;
            }

            // A connection that gives no instrument info counts as failed.
            var instrumentInfo = GetInstrumentInfo();
            if (instrumentInfo == null)
            {
                message = SpectroLiteralsResx.CannotConnect;
                return false;
            }

            // Only the version output is used; the call's result is not checked.
            cmSdk.GetSdkVersion(out var sdkVersion);
            message = string.Format(TextRes.CheckConnectionSuccessMessage, instrumentInfo.Name,
                instrumentInfo.SerialNum, instrumentInfo.Version, sdkVersion,
                CmSdk.CalibrationPlateId(MasterInstrumentType, ComPort));

            var incompatibilityMessage = string.Empty;
            // An incompatible instrument still returns true; the warning is put in front of the
            // success text.
            if (!CmSdk.CheckInstrumentCompatibility(instrumentInfo, MasterInstrumentType, ref incompatibilityMessage))
            {
                message = incompatibilityMessage + Environment.NewLine + message;
            }
        }
        catch (Exception e)
        {
            logger.LogError(e, "Exception");
            message = SpectroLiteralsResx.CannotConnect;
            return false;
        }
        finally
        {
            // Runs on every exit, including a failed Connect and the early returns inside the try.
            Disconnect(ComPort);
        }

        return true;
    }

    private InstrumentInfo? GetInstrumentInfo()
    {
        // A null reply leaves the cached serial, the conditions and the file untouched.
        var instrumentInfo = cmSdk.GetInstrumentInfo(ComPort);
        if (instrumentInfo == null)
        {
            return null;
        }

        // Once the serial is cached, SerialNumber no longer connects, and the conditions are
        // rebuilt so they carry it.
        instrumentSerialNumber = instrumentInfo.SerialNum;
        InitSpectrumConditions();
        SaveConfiguration();
        return instrumentInfo;
    }

    public void Dispose()
    {
        // Polling is stopped before the port is disconnected.
        DeleteCurrentPollTimer();
        Disconnect(ComPort);
    }

    /// <summary>
    /// The local trigger and the download of the samples measured in this session.
    /// </summary>
    public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
    {
        // LocalTrigger has no value; DownloadHistory carries the limit of 1000.
        return new Dictionary<DeviceCapability, object>
        {
            { DeviceCapability.LocalTrigger, null! },
            { DeviceCapability.DownloadHistory, MaxTargetsSupportedByDevice },
        };
    }

    /// <summary>
    /// The measured history has no folders.
    /// </summary>
    public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
    {
        return null!;
    }

    public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
    {
        // Target folders come back as an empty folder, whereas GetSamplesFolder gives null.
        return new FolderBO();
    }

    /// <summary>
    /// Only the measured history can be downloaded; any other kind gives an empty sample set.
    /// </summary>
    public SampleBO DownloadSamples(DeviceCapability deviceCapability, Guid folderId, bool clearAfterDownload,
        string name, CancellationToken cancellationToken = default)
    {
        // Colour values and previews are calculated on the set that is returned, including on the
        // empty set given for other capabilities.
        var sampleBo = deviceCapability == DeviceCapability.DownloadHistory
            ? SampleHistory.Instance.SampleBo
            : new SampleBO();
        sampleBo.CalculateLabAndColorPreview();
        return sampleBo;
    }

    /// <summary>
    /// The driver lists no groups on the instrument, so none can be renamed.
    /// </summary>
    public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
        CancellationToken cancellationToken = default)
    {
        // On this false result the name is reported as unchanged.
        newNameOnDevice = oldName;
        return false;
    }

    /// <summary>
    /// The driver uploads no standards to the instrument.
    /// </summary>
    public int UploadSamples(SampleBO sampleBo, DeviceCapability deviceCapability, bool clearBeforeDownload,
        CancellationToken cancellationToken = default)
    {
        // The count of uploaded samples is always 0.
        return 0;
    }

    /// <summary>
    /// Assumes row 0 exists; loading and the default path both create it.
    /// </summary>
    private DataRow ConfigurationRow => configurationDs.Tables["Configuration"].Rows[0];

    /// <summary>
    /// "Auto" or null gives port 0; otherwise the "COM" prefix is stripped, e.g. "COM4" gives 4.
    /// </summary>
    private int ComPort
    {
        get
        {
            var strPort = ConfigurationRow.IsNull("ComPort") ? "Auto" : (string)ConfigurationRow["ComPort"];
            var port = 0;
            if (strPort != "Auto")
            {
                // The first three characters are skipped; text that does not parse, such as
                // "COMx", leaves 0, the same value as "Auto".
                int.TryParse(strPort.Substring(3), out port);
            }

            return port;
        }
    }

    /// <summary>
    /// Both columns are cast directly, so neither may be null; the default row fills both.
    /// </summary>
    public bool NeedsCalibration =>
        CalibrationDate.NeedsCalibration((DateTime)ConfigurationRow["LastCalTrans"], (int)ConfigurationRow["CalibrationInterval"]);

    /// <summary>
    /// A connection is made only when no serial number is cached yet.
    /// </summary>
    public override string SerialNumber
    {
        get
        {
            // The cached value is set by any earlier GetInstrumentInfo, for example one from
            // CheckConnection or InitLocalTrigger.
            if (instrumentSerialNumber != null)
            {
                return instrumentSerialNumber.ToString()!;
            }

            try
            {
                // A failed connect gives null and a missing info reply gives an empty string. A
                // successful read caches the serial, so later calls return without connecting.
                // Only this uncached path disconnects afterwards.
                return !Connect(out _, ComPort) ? null! : GetInstrumentInfo()?.SerialNum.ToString() ?? string.Empty;
            }
            finally
            {
                Disconnect(ComPort);
            }
        }
    }
}
