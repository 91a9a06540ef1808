/*
 * Drives a USB HID measurement instrument by sending ASCII command strings and matching the framed
 * replies the device sends back. Incoming bytes arrive through the device's DataReceived event and
 * are added to a locked byte queue. TryTakeFromBuffer cuts one complete frame at a time from that
 * queue into the shared responses queue. SendCommandAndReceive and a background loop started in
 * the constructor both fill and drain responses: the sender waits for the frame whose message
 * number and parameter type match its command, while the loop takes OK button-press frames, runs
 * Measure on its own task and queues the result for ReadLatestData. Public commands initialise the
 * device lazily and switch it to remote mode before each request, and Dispose switches remote mode
 * off, stops the loop and releases the device.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Framework.Collections;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Usb;
using Selratia.Spectrometer.Localization.Abstractions;
using TelbeTro.Interfaces;
using TelbeTro.Services;
using TelbeTro.Tuples;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using UsbHid;
using UsbHid.USB.Classes;
using UsbHid.USB.Classes.Messaging;
using DeviceDiscovery = UsbHid.USB.Classes.DeviceDiscovery;

namespace TelbeTro
{
    public class M3ApDevice : IDisposable
    {
        /// <summary>
        /// Poll interval for both the background reading loop and the wait loop in
        /// SendCommandAndReceive; with the 5-second default timeout that allows about 50 polls
        /// before a command gives up.
        /// </summary>
        private static readonly TimeSpan CommandWaitTime = TimeSpan.FromMilliseconds(value: 100);

        /// <summary>
        /// Wait used by SendCommandAndReceive when the caller passes no timeout of its own.
        /// </summary>
        private static readonly TimeSpan CommandTimeout = TimeSpan.FromSeconds(value: 5);
        /// <summary>
        /// Longer wait used by the two calibration commands and the two delete commands.
        /// </summary>
        private static readonly TimeSpan CalibrationCommandTimeout = TimeSpan.FromSeconds(value: 12);
        private readonly ISpectrometerLogger logger;

        /// <summary>
        /// Guards buffer, which OnResponse writes from the device's receive callback and
        /// TryTakeFromBuffer reads on the calling thread and the background loop.
        /// </summary>
        private readonly LockObject bufferLockObject = new LockObject();

        /// <summary>
        /// Complete frames cut from buffer. Both the background loop and SendCommandAndReceive take
        /// frames from here, and each puts back at the tail the frames it does not want.
        /// </summary>
        private readonly ConcurrentQueue<byte[]> responses = new ConcurrentQueue<byte[]>();

        /// <summary>
        /// Raw received bytes, with 0x00 and 0xFF already removed, waiting to be assembled into
        /// frames.
        /// </summary>
        private readonly Queue<byte> buffer = new Queue<byte>();

        /// <summary>
        /// Serialises Measure, so a button-triggered measurement and a caller's measurement never
        /// interleave their command exchanges.
        /// </summary>
        private readonly LockObject measureLockObject = new LockObject();

        /// <summary>
        /// Results of measurements started by the OK button on the device, in order of completion;
        /// drained by ReadLatestData and ClearLocalMeasurements.
        /// </summary>
        private readonly ConcurrentQueue<M3ApMeasurement> localMeasurements = new ConcurrentQueue<M3ApMeasurement>();

        /// <summary>
        /// Cancelled in DoDispose to end the background reading loop; per-command timeouts use
        /// their own short-lived sources.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private readonly M3ApInstrumentType ma3ApInstrumentType;
        private readonly M3ApInstrumentFlavor m3ApInstrumentFlavor;
        /// <summary>
        /// Null until DoInitialize finds a matching HID device; every send and each pass of the
        /// reading loop check it before use.
        /// </summary>
        private UsbHidDevice usbHidDevice;

        private const bool Beep = true;
        private const bool DoubleBeep = false;

        /// <summary>
        /// Stores the configuration and starts the background reading loop at once. The loop idles
        /// and logs that the device is not connected until a later call creates usbHidDevice
        /// through InitializeIfNecessary.
        /// </summary>
        public M3ApDevice(ISpectrometerLogger logger, InstrumentType instrumentType, SpectrumFormat spectrumFormat, UsbHidDeviceId deviceId, M3ApInstrumentType ma3ApInstrumentType, M3ApInstrumentFlavor m3ApInstrumentFlavor)
        {
            this.InstrumentType = instrumentType;
            this.DeviceId = deviceId;
            this.ma3ApInstrumentType = ma3ApInstrumentType;
            this.m3ApInstrumentFlavor = m3ApInstrumentFlavor;
            this.logger = logger;
            this.SpectrumFormat = spectrumFormat;

            // The returned task is not kept; the loop ends only through the token cancelled in
            // DoDispose or through an exception that it logs.
            this.ContinuousReading(CommandWaitTime, this.CancellationToken);

            this.IsInitialized = false;
            this.MadeFirstMeasurementAlready = false;
        }

        /// <summary>
        /// Runs the full Dispose teardown, including the remote-mode-off command, when the object
        /// is finalized.
        /// </summary>
        ~M3ApDevice()
        {
            this.Dispose();
        }
        private SpectrumFormat SpectrumFormat { get; }
        private CancellationToken CancellationToken => this.cancellationTokenSource.Token;
        public InstrumentType InstrumentType { get; }
        private UsbHidDeviceId DeviceId { get; }
        /// <summary>
        /// True only after DoInitialize has found the device and connected to it; a false result
        /// leaves it false, so the next call tries again.
        /// </summary>
        private bool IsInitialized { get; set; }

        /// <summary>
        /// Set after the first successful CheckConnection inside Measure, so the identification
        /// queries run only before the first measurement.
        /// </summary>
        private bool MadeFirstMeasurementAlready { get; set; }

        #region Init and Dispose

        /// <summary>
        /// Loads an embedded resource whose name is scoped by classType's namespace and decodes it
        /// as an image; a missing resource is logged and the method returns null.
        /// </summary>
        public System.Drawing.Image GetImage(Type classType, string imageFileName)
        {
            var imageStream = classType.Assembly.GetManifestResourceStream(classType, imageFileName);
            if (imageStream != null)
            {
                return System.Drawing.Image.FromStream(imageStream);
            }
            this.logger.LogError("Could not load image '{0}'.", imageFileName);
            return null;
        }
        public bool IsUsbDeviceConnected()
        {
            return this.IsDeviceConnectedWithInitialisationIfNecessary();
        }
        /// <summary>
        /// Initialises the device on first use, then reports the live connection state; returns
        /// false when no device was ever created.
        /// </summary>
        private bool IsDeviceConnectedWithInitialisationIfNecessary()
        {
            this.InitializeIfNecessary();
            return this.usbHidDevice?.IsDeviceConnected ?? false;
        }

        #endregion

        #region UsbHid Commands
        /// <summary>
        /// Puts the device into remote mode, then queries sensor identification, instrument type,
        /// USB controller firmware, spectral data range and instrument status in that order,
        /// stopping at the first failed reply. On success only the serial number is returned; the
        /// other answers are just logged. Any exception yields false with the generic error text.
        /// </summary>
        public Tuple<bool, string> CheckConnection()
        {
            try
            {
                if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                {
                    return new Tuple<bool, string>(false, SpectroLiteralsResx.NOT_CONNECTED);
                }

                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);


                var command = M3ApHostCommandService.SensorIdentification();
                // Each query in this sequence uses the default 5-second timeout.
                var answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    return new Tuple<bool, string>(false, answer.Message);
                }
                var sensorIdentification = M3ApDeviceCommandService.GetSensorIdentification(answer.Data);
                this.logger.LogDebug("Received sensor identification from device: flavor id: '{0}' | sensor name: '{1}' | firmware version: '{2}' | serial number: '{3}'.", sensorIdentification.FlavorId, sensorIdentification.SensorName, sensorIdentification.FirmwareVersion, sensorIdentification.SerialNumber);
                var serialNumber = sensorIdentification.SerialNumber;

                command = M3ApHostCommandService.InstrumentType();
                answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    return new Tuple<bool, string>(false, answer.Message);
                }
                var instrumentTypeCapability = M3ApDeviceCommandService.GetInstrumentType(answer.Data);
                this.logger.LogDebug("Received instrument type from device: Type '{0}' | Flavor: '{1}'", instrumentTypeCapability.Type?.Name, instrumentTypeCapability.Flavor?.Name);
                // Type and flavor are compared by reference, and a mismatch only logs a warning;
                // the check still continues and can succeed.
                if (!ReferenceEquals(this.ma3ApInstrumentType, instrumentTypeCapability.Type))
                {
                    this.logger.LogWarning(
                        "Caution! The device tells us that is of type '{0}' but the selected driver is implemented for devices of type '{1}'.",
                        this.ma3ApInstrumentType.Name,
                        instrumentTypeCapability.Type?.Name
                    );
                }
                if (!ReferenceEquals(this.m3ApInstrumentFlavor, instrumentTypeCapability.Flavor))
                {
                    this.logger.LogWarning(
                        "Caution! The device tells us that it is of flavor '{0}' but the selected driver is implemented for devices of flavor '{1}'.",
                        this.m3ApInstrumentFlavor.Name,
                        instrumentTypeCapability.Flavor?.Name);
                }

                command = M3ApHostCommandService.UsbControllerFirmware();
                answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    return new Tuple<bool, string>(false, answer.Message);
                }
                var usbControllerFirmware = M3ApDeviceCommandService.UsbControllerFirmwareVersion(answer.Data);
                this.logger.LogDebug("Received USB controller firmware version: '{0}'.", usbControllerFirmware);

                command = M3ApHostCommandService.SpectralDataRange();
                answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    return new Tuple<bool, string>(false, answer.Message);
                }
                var spectralRangeCapability = M3ApDeviceCommandService.SpectralDataRange(answer.Data);
                this.logger.LogDebug("Received spectral data range: low W/L: '{0}' | high W/L: '{1}' | spectral points: '{2}' | interval: '{3}'.",
                    spectralRangeCapability.LowWl, spectralRangeCapability.HighWl, spectralRangeCapability.SpectralPoints, spectralRangeCapability.Interval);

                command = M3ApHostCommandService.InstrumentStatus();
                answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    return new Tuple<bool, string>(false, answer.Message);
                }
                var instrumentStatus = M3ApDeviceCommandService.GetInstrumentStatus(answer.Data);
                this.logger.LogDebug("Received instrument status: last calibration: '{0}' | flash counter: '{1}' | battery life: '{2}' | current product setup: '{3}' | datalog count: '{4}'.",
                    instrumentStatus.LastCalibrationInUtc, instrumentStatus.FlashCounter, instrumentStatus.FlashCountSinceBatteryReplacement, instrumentStatus.CurrentProductSetupNumber, instrumentStatus.NumberOfRecordsInDatalog);
                // Item2 holds the serial number on success and a message text on every failure
                // path.
                return new Tuple<bool, string>(true, serialNumber);
            }
            catch (Exception exception)
            {
                this.logger.LogError("CheckConnection for '{0}' failed. Reason '{1}'.", this.InstrumentType.InstrumentId, exception);
                return new Tuple<bool, string>(false, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// Runs a black calibration with the 12-second timeout and returns the status list decoded
        /// from the reply. It returns null when the device is absent, the exchange fails or an
        /// exception is thrown, so callers must treat null as failure.
        /// </summary>
        public MeasurementErrorStatusList CalibrateOverBlack()
        {
            try
            {
                if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                {
                    this.logger.LogDebug("USB Device is not connected.");
                    return null;
                }

                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);

                var command = M3ApHostCommandService.CalibrateOverBlack();
                var answer = this.SendCommandAndReceive(command, firstTimeout: CalibrationCommandTimeout);
                if (!answer.Success)
                {
                    this.logger.LogDebug("Cannot set command '{0}'. Response is '{1}'.", command, answer.Message);
                    return null;
                }
                var status = M3ApDeviceCommandService.GetCalibrationStatus(answer.Data);
                this.logger.LogDebug("Calibration returned status '{0}'.", status?.Description() ?? "<?>");
                return status;
            }
            catch (Exception exception)
            {
                this.logger.LogError("CheckConnection for '{0}' failed. Reason '{1}'.", this.InstrumentType.InstrumentId, exception);
                return null;
            }
        }

        /// <summary>
        /// Same flow as CalibrateOverBlack but with the white calibration command; null again means
        /// no usable status was received.
        /// </summary>
        public MeasurementErrorStatusList CalibrateOverWhite()
        {
            try
            {
                if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                {
                    this.logger.LogDebug("USB Device is not connected.");
                    return null;
                }

                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);

                var command = M3ApHostCommandService.CalibrateOverWhite();
                var answer = this.SendCommandAndReceive(command, firstTimeout: CalibrationCommandTimeout);
                if (!answer.Success)
                {
                    this.logger.LogDebug("Cannot set command '{0}'. Response is '{1}'.", command, answer.Message);
                    return null;
                }
                var status = M3ApDeviceCommandService.GetCalibrationStatus(answer.Data);
                this.logger.LogDebug("Calibration returned status '{0}'.", status?.Description() ?? "<?>");
                return status;
            }
            catch (Exception exception)
            {
                this.logger.LogError("CheckConnection for '{0}' failed. Reason '{1}'.", this.InstrumentType.InstrumentId, exception);
                return null;
            }
        }

        /// <summary>
        /// The whole exchange runs under measureLockObject, so a second caller, including the task
        /// started by a button press, blocks until the first one finishes.
        /// </summary>
        public Tuple<bool, M3ApMeasurement> Measure()
        {
            lock (this.measureLockObject)
            {
                try
                {
                    if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                    {
                        this.logger.LogDebug("USB Device is not connected.");
                        return new Tuple<bool, M3ApMeasurement>(false, null);
                    }

                    //Set Remote Mode Active
                    this.SetRemoteMode(shouldBeRemote: true);

                    // CheckConnection runs once before the first measurement. If it fails, this
                    // measurement is aborted and the flag stays false, so the next call repeats
                    // the check.
                    if (!this.MadeFirstMeasurementAlready)
                    {
                        var checkConnection = this.CheckConnection();
                        if (!checkConnection.Item1)
                        {
                            return new Tuple<bool, M3ApMeasurement>(false, null);
                        }

                        this.MadeFirstMeasurementAlready = checkConnection.Item1;
                    }

                    var command = M3ApHostCommandService.Measure();
                    var answer = this.SendCommandAndReceive(command);
                    if (!answer.Success)
                    {
                        this.logger.LogDebug("Cannot set command '{0}'. Response is '{1}'.", command, answer.Message);
                        return new Tuple<bool, M3ApMeasurement>(false, null);
                    }
                    // Decodes the reply into a measurement using the spectrum format passed to the
                    // constructor.
                    var msg = M3ApDeviceCommandService.GetMeasurement(answer.Data, this.SpectrumFormat);
                    return new Tuple<bool, M3ApMeasurement>(true, msg);
                }
                catch (Exception exception)
                {
                    this.logger.LogError("CheckConnection for '{0}' failed. Reason '{1}'.", this.InstrumentType.InstrumentId, exception);
                    return new Tuple<bool, M3ApMeasurement>(false, null);
                }
            }
        }
        #endregion

        #region Remote Display and Menu commands

        /// <summary>
        /// Configures the device display for remote operation, with parameters chosen by instrument
        /// family. An instrument type that is neither MiniScan nor ColorFlex reaches the throw, and
        /// the catch below turns that into false.
        /// </summary>
        public bool SetRemoteDisplay()
        {
            try
            {
                if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                {
                    this.logger.LogDebug("USB Device is not connected.");
                    return false;
                }

                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);

                UsbHidResponse answer;
                IMsgCommand command;

                if (this.ma3ApInstrumentType.IsMiniScan)
                {
                    // Arguments follow the order of the M3ApMsezRemoteDisplayParameters
                    // constructor; this variant sends an empty list of extra text lines.
                    var tuple = new M3ApMsezRemoteDisplayParameters(
                        false,
                        false,
                        false,
                        65535,
                        65535,
                        M3ApButtonType.Left,
                        false,
                        65535,
                        65535,
                        "Measure",
                        string.Empty,
                        SpectroLiteralsResx.OFF,
                        string.Empty,
                        string.Empty,
                        new List<M3ApMsezTextParameter>()
                    );
                    command = M3ApHostCommandService.SetMsezRemoteDisplayCommand(tuple);
                    answer = this.SendCommandAndReceive(command);
                }
                else if (this.ma3ApInstrumentType.IsColorFlex)
                {
                    // The ColorFlex variant adds one text line with the localized remote label and
                    // transparent colors.
                    var tuple = new M3ApCfezRemoteDisplayParameters(
                        false,
                        false,
                        true,
                        65535,
                        65535,
                        M3ApButtonType.Left,
                        true,
                        65535,
                        65535,
                        SpectroLiteralsResx.MEASURE___,
                        @" ",
                        SpectroLiteralsResx.OFF,
                        @" ",
                        @" ",
                        new List<M3ApCfezTextParameter>
                        {
                            new M3ApCfezTextParameter(
                                M3ApAlignment.Default(),
                                65535,
                                65535,
                                SpectroLiteralsResx.Remote,
                                M3ApCfezFont.Default(),
                                new M3ApColor(Color.Transparent),
                                new M3ApColor(Color.Transparent)
                                )
                        }
                    );
                    command = M3ApHostCommandService.SetCfezRemoteDisplayCommand(tuple);
                    answer = this.SendCommandAndReceive(command);
                }
                else
                {
                    throw new InvalidOperationException($"Unknown device type '{this.ma3ApInstrumentType.Name}'.");
                }

                // Both non-throwing branches assign answer, so it is always set here.
                if (!answer.Success)
                {
                    this.logger.LogError("Cannot set command '{0}'. Response is '{1}'.", command, answer.Message);
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                this.logger.LogError("CheckConnection for '{0}' failed. Reason '{1}'.", this.InstrumentType.InstrumentId, exception);
                return false;
            }
        }

        /// <summary>
        /// Sends the clock-and-settings command with the fifth flag set; DeleteSamples sends the
        /// same command with the sixth flag set instead. Both use the 12-second timeout and return
        /// false on any failure.
        /// </summary>
        public bool DeleteStandards()
        {
            try
            {
                if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                {
                    this.logger.LogDebug("USB Device is not connected.");
                    return false;
                }

                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);

                var command = M3ApHostCommandService.SetClockAndOtherThingsCommand(new M3ApClockAndOtherSettings(
                    true,
                    false,
                    false,
                    null,
                    true,
                    false));
                var answer = this.SendCommandAndReceive(command, firstTimeout: CalibrationCommandTimeout);
                if (!answer.Success)
                {
                    this.logger.LogWarning("Cannot set command '{0}'. Response is '{1}'.", command, answer.Message);
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                this.logger.LogError("CheckConnection for '{0}' failed. Reason '{1}'.", this.InstrumentType.InstrumentId, exception);
                return false;
            }
        }

        /// <summary>
        /// Mirror of DeleteStandards with the last two settings flags swapped.
        /// </summary>
        public bool DeleteSamples()
        {
            try
            {
                if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                {
                    this.logger.LogDebug("USB Device is not connected.");
                    return false;
                }

                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);

                var command = M3ApHostCommandService.SetClockAndOtherThingsCommand(new M3ApClockAndOtherSettings(
                    true,
                    false,
                    false,
                    null,
                    false,
                    true));
                var answer = this.SendCommandAndReceive(command, firstTimeout: CalibrationCommandTimeout);
                if (!answer.Success)
                {
                    this.logger.LogWarning("Cannot set command '{0}'. Response is '{1}'.", command, answer.Message);
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                this.logger.LogError("CheckConnection for '{0}' failed. Reason '{1}'.", this.InstrumentType.InstrumentId, exception);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Discards items until the queue reports empty, so a measurement that a button task
        /// enqueues while the loop runs is discarded too.
        /// </summary>
        public void ClearLocalMeasurements()
        {
            while (!this.localMeasurements.IsEmpty)
            {
                M3ApMeasurement m3ApMeasurement;
                this.localMeasurements.TryDequeue(out m3ApMeasurement);
            }
        }
        /// <summary>
        /// Dequeues the measurement that was queued first, not the newest one; returns null when
        /// none is waiting.
        /// </summary>
        public M3ApMeasurement ReadLatestData()
        {
            M3ApMeasurement m3ApMeasurement;
            this.localMeasurements.TryDequeue(out m3ApMeasurement);
            return m3ApMeasurement;
        }

        /// <summary>
        /// Reads product setup setupNumber from the device; on failure productSetup is null and the
        /// result is false. There is no connection check here, but SetRemoteMode and
        /// SendCommandAndReceive both handle a missing device.
        /// </summary>
        public bool GetTargetData(int setupNumber, out M3ApProductSetup productSetup)
        {
            try
            {

                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);

                var command = M3ApHostCommandService.ProductSetupQuery(setupNumber);
                var answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    this.logger.LogDebug("Could not get product setup for number '{0}' because of '{1}'.", setupNumber, answer.Message);
                    productSetup = null;
                    return false;
                }
                productSetup = M3ApDeviceCommandService.GetProductSetup(answer.Data, this.SpectrumFormat);

                return true;
            }
            catch (Exception exception)
            {
                this.logger.LogError(exception, "Error getting target number list.");
                productSetup = null;
                return false;
            }
        }

        /// <summary>
        /// Delegates to SetTargetData with setup number 65535.
        /// </summary>
        public bool AddTargetData(M3ApProductSetup productSetup)
        {
            return this.SetTargetData(productSetup, setupNumber: 65535);
        }

        /// <summary>
        /// Writes productSetup to slot setupNumber; a refused or timed-out reply is only logged as
        /// a warning and returned as false.
        /// </summary>
        public bool SetTargetData(M3ApProductSetup productSetup, int setupNumber)
        {
            try
            {
                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);

                var command = M3ApHostCommandService.ProductSetupUpdate(setupNumber, productSetup);
                var answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    this.logger.LogWarning("Could not set target data because of '{0}'.", answer.Message);
                }

                return answer.Success;
            }
            catch (Exception exception)
            {
                this.logger.LogError(exception, "Error getting target number list.");
                return false;
            }
        }

        /// <summary>
        /// Fetches and decodes the instrument status; instrumentStatus is null whenever the result
        /// is false.
        /// </summary>
        public bool GetInstrumentStatus(out M3ApInstrumentStatus instrumentStatus)
        {
            try
            {
                if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                {
                    this.logger.LogDebug("Device not connected via USB.");
                    instrumentStatus = null;
                    return false;
                }

                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);

                var command = M3ApHostCommandService.InstrumentStatus();
                var answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    this.logger.LogDebug("Cannot set command '{0}'. Response is '{1}'.", command, answer.Message);
                    instrumentStatus = null;
                    return false;
                }
                instrumentStatus = M3ApDeviceCommandService.GetInstrumentStatus(answer.Data);
                return true;
            }
            catch (Exception exception)
            {
                this.logger.LogError("CheckConnection for '{0}' failed. Reason '{1}'.", this.InstrumentType.InstrumentId, exception);
                instrumentStatus = null;
                return false;
            }
        }

        /// <summary>
        /// Uploads one datalog record by number; unlike the other requests, it sends no remote-mode
        /// command first.
        /// </summary>
        public bool GetSampleData(int recordNumber, out M3ApDatalogRecord datalogRecord)
        {
            try
            {
                if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                {
                    this.logger.LogDebug("Device not connected via USB.");
                    datalogRecord = null;
                    return false;
                }

                var command = M3ApHostCommandService.DatalogRecordUpload(recordNumber: recordNumber);
                var answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    this.logger.LogDebug("Could not get datalog record for record number '{0}'.", recordNumber);
                    datalogRecord = null;
                    return false;
                }
                datalogRecord = M3ApDeviceCommandService.GetDatalogRecord(answer.Data, this.SpectrumFormat);

                return true;
            }
            catch (Exception exception)
            {
                this.logger.LogError(exception, "Error getting target number list.");
                datalogRecord = null;
                return false;
            }
        }

        /// <summary>
        /// Sends datalogRecord to the device and returns whether a matching reply arrived; a
        /// failure is only logged as a warning.
        /// </summary>
        public bool SetSampleData(M3ApDatalogRecord datalogRecord)
        {
            try
            {
                //Set Remote Mode Active
                this.SetRemoteMode(shouldBeRemote: true);

                var command = M3ApHostCommandService.DatalogRecordDownload(datalogRecord);
                var answer = this.SendCommandAndReceive(command);
                if (!answer.Success)
                {
                    this.logger.LogWarning("Could not set target data because of '{0}'.", answer.Message);
                }

                return answer.Success;
            }
            catch (Exception exception)
            {
                this.logger.LogError(exception, "Error getting target number list.");
                return false;
            }
        }

        public void Dispose()
        {
            this.DoDispose();
        }

        #region Helper Methods

        /// <summary>
        /// Sends msg as ASCII in fragments of up to 63 bytes, then polls the shared responses queue
        /// until a frame with the same message number and parameter type appears or the timeout
        /// expires. Failures are returned as an unsuccessful response with an empty payload and a
        /// localized message instead of being thrown.
        /// </summary>
        private UsbHidResponse SendCommandAndReceive(IMsgCommand msg, TimeSpan? firstTimeout = null)
        {
            try
            {
                var commandAsString = msg.ToString();
                var commandAsBytes = Encoding.ASCII.GetBytes(commandAsString);

                // Reconnects on demand; a null device, meaning initialisation never succeeded,
                // fails at once with ConnectionFailed.
                if (this.usbHidDevice == null || (!this.usbHidDevice.IsDeviceConnected && !this.usbHidDevice.Connect()))
                {
                    this.logger.LogDebug("Could not connect to device '{0}'.", this.DeviceId);
                    return new UsbHidResponse(false, new byte[0], SpectroLiteralsResx.ConnectionFailed );
                }

                var bytesFragments = commandAsBytes.SplitInChunks(chunkSize: 63).ToArray();

                var wasSuccessFul = true;
                foreach (var fragment in bytesFragments)
                {
                    var fragmentToUse = fragment.ToArray();
                    // Frame length is the fragment length plus 2, so a 63-byte fragment is sent
                    // with length 65 and a 10-byte fragment with length 12.
                    var totalFrameLength = Convert.ToUInt16(fragmentToUse.Length + 2);
                    // All fragments are still sent after one fails; the &= only records the
                    // failure for the check below.
                    wasSuccessFul &= this.usbHidDevice.SendMessage(new CommandMessage(0, fragmentToUse, totalFrameLength));
                }

                if (!wasSuccessFul)
                {
                    this.logger.LogError("Could not send message '{0}' to device '{1}'.", commandAsString, this.DeviceId);
                    return new UsbHidResponse(false, new byte[0], SpectroLiteralsResx.ERROR);
                }

                this.logger.LogDebug("Successfully sent message '{0}' to device '{1}'.", commandAsString, this.DeviceId);

                // A new token source per call sets the timeout, independent of the object's own
                // source: 5 seconds by default, 12 seconds for calibration and deletion.
                using (var cancellationTokenSource = new CancellationTokenSource(firstTimeout ?? CommandTimeout))
                {
                    var cancellationToken = cancellationTokenSource.Token;
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        // Each pass first moves at most one completed frame from the byte buffer
                        // into responses.
                        this.TryTakeFromBuffer();
                        byte[] response;

                        // Nothing is queued yet, so wait one poll interval before parsing again.
                        if (!this.responses.TryPeek(out response))
                        {
                            Thread.Sleep(CommandWaitTime);
                            continue;
                        }
                        // Parses the header of the frame at the head of the queue; its message
                        // number is compared by reference with the one in the sent command.
                        var responseHeader = new M3ApMsgHeader(response);
                        if (!ReferenceEquals(responseHeader.MsgNo, msg.Header.MsgNo))
                        {
                            // A frame meant for another command is moved to the tail so the next
                            // peek sees a different frame; the background loop may still consume
                            // it there.
                            if (this.responses.TryDequeue(out response))
                            {
                                this.responses.Enqueue(response);
                            }
                            continue;
                        }

                        // A frame whose header class reports no success stays at the head and is
                        // peeked again on the next pass.
                        if (!responseHeader.Class.Success)
                        {
                            continue;
                        }

                        // A matching message number is not enough; the frame's parameter type must
                        // also equal the requested one before it is accepted.
                        var dataType = M3ApDeviceCommandService.TryGetParameterType(response);
                        if (!ReferenceEquals(dataType, msg.Parameter.ParamType))
                        {
                            if (this.responses.TryDequeue(out response))
                            {
                                this.responses.Enqueue(response);
                            }
                            continue;
                        }
                        // TryDequeue can return a different frame than the one peeked if another
                        // thread took it in between. In that case that frame is put back and the
                        // loop goes round again.
                        var peekedResponse = response;
                        if (this.responses.TryDequeue(out response))
                        {
                            if (ReferenceEquals(response, peekedResponse))
                            {
                                return new UsbHidResponse(true, response, SpectroLiteralsResx.Success);
                            }
                            this.responses.Enqueue(response);
                        }
                    }
                    // The loop ends only after the timeout token has been cancelled, so this
                    // returns the Timeout text.
                    return new UsbHidResponse(false, new byte[0], cancellationToken.IsCancellationRequested ? SpectroLiteralsResx.Timeout : SpectroLiteralsResx.Failed);
                }
            }
            catch (Exception exception)
            {
                this.logger.LogError("Error when connecting to device '{0}': '{1}'", this.DeviceId, exception.ToString());
                return new UsbHidResponse(false, new byte[0], SpectroLiteralsResx.ERROR);
            }
        }
        
        /// <summary>
        /// Sends the remote-mode on or off command. A failure is logged but not returned, so
        /// callers continue with their own command either way.
        /// </summary>
        private void SetRemoteMode(bool shouldBeRemote)
        {
            try
            {
                if (!this.IsDeviceConnectedWithInitialisationIfNecessary())
                {
                    this.logger.LogDebug("Device not connected via USB.");
                    return;
                }

                var command = shouldBeRemote
                    ? M3ApHostCommandService.RemoteModeActive()
                    : M3ApHostCommandService.RemoteModeInactive();
                // Passes the default 5-second timeout explicitly.
                var answer = this.SendCommandAndReceive(command, firstTimeout: CommandTimeout);
                if (!answer.Success)
                {
                    this.logger.LogWarning("Could not send remote command. '{0}'.", answer.Message);
                }
            }
            catch (Exception exception)
            {
                this.logger.LogError("CheckConnection for '{0}' failed. Reason '{1}'.", this.InstrumentType.InstrumentId, exception);
            }
        }

        /// <summary>
        /// Caches only a successful initialisation; after a failed attempt, every later call runs
        /// device discovery again.
        /// </summary>
        private void InitializeIfNecessary()
        {
            if (this.IsInitialized)
            {
                return;
            }

            this.IsInitialized = this.DoInitialize();
        }

        /// <summary>
        /// Finds HID devices by the configured vendor and product ids, takes the first match even
        /// when several are found, wires the receive and connection events, and reports whether
        /// connecting succeeded. A null DeviceId returns false without any discovery.
        /// </summary>
        private bool DoInitialize()
        {
            if (this.DeviceId == null)
            {
                return false;
            }
            var vid = Convert.ToUInt32(this.DeviceId.VendorId);
            var pid = Convert.ToUInt32(this.DeviceId.ProductId);
            var hidDevices = DeviceDiscovery.FindHidDevices(new VidPidMatcher(vid, pid));

            if (!hidDevices.Any())
            {
                this.logger.LogError("Device {0} not found.", this.DeviceId);
                return false;
            }
            // Several matches are logged as an error but do not stop initialisation; index 0 is
            // used.
            if (1 < hidDevices.Count)
            {
                this.logger.LogError("Multiple Devices {0} found.", this.DeviceId);
            }
            this.usbHidDevice = new UsbHidDevice(hidDevices[0].Key, echoToDebug: true);
            // DataReceived feeds OnResponse, which is the only writer of buffer.
            this.usbHidDevice.DataReceived += this.DeviceOnDataReceived;
            this.usbHidDevice.OnConnected += this.OnConnected;
            this.usbHidDevice.OnDisConnected += this.OnDisconnected;
            // The connect result becomes IsInitialized through InitializeIfNecessary.
            return this.usbHidDevice.Connect();
        }

        private void OnDisconnected(UsbHidDevice device)
        {
            this.logger.LogDebug("Device {0} - {1} disconnected.", device.Vid, device.Pid);
        }

        private void OnConnected(UsbHidDevice device)
        {
            this.logger.LogDebug("Device {0} - {1} connected.", device.Vid, device.Pid);
        }

        /// <summary>
        /// On every waitTime tick it reconnects if needed, parses at most one frame and takes at
        /// most one frame off responses. Button-press frames are consumed here: OK starts Measure
        /// on a separate task whose successful result goes to localMeasurements, and other buttons
        /// are dropped. Any other frame is put back at the tail for SendCommandAndReceive.
        /// </summary>
        private Task<bool> ContinuousReading(TimeSpan waitTime, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                try
                {
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        // The delay is not tied to the token, so after cancellation the loop still
                        // finishes the current wait and then leaves through the loop condition or
                        // the check below.
                        await Task.Delay(waitTime, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);

                        if (this.usbHidDevice == null || (!this.usbHidDevice.IsDeviceConnected && !this.usbHidDevice.Connect()))
                        {
                            this.logger.LogDebug("Device '{0}' is not connected.", this.DeviceId);
                            continue;
                        }

                        if (cancellationToken.IsCancellationRequested)
                        {
                            this.logger.LogDebug("Cancellation requested while listening to device '{0}'.", this.DeviceId);
                            return false;
                        }

                        this.TryTakeFromBuffer();
                        byte[] response;
                        if (this.responses.TryDequeue(out response))
                        {
                            var header = M3ApDeviceCommandService.TryGetHeader(response);
                            var dataType = M3ApDeviceCommandService.TryGetParameterType(response);
                            // Both the message number and the parameter type must mark a button
                            // press; any other frame falls through and is enqueued again.
                            if (header?.MsgNo == MsgNumber.ButtonPressed && dataType == M3ApParameterType.ButtonPress)
                            {
                                this.logger.LogDebug("Received button press '{0}' from device '{1}'.", dataType, this.DeviceId);
                                var pressedButton = M3ApDeviceCommandService.GetPressedButton(response);
                                if (pressedButton == M3ApButtonType.Ok)
                                {
                                    this.logger.LogDebug("Ok button was pressed, we start a measurement.");
                                    // The measurement task is not awaited, so this loop keeps
                                    // polling while the SendCommandAndReceive calls inside Measure
                                    // wait for their replies in the same responses queue.
                                    Task.Run(() =>
                                    {
                                        var measurementOk = this.Measure();
                                        if (measurementOk.Item1)
                                        {
                                            this.localMeasurements.Enqueue(measurementOk.Item2);
                                        }
                                    }, this.CancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                                }
                                continue;
                            }
                            // A frame put back here goes to the tail, behind any frames queued
                            // after it.
                            this.responses.Enqueue(response);
                        }
                    }
                    return true;
                }
                catch (OperationCanceledException)
                {
                    this.logger.LogDebug("Cancellation while listening to device '{0}'.", this.DeviceId);
                    return false;
                }
                catch (Exception exception)
                {
                    this.logger.LogError("Cancellation while listening to device '{0}'. Error: '{1}'.", this.DeviceId, exception);
                    return false;
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Cancels only if cancellation was not already requested, then disposes the source; with a
        /// null source both steps are skipped.
        /// </summary>
        private void CancelAndDisposeCancellationTokenSource()
        {
            try
            {
                if (false == this.cancellationTokenSource?.IsCancellationRequested)
                {
                    this.cancellationTokenSource?.Cancel();
                }
                this.cancellationTokenSource?.Dispose();
            }
            catch (Exception exception)
            {
                this.logger.LogError(exception, "Exception");
            }
        }
        /// <summary>
        /// Remote mode is switched off while the device is still open; then the reading loop is
        /// cancelled, pending bytes are dropped, the event handlers are detached and the device is
        /// disposed. Errors are logged, not thrown.
        /// </summary>
        private void DoDispose()
        {
            try
            {
                this.SetRemoteMode(shouldBeRemote: false);
                this.CancelAndDisposeCancellationTokenSource();

                lock (this.bufferLockObject)
                {
                    this.buffer.Clear();
                }

                // Without a device there are no handlers to detach and nothing to dispose.
                if (this.usbHidDevice == null)
                {
                    return;
                }
                // Handlers are removed before Dispose, so the device no longer calls back into
                // this object through them.
                this.usbHidDevice.DataReceived -= this.DeviceOnDataReceived;
                this.usbHidDevice.OnConnected -= this.OnConnected;
                this.usbHidDevice.OnDisConnected -= this.OnDisconnected;
                this.usbHidDevice.Dispose();
            }
            catch (Exception exception)
            {
                this.logger.LogError("Could not dispose device '{0}'. Reason: '{1}'.", this.DeviceId, exception);
            }
        }

        private void DeviceOnDataReceived(byte[] data)
        {
            this.OnResponse(data);
        }

        /// <summary>
        /// Adds every received byte except 0x00 and 0xFF to buffer under the lock, so those two
        /// values never reach frame parsing.
        /// </summary>
        private void OnResponse(byte[] bytes)
        {
            lock (this.bufferLockObject)
            {
                try
                {
                    foreach (var @byte in bytes)
                    {
                        switch (@byte)
                        {
                            case 0:
                            case 0xFF:
                                continue;
                        }

                        this.buffer.Enqueue(@byte);
                    }
                }
                catch (Exception exception)
                {
                    this.logger.LogError("Error during continuous reading. Reason: '{0}'.", exception);
                }
            }
        }

        /// <summary>
        /// Cuts at most one frame from buffer into responses per call. Bytes before the first 0x01
        /// or 0x05 are discarded, a five-byte header is read and parsed, and its MessageLength
        /// gives the full frame size including those five bytes. If the frame is still incomplete,
        /// the header is put back in front of the remaining bytes to wait for more data.
        /// </summary>
        private void TryTakeFromBuffer()
        {
            lock (this.bufferLockObject)
            {
                try
                {
                    if (this.buffer.Count == 0)
                    {
                        return;
                    }

                    while (this.buffer.Count > 0)
                    {
                        var peek = this.buffer.Peek();
                        // 0x01 and 0x05 are the only values accepted as a frame start; for
                        // example, buffered bytes 0x33 0x41 0x01 lose 0x33 and 0x41 here.
                        if (peek == 0x01 || peek == 0x05)
                        {
                            break;
                        }
                        this.buffer.Dequeue();
                    }

                    // Fewer than five bytes cannot hold a header, so they stay buffered for the
                    // next call.
                    if (this.buffer.Count < 5)
                    {
                        return;
                    }

                    var headerBytesList = new Queue<byte>();

                    while (this.buffer.Count > 0 && headerBytesList.Count < 5)
                    {
                        var headerByte = this.buffer.Dequeue();
                        if (headerBytesList.Count > 0)
                        {
                            // A start byte inside the header ends the attempt; the header bytes
                            // read so far, including that start byte, have already been removed
                            // from buffer.
                            if (headerByte == 0x01 || headerByte == 0x05)
                            {
                                this.logger.LogError("Corrupted header information.");
                                return;
                            }
                        }
                        headerBytesList.Enqueue(headerByte);
                    }
                    var headerBytesArray = headerBytesList.ToArray();
                    var headerMsg = new M3ApMsgHeader(headerBytesArray);
                    // A header that reports no success is logged and its five bytes are dropped.
                    if (!headerMsg.Class.Success)
                    {
                        var headerMsgAsString = Encoding.ASCII.GetString(headerBytesArray);
                        this.logger.LogError("Invalid message sent to the device. Header-Message: '{0}'. Error-Code: '{1}'", headerMsgAsString, headerMsg.Count);
                        return;
                    }

                    var expectedMessageLength = headerMsg.MessageLength;
                    // Example: with MessageLength 20, 5 header bytes and 10 buffered bytes make
                    // 15, which is less than 20, so the buffer is rebuilt as the header followed
                    // by those 10 bytes and the call returns.
                    if (headerBytesArray.Length + this.buffer.Count < expectedMessageLength)
                    {
                        // Queue cannot insert at the front, so the header and the rest are copied
                        // into a list and enqueued again in order.
                        var list = new List<byte>();
                        list.AddRange(headerBytesArray);
                        list.AddRange(this.buffer);
                        this.buffer.Clear();
                        foreach (var @byte in list)
                        {
                            this.buffer.Enqueue(@byte);
                        }
                        return;
                    }

                    var messageBytesList = new Queue<byte>();
                    foreach (var headerByte in headerBytesArray)
                    {
                        messageBytesList.Enqueue(headerByte);
                    }

                    // Reading stops at the frame length, so bytes of a following frame stay in
                    // buffer.
                    while (this.buffer.Count > 0 && messageBytesList.Count < expectedMessageLength)
                    {
                        var messageByte = this.buffer.Dequeue();
                        if (messageBytesList.Count > 0)
                        {
                            // A start byte inside the body discards what has been collected and
                            // begins a new frame at that byte, which is enqueued on the next line.
                            if (messageByte == 0x01 || messageByte == 0x05)
                            {
                                this.logger.LogWarning("Mixed bytes - cannot decode message.");
                                messageBytesList.Clear();
                            }
                        }
                        messageBytesList.Enqueue(messageByte);
                    }
                    // After such a restart, fewer bytes than MessageLength may have been
                    // collected; those bytes are then dropped with a warning.
                    if (messageBytesList.Count != expectedMessageLength)
                    {
                        this.logger.LogWarning("Wrong message length - cannot decode message.");
                        return;
                    }
                    var messageBytesArray = messageBytesList.ToArray();
                    var messageAsString = Encoding.ASCII.GetString(messageBytesArray);
                    this.logger.LogDebug("Received message '{0}' from device.", messageAsString);
                    // Each queued frame is the whole message including its header, which
                    // SendCommandAndReceive and the decoders parse from the start.
                    this.responses.Enqueue(messageBytesArray);
                }
                catch (Exception exception)
                {
                    this.logger.LogError("Error during continuous reading. Reason: '{0}'.", exception);
                }
            }
        }
        #endregion
    }
}
