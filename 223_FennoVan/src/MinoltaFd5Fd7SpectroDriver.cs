/*
 * Drives an FD-5 or FD-7 spectrometer through an Fd75Wrapper. It loads or creates an XML
 * configuration, derives spectrum conditions from it, opens and configures the device on demand,
 * and turns device readings into spectra on the shared SpectrumBo. A measurement starts either
 * from Measure or from a 100 ms timer that polls the device buttons, and the busy flag keeps the
 * two paths from overlapping. Calls into the wrapper are taken under fd75Lock, and the timer
 * reference is guarded by pollTimerLock. Device errors with certain codes tear the connection down
 * through Dispose, and generic errors also retry initialization up to five times in a row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;


using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using FennoVan.Model;
using ConfigurationControlBase = Selratia.Spectrometer.Windows.OnTheWayOut.UI.ConfigurationControlBase;
using FennoVan;
using Timer = System.Timers.Timer;

namespace FennoVan;

/// <summary>
/// Driver for Konica Minolta FD5 and FD7
/// </summary>
public sealed class MinoltaFd5Fd7SpectroDriver : DriverBase, ISpectroDriverV2, IScanCapableDriver, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync,
    ISpectroDriverNeedsCalibrationSync
{
    /// <summary>
    /// Passed to the logger as the driver id and returned to the base class through
    /// DriverMasterInstrumentType.
    /// </summary>
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_FD5_7;
    private readonly ISpectrometerLogger logger;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
    /// <summary>
    /// Serializes calls into the wrapper, because the timer thread and calls from the UI can both
    /// reach the device.
    /// </summary>
    private readonly object fd75Lock = new();
    /// <summary>
    /// Guards replacing, enabling and disposing pollTimer, which happen from both the timer thread
    /// and callers of the public methods.
    /// </summary>
    private readonly object pollTimerLock = new();
    /// <summary>
    /// Set for the whole run of PerformMeasurement. While it is set, a second measurement request
    /// returns false and the poll handler skips its tick.
    /// </summary>
    private bool busy;
    /// <summary>
    /// Volatile because Elapsed runs on thread-pool threads. It drops ticks that arrive while a
    /// previous tick is still handling a key press.
    /// </summary>
    private volatile bool pollTimerBusy;
    /// <summary>
    /// Counts DI_ERROR reinitialization attempts made by HandleDeviceNotExists. A successful
    /// InitLocalTrigger resets it to zero.
    /// </summary>
    private volatile int countRetryInitInstrumentAfterError;
    private FennoVanConfigDS configurationDs;
    private Timer pollTimer = new();
    private DEVID deviceInfo;
    /// <summary>
    /// Null while there is no connection. PerformInitInstrument creates it lazily, and Dispose or a
    /// fully failed InitInstrument sets it back to null.
    /// </summary>
    private Fd75Wrapper? fd75;
    private const int PolltimerInterval = 100;
    /// <summary>
    /// While true, PerformInitInstrument only logs its errors and shows no message box.
    /// InitInstrument and CheckConnection2 raise it around their retries.
    /// </summary>
    private bool suppressErrorMessage;
    /// <summary>
    /// Text of the most recent initialization failure. CheckConnection2 returns it, and
    /// InitInstrument shows it once every retry has failed.
    /// </summary>
    private string lastErrorText = "";
    /// <summary>
    /// Created by InitSpectrumConditions, so it exists from construction on. UpdateSerialNumber
    /// copies the device serial into it.
    /// </summary>
    private SpectrumConditionsDS.SpectrumConditionsRow? scRow;
    /// <summary>
    /// Holds the most recently handed-out control, which is told the outcome of calibrations and
    /// connection checks.
    /// </summary>
    private ConfigurationControl? configurationControl;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;
    
    public MinoltaFd5Fd7SpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
    {
        // The logger and message box helper come from the injected factory. Both must exist before
        // InitDriver runs, because its failure paths log.
        logger = objectFactory.Create<ISpectrometerLogger>();
        logger.SetDriverId(MasterInstrumentType.InstrumentId);
        spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
        InitDriver();
    }
        
    public override string DriverDisplayName => DisplayName;
    public static string DisplayName => MasterInstrumentType.DisplayName;

    public DataSet ConfigurationDS
    {
        get => configurationDs;
        set
        {
            // Neues Datenset, das zwar die gleichen Strukturen hat, aber nicht das ganze direkt übernimmt
            if (!ReferenceEquals(configurationDs, value))
            {
                // A dataset that is the same object is skipped, since Clear would empty the source
                // before Merge could copy from it. Merging into the existing object keeps a
                // ConfigurationControl built on configurationDs seeing the new values.
                configurationDs.Clear();
                configurationDs.Merge(value);
            }

            // Rebuilds the spectrum conditions so that filter, wavelength range and serial follow
            // the new settings.
            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Initialisiert... den Treiber
    /// </summary>
    private void InitDriver()
    {
        try // Lade zuerst die Konfigurationsdatei - diese könnte korrupt sein (obwohl unwahrscheinlich)
        {
            // A file that exists but fails to parse lands in the catch below and is replaced by
            // defaults in memory only.
            var fullFilename = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(fullFilename))
            {
                configurationDs = new FennoVanConfigDS();
                configurationDs.ReadXml(fullFilename);
            }
            else
            {
                CreateDefaultConfiguration();
            }
        }
        catch (Exception ex)
        {
            logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);

            CreateDefaultConfiguration();
        }

        try
        {
            // Index 0 throws when the table has no row, and the catch handles that like a missing
            // required column. Either way, later code can rely on Configuration[0] existing.
            var configurationRow = configurationDs.Configuration[0];
            if (configurationRow.IsInstrumentSerialNumberNull() ||
                configurationRow.IsLastCalibrationDateNull() ||
                configurationRow.IsCalibrationIntervalNull() ||
                configurationRow.IsNumberOfWaveLengthsNull())
            {
                CreateDefaultConfiguration();
            }
        }
        catch
        {
            CreateDefaultConfiguration();
        }

        // The device is not opened here. The first call that needs it goes through InitInstrument.
        IsInitialized = false;
        
        // Fills SpectrumConditionsBo and scRow from the loaded configuration.
        InitSpectrumConditions();
    }
        
    public ConfigurationControlBase ConfigurationControl
    {
        get
        {
            // Every read builds a new control and replaces the stored one, so only the most recent
            // control receives PostCheckConnection.
            configurationControl = new ConfigurationControl(configurationDs);
            return configurationControl;
        }
    }

    // ISpectroDriverNeedsCalibration_______________________________________________________________________________
    public bool NeedsCalibration
    {
        get
        {
            var configurationRow = configurationDs.Configuration[0];
            var calibInterval = configurationRow.CalibrationInterval;
            // For example, a last calibration at 08:00 UTC with an interval of 12 becomes due
            // after 20:00 UTC. The DateTime.MinValue written after a failed calibration makes this
            // true at once.
            return configurationRow.LastCalibrationDate.AddHours(calibInterval) < DateTime.UtcNow;
        }
    }


    /// <summary>
    /// Führt die Kalibrierung des FD5/FD7 durch.
    /// </summary>
    public void Calibrate()
    {
        // Success returns early. Every exception falls through to the failure tail at the end,
        // while a Cancel answer returns without touching the calibration date.
        var configurationRow = configurationDs.Configuration[0];
        try
        {
            if (!IsInitialized)
            {
                // This can block for several seconds, because InitInstrument retries with
                // one-second pauses.
                InitInstrument();
                if (!IsInitialized)
                    return;
            }

            // Polarized measurement needs a polarization zero calibration before the white
            // calibration. The user confirms the dialog and then presses a device key.
            if (configurationRow.MeasurementIlluminant == (int) MeasIlluminants.M3)
            {
                var captionZero = TextRes.CAPTION_CALIBRATE_POLARIZATION_ZERO;
                var messageZero = TextRes.MESSAGE_CALIBRATE_POLARIZATION_ZERO;
                    
                if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(messageZero, captionZero))
                    return;
                WaitForKeyPressed();
                lock (fd75Lock)
                {
                    fd75!.DoPolarizationCalib();
                }
            }

            var caption = TextRes.CAPTION_CALIBRATE_WHITE;
            var messageCalibWhitePol = TextRes.MESSAGE_CALIBRATE_WHITE_POL;
            var messageWhite = configurationRow.MeasurementIlluminant == (int)MeasIlluminants.M3
                ? messageCalibWhitePol
                : TextRes.MESSAGE_CALIBRATE_WHITE_NO_POL;
            if (SpectroMessageBoxHelperDialogResult.Cancel == spectroMessageBoxHelper.OkCancelQuestionWithCaption(messageWhite, caption))
                return;
            WaitForKeyPressed();
            lock (fd75Lock)
            {
                // Runs wavelength-shift, zero and white calibration in one device call.
                fd75!.DoCalibration(DI_CAL_TYPES.DI_CAL_WLSHIFT | DI_CAL_TYPES.DI_CAL_ZERO_RAD |
                                     DI_CAL_TYPES.DI_CAL_WHITE);
            }

            spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.CAPTION_CALIBRATE_WHITE);
            // Stored in UTC because NeedsCalibration compares against DateTime.UtcNow.
            configurationRow.LastCalibrationDate = DateTime.UtcNow;
            configurationControl?.PostCheckConnection(true);
            return;
        }
        catch (Fd75Exception fd75Ex)
        {
            logger.LogError(fd75Ex, fd75Ex.Message);
            spectroMessageBoxHelper.ErrorWithCaption(fd75Ex.Message, TextRes.FD75_ERRORMESSAGE);
            HandleDeviceNotExists(fd75Ex);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, ex.Message);
            spectroMessageBoxHelper.ErrorWithCaption(ex.Message, TextRes.CAPTION_COMMUNICATION_ERROR);
        }

        // Reached only through a catch. Writing DateTime.MinValue makes NeedsCalibration true, so
        // PerformMeasurement refuses to measure until a calibration succeeds.
        spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_IN_CALIBRATION, TextRes.CAPTION_CALIBRATE_WHITE);
        configurationRow.LastCalibrationDate = DateTime.MinValue;
        configurationControl?.PostCheckConnection(false);
    }

    /// <summary>
    /// Reacts to lost-device, communication and generic errors by closing the connection. Other
    /// codes are left to the caller's message.
    /// </summary>
    private void HandleDeviceNotExists(Fd75Exception fd75Ex)
    {
        if (fd75Ex.ErrorCode == DI_ERROR_TYPES.DI_ERR_DEVICE_NOT_EXIST || fd75Ex.ErrorCode == DI_ERROR_TYPES.DI_ERR_COMMUNICATE ||
            fd75Ex.ErrorCode == DI_ERROR_TYPES.DI_ERROR)
        {
            // Dispose also removes the poll timer, so button polling stops until InitLocalTrigger
            // runs again.
            Dispose();
            // Only generic errors retry. Each retry raises the counter and calls InitLocalTrigger,
            // which resets it to zero on success. After five failures in a row this path no longer
            // retries.
            if (fd75Ex.ErrorCode == DI_ERROR_TYPES.DI_ERROR && countRetryInitInstrumentAfterError < 5)
            {
                countRetryInitInstrumentAfterError++;
                InitLocalTrigger();
            }
        }
    }

    /// <summary>
    /// Blocks the caller, polling every 100 ms, until either of the first two key entries is
    /// nonzero. It also returns once GetButtonStatus yields null, which means no wrapper or a
    /// device error.
    /// </summary>
    private void WaitForKeyPressed()
    {
        KEYSTATUS[]? keyStatus;
        do
        {
            keyStatus = GetButtonStatus();
            Thread.Sleep(PolltimerInterval);
        } while (keyStatus != null && keyStatus[1] == 0 && keyStatus[0] == 0);
    }

    /// <summary>
    /// Ensures the instrument is open before polling starts. If initialization fails, no timer is
    /// created and false is returned.
    /// </summary>
    public bool InitLocalTrigger()
    {
        if (!IsInitialized)
        {
            InitInstrument();
            if (!IsInitialized)
                return false;
        }

        InitPollTimer();
        countRetryInitInstrumentAfterError = 0;
        return true;
    }

    // Alle 100 ms prüfen ob eine Taste gedrückt wurde
    private void InitPollTimer()
    {
        // Disposing the old timer first ensures only one timer can invoke PollTimer_Elapsed.
        DisposePollTimer();
        lock (pollTimerLock)
        {
            pollTimer = new Timer
            {
                Interval = PolltimerInterval
            };
            pollTimer.Elapsed += PollTimer_Elapsed;
            pollTimer.Enabled = true;
        }
    }

    /// <summary>
    /// Caches deviceInfo, which CheckConnection2 later formats, and writes the serial in invariant
    /// culture to both the configuration row and scRow. Device errors are handled here, so
    /// PerformInitInstrument continues after them.
    /// </summary>
    private void UpdateSerialNumber()
    {
        try
        {
            lock (fd75Lock)
            {
                deviceInfo = fd75!.GetDevInfo();
            }

            configurationDs.Configuration[0].InstrumentSerialNumber = deviceInfo.Serial.ToString(CultureInfo.InvariantCulture);
            scRow!.InstrumentSerialNumber = deviceInfo.Serial.ToString(CultureInfo.InvariantCulture);
        }
        catch (Fd75Exception fd75Ex)
        {
            logger.LogError(fd75Ex, fd75Ex.Message);
            HandleDeviceNotExists(fd75Ex);
        }
    }
        
    /// <summary>
    /// Returns null when there is no wrapper or the read throws. Callers treat null as a lost
    /// device.
    /// </summary>
    private KEYSTATUS[]? GetButtonStatus()
    {
        var keyStatus = (KEYSTATUS[]?)null;
        try
        {
            lock (fd75Lock)
            {
                if (fd75 != null)
                {
                    keyStatus = fd75.GetButtonStatus();
                }
            }
        }
        catch (Fd75Exception fd75Ex)
        {
            logger.LogError(fd75Ex, fd75Ex.Message);
            HandleDeviceNotExists(fd75Ex);
        }

        return keyStatus;
    }


    // Schaut ob eine Taste gedrückt ist und führt die Messung durch
    private void PollTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        // Handles one timer tick. It stops the timer, reads the keys, measures on a press, waits
        // for release, and then either re-enables the timer or disposes everything in finally.
        if (pollTimerBusy) return;

        pollTimerBusy = true;
        var keyStatus = (KEYSTATUS[]?)null;
        // A measurement started through Measure is running, so the tick does nothing.
        if (busy)
        {
            pollTimerBusy = false;
            return;
        }
        try
        {
            // Stopped during handling so that the wait for key release raises no further ticks.
            // The finally block decides whether to restart it.
            StopLocalTrigger();
            try
            {
                keyStatus = GetButtonStatus();
                if (keyStatus == null) return;

                // Either the measurement button or the detect key starts a measurement.
                if (keyStatus[(int)KEY_TYPES.KEY_MEAS_BUTTON] == KEYSTATUS.KEY_STATE_ON || keyStatus[(int)KEY_TYPES.KEY_DETECT_KEY] == KEYSTATUS.KEY_STATE_ON)
                {
                    // On a failed measurement keyStatus is not null, so finally re-enables polling
                    // if the instrument is still initialized.
                    if (!PerformMeasurement()) return;

                    // Waits until both keys are released, so holding a key produces one
                    // measurement. The handler sleeps only between non-null readings.
                    while (keyStatus == null ||
                           keyStatus[(int)KEY_TYPES.KEY_MEAS_BUTTON] == KEYSTATUS.KEY_STATE_ON ||
                           keyStatus[(int)KEY_TYPES.KEY_DETECT_KEY] == KEYSTATUS.KEY_STATE_ON)
                    {
                        if (keyStatus != null)
                            Thread.Sleep(PolltimerInterval);
                        keyStatus = GetButtonStatus();
                    }
                }
            }
            catch (Fd75Exception fd75Ex)
            {
                logger.LogError(fd75Ex, fd75Ex.Message);
                spectroMessageBoxHelper.ErrorWithCaption(fd75Ex.Message, TextRes.FD75_ERRORMESSAGE);
                HandleDeviceNotExists(fd75Ex);
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex, ex.Message);
        }
        finally
        {
            // With keyStatus null, Dispose removes the timer, and polling stays off until
            // InitLocalTrigger runs. The timer is re-enabled only while the instrument is still
            // initialized, which a device error may have ended.
            if (keyStatus == null)
                Dispose(); // Gleich die ganze Geschichte neu initialisieren, funktioniert gelegentlich nicht beim ersten Mal 
            else if (IsInitialized)
                EnableLocalTrigger();
            pollTimerBusy = false;
        }
    }

    public bool IsLocalTrigger()
    {
        // Reports that this driver always uses the device's own trigger.
        return true;
    }

    public void StopLocalTrigger()
    {
        // Pauses the timer without disposing it. pollTimer is null after DisposePollTimer, hence
        // the check.
        lock (pollTimerLock)
        {
            if (pollTimer != null)
                pollTimer.Enabled = false;
        }
    }

    // Da im PollTimer der Timer deaktiviert wird (damit er nicht zweimal gleichzeitig aufgerufen wird), muss er wieder aktiviert werden
    private void EnableLocalTrigger()
    {
        lock (pollTimerLock)
        {
            if (pollTimer != null)
                pollTimer.Enabled = true;
        }
    }

    private void NotCalibratedError()
    {
        spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_NOT_CALIBRATED, SpectroLiteralsResx.ERROR);
    }


    /// <summary>
    /// Führt die Messung durch.
    /// </summary>
    public bool Measure()
    {
        // In scanning mode, measurements come only from the device button through the poll
        // handler, so a remote request is refused.
        if (ConfigurationRow.ScanningMode)
        {
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.ScanningModeRemoteTrigger, SpectroLiteralsResx.ERROR);
            return false;
        }

        return PerformMeasurement();
    }


    private bool PerformMeasurement()
    {
        // Rejects a second measurement while one runs. Busy is cleared in finally on every path,
        // including the early returns.
        if (busy) return false;

        try
        {
            busy = true;
            // Checked before the device is touched, so an overdue calibration blocks measuring
            // even when no device is connected.
            if (NeedsCalibration)
            {
                NotCalibratedError();
                return false;
            }

            if (!IsInitialized)
            {
                InitInstrument();
                if (!IsInitialized)
                    return false;
            }

            try
            {
                lock (fd75Lock)
                {
                    fd75!.DoMeasurement();
                }

                // Reads every sample of this measurement into SpectrumBo before the result is
                // added to SampleHistory, which DownloadHistory later returns.
                ExtractSpectrum();
                SampleHistory.Instance.Add(SpectrumBo);
                return true;
            }
            catch (Fd75Exception fd75Ex)
            {
                logger.LogError(fd75Ex, fd75Ex.Message);
                spectroMessageBoxHelper.ErrorWithCaption(fd75Ex.Message, TextRes.FD75_ERRORMESSAGE);
                HandleDeviceNotExists(fd75Ex);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, ex.Message);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TRANSMITTING_DATA, SpectroLiteralsResx.ERROR);
            }
            // Reached after either catch, so any device or transfer error reports false to Measure
            // or the poll handler.
            return false;
        }
        finally
        {
            busy = false;
        }
    }

    /// <summary>
    /// Shortcut to the single configuration row that InitDriver guarantees.
    /// </summary>
    private FennoVanConfigDS.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];
        
    public Image? InstrumentImage
    {
        get
        {
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream($"{typeof(MinoltaFd5Fd7SpectroDriver).Namespace}.FD5_7.jpg");
            // Copies into a new Bitmap because an image from Image.FromStream depends on its
            // stream, which the using declaration closes.
            return stream == null ? null : new Bitmap(Image.FromStream(stream));
        }
    }
    public void Dispose()
    {
        // Stops polling, marks the driver uninitialized and releases the wrapper. The next
        // measurement or connection check therefore reinitializes from scratch.
        DisposePollTimer();
        IsInitialized = false;
        lock (fd75Lock)
        {
            if (fd75 != null)
            {
                try
                {
                    fd75.Dispose();
                }
                catch (Fd75Exception fd75Ex)
                {
                    logger.LogError(fd75Ex, fd75Ex.Message);
                    spectroMessageBoxHelper.ErrorWithCaption(fd75Ex.Message, TextRes.FD75_ERRORMESSAGE);
                }
                finally
                {
                    // Set to null even when the wrapper's Dispose throws, so PerformInitInstrument
                    // always builds a fresh wrapper afterwards.
                    fd75 = null;
                }
            }
        }
    }

    private void DisposePollTimer()
    {
        lock (pollTimerLock)
        {
            if (pollTimer != null)
            {
                // Detaching the handler before stopping keeps later Elapsed events from reaching
                // PollTimer_Elapsed.
                pollTimer.Elapsed -= PollTimer_Elapsed;
                pollTimer.Enabled = false;
                pollTimer.Stop();
                pollTimer.Dispose();
                pollTimer.Close();
                // The null reference is why StopLocalTrigger and EnableLocalTrigger check for
                // null.
                pollTimer = null!;
            }
        }
    }

    // ISpectroDriverConnectSync_______________________________________________________________________________
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
        // Forwards the result to the most recent configuration control so that it can show the
        // connection state.
        var success = CheckConnection2(out message);
        configurationControl?.PostCheckConnection(success);
        return success;
    }
    private bool CheckConnection2(out string message)
    {
        // Message boxes stay off during initialization, and a failure is reported through the
        // returned text instead.
        suppressErrorMessage = true;
        if (!IsInitialized)
        {
            InitInstrument();
            if (!IsInitialized)
            {
                message = lastErrorText;
                return false;
            }
        }

        var sb = new StringBuilder();
        sb.Append(TextRes.MESSAGE_CONNECTED);
        sb.Append("\n\n");
        sb.Append(TextRes.MODEL);
        sb.Append(": ");
        // A variation of 100 is shown as FD-7 and 200 as FD-5. Any other value is shown as a
        // question mark.
        switch (deviceInfo.Variation)
        {
            case 100:
                sb.Append("FD-7\n");
                break;
            case 200:
                sb.Append("FD-5\n");
                break;
            default:
                sb.Append("?\n");
                break;
        }
        sb.Append(TextRes.MESSAGE_SERIAL_NUMBER);
        sb.Append(": ");
        sb.Append(deviceInfo.Serial);
        sb.Append("\n");
        sb.Append(TextRes.FIRMWARE);
        sb.Append(": ");
        // Firmware is shown as major dot minor, so major 1 and minor 2 give "1.2".
        sb.Append(deviceInfo.Main_Firmware.Major);
        sb.Append(".");
        sb.Append(deviceInfo.Main_Firmware.Minor);
        sb.Append("\n");
        sb.Append(TextRes.WHITE_TILE_NUMBER);
        sb.Append(": ");
        sb.Append(deviceInfo.WhiteRefNo);
        sb.Append("\n");
        sb.Append(TextRes.AMBIENT_LIEGHT_ADAPTER_NUMBER);
        sb.Append(": ");
        sb.Append(deviceInfo.Illuminator);
        sb.Append("\n");
        sb.Append(TextRes.POL_FILETR_NUMBER);
        sb.Append(": ");
        sb.Append(deviceInfo.PolFilter);
        sb.Append("\n");
        sb.Append(TextRes.FACTORY_CALIBRATION);
        sb.Append(": ");
        var factoryDate =
            new DateTime((int)deviceInfo.FactoryDate.Year, (int)deviceInfo.FactoryDate.Month, (int)deviceInfo.FactoryDate.Day);
        // Uses the short date pattern of the current culture.
        var dateString = factoryDate.ToString("d", CultureInfo.CurrentCulture.DateTimeFormat);
        sb.Append(dateString);
        sb.Append("\n");
        message = sb.ToString();
        suppressErrorMessage = false;
        return true;
    }
        
    // SpectrumConditionsBO_______________________________________________________________________________
    private void InitSpectrumConditions()
    {
        // Rebuilds the conditions from the first configuration row. Stored illuminant values 1 to
        // 4 map to M1, M2, M3 and UserIllumination, and anything else maps to M0.
        var configurationRow = configurationDs.Configuration[0];
        var filter = configurationRow.MeasurementIlluminant switch
        {
            1 => FilterType.M1,
            2 => FilterType.M2,
            3 => FilterType.M3,
            4 => FilterType.UserIllumination,
            _ => FilterType.M0
        };
        // Cleared first so that only one conditions row exists and scRow points at it.
        SpectrumConditionsBo.Clear();
        // The start wavelength depends on the point count at a 10 nm step. For example, 31 points
        // start at 400 and end at 700, while 36 points start at 380 and end at 730.
        scRow = SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
            SequentialGuidCreator.NewGuid(),
            "Reflectance",
            GeometryType.GEOMETRY_45_0.Code,
            "SPEX",
            configurationRow.NumberOfWaveLengths == 31 ? 400 : 380,
            10,
            configurationRow.NumberOfWaveLengths,
            "nm",
            "absolute",
            SpectrumOriginType.Measured,
            SupplierName,
            InstrumentDriverId,
            configurationRow.InstrumentSerialNumber,
            "",
            "3.5",
            filter.FilterCodes[0],
            2
            );
    }

    #region Instrument Initialisierung

    private void InitInstrument()
    {
        // Saves the caller's suppression setting, because the retry loop must stay silent and the
        // setting is restored at the end.
        var oldSuppressMessage = suppressErrorMessage;
        suppressErrorMessage = true;

        var retriesCounter = 0;
        // Each failed attempt sleeps one second and adds 1000 to the counter. The counter then
        // goes 0, 1000, 2000, 3000, 4000, 5000, which allows at most five attempts.
        while (retriesCounter < 5000 && !IsInitialized)
        {
            try
            {
                PerformInitInstrument();
            }
            catch (Fd75Exception fd75Ex)
            {
                logger.LogDebug(fd75Ex, fd75Ex.Message);
                HandleDeviceNotExists(fd75Ex);
            }
            finally
            {
                if (!IsInitialized)
                {
                    Thread.Sleep(1000);
                    retriesCounter += 1000;
                }
            }
        }

        // After all attempts fail, a single message is shown unless the caller had suppressed
        // messages. The wrapper is then released so that the next attempt starts fresh.
        if (!IsInitialized)
        {
            if (!oldSuppressMessage)
            {
                spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.FD75_ERRORMESSAGE);
            }

            try
            {
                lock (fd75Lock)
                {
                    fd75?.Dispose();
                    fd75 = null;
                }
            }
            catch (Fd75Exception fd75Ex)
            {
                logger.LogError(fd75Ex, fd75Ex.Message);
                HandleDeviceNotExists(fd75Ex);
            }
        }

        // Restored on both success and failure.
        suppressErrorMessage = oldSuppressMessage;
    }

    /// <summary>
    /// Unsafe because SetProperty receives pointers to local ints. IsInitialized becomes true only
    /// after every configuration step has succeeded.
    /// </summary>
    private unsafe void PerformInitInstrument()
    {
        IsInitialized = false;

        try
        {
            lock (fd75Lock)
            {
                if (fd75 == null)
                {
                    fd75 = new Fd75Wrapper();
                    // A short pause after creating the wrapper, before the first property call.
                    Thread.Sleep(50);
                }
            }

            
            var remoteMode = 1;
            var measMode = ConfigurationRow.ScanningMode ? 1 : 0;
            lock (fd75Lock)
            {
                // Puts the device into remote mode and selects scanning or single measurement from
                // the configuration.
                fd75!.SetProperty(DIPROPERTIES.DI_PR_REMOTEMODE, &remoteMode);
                fd75.SetProperty(DIPROPERTIES.DI_PR_MEASMODE, &measMode);
            }

            // Device errors are handled inside, so a failed serial read does not stop
            // initialization.
            UpdateSerialNumber();

            var illuminant = (MeasIlluminants)ConfigurationRow.MeasurementIlluminant;
            // M3 sets no measurement source here and relies on the polarization filter setup
            // below. The other illuminants each write their own source value.
            if (illuminant != MeasIlluminants.M3)
            {
                var measSource = 0;
                switch (illuminant)
                {
                    case MeasIlluminants.M0:
                        measSource = 0;
                        break;
                    case MeasIlluminants.M1:
                        measSource = 2;
                        break;
                    case MeasIlluminants.M2:
                        measSource = 160;
                        break;
                    case MeasIlluminants.UserIlluminant:
                        measSource = 14;
                        break;
                }

                lock (fd75Lock)
                {
                    fd75!.SetProperty(DIPROPERTIES.DI_PR_MEAS_SOURCE, &measSource);
                }
            }

            // POLFILTER initalisieren
            DI_POLFILTER_STATUS wantedPolFilterState;
            DI_POLFILTER_TYPE wantedPolFilterType;
            // The filter is wanted only for M3. The device's current filter condition is read
            // first, and a change is sent only when its state differs.
            if (ConfigurationRow.MeasurementIlluminant == (int)MeasIlluminants.M3)
            {
                wantedPolFilterState = DI_POLFILTER_STATUS.POLFILTER_STATUS_HAVE;
                wantedPolFilterType = DI_POLFILTER_TYPE.POLARIZATION_FILTER_HAVE;
            }
            else
            {
                wantedPolFilterState = DI_POLFILTER_STATUS.POLFILTER_STATUS_NOT;
                wantedPolFilterType = DI_POLFILTER_TYPE.POLARIZATION_FILTER_NOT;
            }

            DI_POLFILTER_TYPE polFilterType;
            DI_POLFILTER_STATUS polFilterState;
            lock (fd75Lock)
            {
                fd75!.GetPolFilterCondition(out polFilterType, out polFilterState);
            }
            if (wantedPolFilterState != polFilterState)
            {
                lock (fd75Lock)
                {
                    fd75!.SetPolFilterCondition(wantedPolFilterType);
                }
            }

            IsInitialized = true;
        }
        catch (Fd75Exception fd75Ex)
        {
            logger.LogError(fd75Ex, fd75Ex.Message);
            IsInitialized = false;
            // Kept for CheckConnection2 and for the message InitInstrument shows once its retries
            // are exhausted.
            lastErrorText = fd75Ex.Message;
            if (!suppressErrorMessage)
            {
                spectroMessageBoxHelper.ErrorWithCaption(fd75Ex.Message, TextRes.FD75_ERRORMESSAGE);
            }
            HandleDeviceNotExists(fd75Ex);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, ex.Message);
            IsInitialized = false;
            // Non-device exceptions get a generic message that the port could not be opened.
            lastErrorText = TextRes.ERROR_COULD_NOT_OPEN_PORT;
            if (!suppressErrorMessage)
            {
                spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.CAPTION_COMMUNICATION_ERROR);
            }
        }
    }

    #endregion

    /// <summary>
    /// Copies each device sample into a double array sized by the configured wavelength count and
    /// adds it to SpectrumBo, framed by Start and EndMeasure status events.
    /// </summary>
    private void ExtractSpectrum()
    {
        try
        {
            var numSamples = 0;
            lock (fd75Lock)
            {
                numSamples = fd75!.GetNumSamples();
            }
            var configurationRow = configurationDs.Configuration[0];
            FireMeasureStatus(Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventArgs.MeasurementStatus.Start);
            for (var i = 0; i < numSamples; i++)
            {
                float[]? spectrum;
                lock (fd75Lock)
                {
                    spectrum = fd75!.GetSpectrum(i);
                }

                var spectrumValues = new double[configurationRow.NumberOfWaveLengths];
                // With 31 wavelengths, copying starts at device index 2, so 380 plus 2 times 10 nm
                // puts the first value at 400 nm. With 36 wavelengths, indices 0 to 35 are copied
                // as is.
                var sourceIndex = 0;
                // Die FD5/7 Spektren haben immer n*missing value + die Messwerte und immer 31 Werte
                if (spectrumValues.Length == 31)
                    sourceIndex = 2;
                for (var j = 0; j < spectrumValues.Length; j++)
                {
                    spectrumValues[j] = spectrum[sourceIndex]; 
                    sourceIndex++;
                }

                // The last argument flags the final sample of this measurement.
                SpectrumBo.AddSpectrum(spectrumValues, 1, i == numSamples - 1);
                // In scanning mode, each sample is counted as a separate patch.
                if (configurationRow.ScanningMode)
                    SpectrumBo.PatchNumber++;
            }
            FireMeasureStatus(Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventArgs.MeasurementStatus.EndMeasure);
        }
        catch (Fd75Exception fd75Ex)
        {
            logger.LogError(fd75Ex, fd75Ex.Message);
            spectroMessageBoxHelper.ErrorWithCaption(fd75Ex.Message, TextRes.FD75_ERRORMESSAGE);
            HandleDeviceNotExists(fd75Ex);
        }
    }
        
    private void CreateDefaultConfiguration()
    {
        // Replaces the dataset object with one holding a single row that uses an empty string,
        // DateTime.MinValue, false and illuminant M2 among its values. Nothing is saved to disk
        // here.
        configurationDs = new FennoVanConfigDS();
        configurationDs.Configuration.AddConfigurationRow("", DateTime.MinValue, 12, 36, false,
            (int)MeasIlluminants.M2);
    }

    public IDictionary<DeviceCapability, object?> GetDeviceCapabilities()
    {
        // Only SupportDownload has a value. The other capabilities are listed with null values.
        return new Dictionary<DeviceCapability, object?>
        {
            { DeviceCapability.AdjustableObserver, null},
            { DeviceCapability.IlluminantChange, null},
            { DeviceCapability.AdjustableWavelength, null},
            { DeviceCapability.AdjustableWavelengthInterval, null},      
            { DeviceCapability.SupportDownload, true},    
            { DeviceCapability.DownloadHistory, null},            
            { DeviceCapability.SetCertificameColorSet, null},            
        };
    }

    public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
    {
        // Device folders are not supported, so this reports failure with an empty name.
        newNameOnDevice = string.Empty;
        return false;
    }

    public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
    {
        return 0;
    }

    public FolderBO? GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
    {
        return null;
    }

    public SampleBO? DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
    {
        // Only DownloadHistory yields samples. Every other type falls through to an empty
        // SampleBO.
        SampleBO? sample = null;
        switch (sampleType)
        {
            case DeviceCapability.DownloadHistory:
                sample = DownloadHistory();
                break;
            case DeviceCapability.SetCertificameColorSet:
                // Der Fall sollte gar nicht mehr vorkommen
                break;
            case DeviceCapability.ReadBuildInSamples:
                // Gib es nicht!
                break;
        }

        sample ??= new SampleBO();

        // Lab values and the color preview are computed before the sample is returned.
        sample.CalculateLabAndColorPreview(false);
        // Marking the driver uninitialized makes the next measurement or check open the device
        // again.
        IsInitialized = false;
        StopLocalTrigger(); // Andernfalls gibt es eine Exception wenn man eine Taste drückt, wenn das Download Samples Control offen ist
        return sample;
    }

    private static SampleBO? DownloadHistory()
    {
        // Returns the samples that PerformMeasurement added to SampleHistory in this process.
        return SampleHistory.Instance.SampleBo;
    }

    public FolderBO? GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
    {
        return null;
    }

    public Fd75CertificationColorSet GetCertificationColorSet(int index)
    {
        // Fifty slots are valid, indices 0 to 49. The wrapper must already be created, because it
        // is dereferenced without a null check.
        if (index is < 0 or > 49)
            throw new ApplicationException("Certification Color Set index out of range (must be 0...49)");

        lock (fd75Lock)
        {
            return fd75!.GetCertificationColorSet(index);
        }
    }

    public void SetCertificationColorSet(int index, Fd75CertificationColorSet colorSet)
    {
        // The color set is sent to the device as its byte form.
        SetCertificationColorSet(index, colorSet.AsByteArray);
    }

    private void SetCertificationColorSet(int index, byte[] bytes)
    {
        if (index is < 0 or > 49)
            throw new ApplicationException("Certification Color Set index out of range (must be 0...49)");

        lock (fd75Lock)
        {
            fd75!.SetCertificationColorSet(index, bytes);
        }
    }

    public override string SerialNumber
    {
        get
        {
            var configurationRow = configurationDs.Configuration[0];
            // A stored non-empty serial is returned without touching the device. Otherwise the
            // device is opened or queried, either of which writes the serial into the row. The row
            // value, which may still be empty, is then returned.
            if (!configurationRow.IsInstrumentSerialNumberNull() && !string.IsNullOrEmpty(configurationRow.InstrumentSerialNumber))
                return configurationRow.InstrumentSerialNumber;

            if (!IsInitialized)
            {
                InitInstrument();
            }
            else
            {
                UpdateSerialNumber();
            }

            return configurationRow.InstrumentSerialNumber;
        }
    }

    public bool IsScanModeActive() => ConfigurationRow.ScanningMode;


    // Die folgenden Definitionen sind wegen ISpectroDriverV2

    /// <inheritdoc />
    string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

    /// <inheritdoc />
    string ISpectroDriver.SupplierName => SupplierName;

    /// <inheritdoc />
    SpectrumBO ISpectroDriver.Spectrum { get => base.Spectrum; set => base.Spectrum = value; }

    /// <inheritdoc />
    void ISpectroDriver.SaveConfiguration() => base.SaveConfiguration();

    /// <inheritdoc />
    SpectrumConditionsDS ISpectroDriver.SpectrumConditions => base.SpectrumConditions;

    /// <inheritdoc />
    event MeasureStatusEventHandler? ISpectroDriver.MeasureStatus { add => base.MeasureStatus += value; remove => base.MeasureStatus -= value; }


    #region illuminant

    /// <summary>
    /// The numeric values 0 to 4 match the MeasurementIlluminant integers stored in the
    /// configuration and the mapping in InitSpectrumConditions.
    /// </summary>
    private enum MeasIlluminants
    {
        M0,
        M1,
        M2,
        M3,
        UserIlluminant
    }

    #endregion
}
