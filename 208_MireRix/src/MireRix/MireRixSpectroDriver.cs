/*
 * Drives one spectrophotometer over a serial port: settings come from an XML file (or a default
 * row), each public operation opens the port on demand, sends one-line commands and checks the
 * answer's status code. A measurement answer is parsed into reflectance values and added to
 * SpectrumBo, framed by begin/end status events. The port field, IsInitialized and the
 * configuration dataset are shared by all operations; any timeout or exception closes the port so
 * the next call reopens it. In local-trigger mode a background task reads the port it was started
 * with until cancelled or the port closes. The memory-transfer members touch no port and return
 * null, zero or false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Private.SpectroSerialPort.Wrapper;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace MireRix
{
    /// <summary>
    /// Driver for the Konica Minolta CM-2500c over its serial port.
    /// Its settings (port, trigger, wavelengths, timeout factor) and panel are this part's
    /// MireRixConfigDS and ConfigurationControl. The instrument speaks the command set of the
    /// CM-2600d/2500d family that MinoltaCM2600 drives (IDR, UZC, CAL, MES, SWE/SWD; answers
    /// starting "OK00" or an "ERnn"/"OKnn" code this part's texts name), with one spectrum per
    /// measurement, in MAV mode only.
    /// </summary>
    public class MireRixSpectroDriver : DriverBase, ICm2500CDriver, IDisposable, IHasSpectroDriverConfiguration,
        ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        /// <summary>
        /// Used as the logger's driver id, the display name and the base class's master instrument
        /// type.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_2500C;

        /// <summary>
        /// Base answer timeout in ms, scaled by the configured timeout factor.
        /// </summary>
        private const int TransactionTimeout = 1500;
        /// <summary>
        /// Status prefix of a successful answer; checked with StartsWith, so data lines that begin
        /// with it also count as success.
        /// </summary>
        private const string NoError = "OK00";

        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;
        /// <summary>
        /// Replaced only by InitDriver and CreateDefaultConfiguration; the ConfigurationDS setter
        /// merges into the held instance instead.
        /// </summary>
        private MireRixConfigDS configurationDs;
        /// <summary>
        /// Null whenever no port is open; ClosePort clears it together with IsInitialized.
        /// </summary>
        private ISerialPort port;
        /// <summary>
        /// Empty until CheckConnection reads it from the identification answer; copied into the
        /// spectrum conditions row.
        /// </summary>
        private string instrumentSerialNumber = string.Empty;
        /// <summary>
        /// Non-null while a local-trigger reader task may be running; its token stops that task.
        /// </summary>
        private CancellationTokenSource localTriggerCancellation;

        public MireRixSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            // Set before any other call so every log entry carries this driver's id.
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
            ResManager = TextRes.ResourceManager;
            InitDriver();
        }

        /// <summary>
        /// Dispose can run twice (explicitly and here); the second run finds both the token source
        /// and the port null and does nothing more.
        /// </summary>
        ~MireRixSpectroDriver()
        {
            Dispose();
        }

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        public override string SerialNumber => instrumentSerialNumber;

        #region Configuration

        public DataSet ConfigurationDS
        {
            get => configurationDs;
            // If the value is the held instance itself, Clear would empty it before Merge, losing
            // the settings, so the merge is skipped.
            set
            {
                // Merged into the same instance, so the settings panel holding it sees the values.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }
                // Rebuilt in either case, because the merged row may carry a different wavelength
                // count.
                InitSpectrumConditions();
            }
        }

        /// <summary>
        /// A new panel on each access, but every panel edits the same dataset instance this driver
        /// reads.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl =>
            new ConfigurationControl(configurationDs, permissionValidator, spectroMessageBoxHelper);

        /// <summary>
        /// No picture of this instrument ships with the part.
        /// </summary>
        public Image InstrumentImage => null;

        /// <summary>
        /// Assumes row 0 exists; InitDriver always leaves at least one complete row.
        /// </summary>
        private MireRixConfigDS.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        private void InitDriver()
        {
            // A missing or unreadable file, or a row of an older format, gives the default row.
            var fileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(fileName))
            {
                configurationDs = new MireRixConfigDS();
                try
                {
                    configurationDs.ReadXml(fileName);
                }
                catch (Exception e)
                {
                    logger.LogError(e, e.Message);
                    CreateDefaultConfiguration();
                }
            }
            else
            {
                CreateDefaultConfiguration();
            }

            // A file that reads without error can still lack a row or a column; for example a
            // missing TimeoutFactor makes IsTimeoutFactorNull true and the whole dataset is
            // replaced by the default.
            if (configurationDs.Configuration.Count == 0
                || ConfigurationRow.IsComPortNull() || ConfigurationRow.IsLocalTriggerNull()
                || ConfigurationRow.IsWavelengthsNull() || ConfigurationRow.IsTimeoutFactorNull())
            {
                CreateDefaultConfiguration();
            }

            // No port is opened at construction; the first operation opens it through
            // EnsureInitialized or CheckConnection.
            IsInitialized = false;
            InitSpectrumConditions();
        }

        private void CreateDefaultConfiguration()
        {
            configurationDs = new MireRixConfigDS();
            // Defaults: port COM1, local trigger off, 31 wavelengths, timeout factor 1.
            configurationDs.Configuration.AddConfigurationRow("COM1", false, 31, 1d);
        }

        /// <summary>
        /// One conditions row: reflectance d/8 SCI, MAV ("11" as MinoltaCM2600 writes it), 31 values
        /// from 400 nm or 36 from 380 nm at 10 nm.
        /// </summary>
        private void InitSpectrumConditions()
        {
            // Only 36 starts at 380 nm; any other count starts at 400 nm, so the default 31 covers
            // 400 to 700 nm.
            var wavelengths = ConfigurationRow.Wavelengths;
            // Cleared first so the business object always holds exactly one conditions row.
            SpectrumConditionsBo.Clear();
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_D8.Code,
                "SPIN",
                wavelengths == 36 ? 380 : 400,
                10,
                wavelengths,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                SupplierName,
                InstrumentDriverId,
                instrumentSerialNumber,
                "",
                "11",
                0,
                0);
        }

        #endregion

        #region Connection

        /// <summary>
        /// Opens the configured port. On failure the text says why and the driver stays
        /// uninitialised.
        /// </summary>
        private bool InitInstrument(out string errorText)
        {
            IsInitialized = false;
            // Closes any earlier port before reopening, so a reconnect never leaves two ports
            // open; IsInitialized stays false until Open succeeds.
            ClosePort();
            var comPort = ConfigurationRow.ComPort;

            // A port missing from the system's list fails here without any attempt to open it.
            if (!ComPortService.GetComPortsAsStrings(true).Contains(comPort))
            {
                errorText = string.Format(TextRes.ER_PORT_NOT_AVAILABLE, comPort);
                return false;
            }

            try
            {
                // 9600 baud, 8 data bits, no parity, one stop bit, no handshake; the newline is
                // the line terminator WriteLine adds and ReadLine waits for.
                port = SerialPortFactory.CreateSerialPort(comPort, 9600, 8, Parity.None, StopBits.One, Handshake.None, "\n");
                // Base timeout for a single answer, 1500 ms at factor 1; Transact resets it per
                // command.
                port.ReadTimeout = AnswerTimeout(1);
                port.WriteTimeout = 1000;
                port.Open();
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                // Disposes a port that was created but failed to open.
                ClosePort();
                errorText = string.Format(TextRes.ER_COULD_NOT_OPEN_PORT, comPort);
                return false;
            }

            IsInitialized = true;
            errorText = string.Empty;
            return true;
        }

        /// <summary>
        /// Reuses an open port; otherwise tries to open one and shows the failure text under the
        /// caller's caption, returning false rather than throwing.
        /// </summary>
        private bool EnsureInitialized(string caption)
        {
            if (IsInitialized)
            {
                return true;
            }
            if (InitInstrument(out var errorText))
            {
                return true;
            }
            spectroMessageBoxHelper.ErrorWithCaption(errorText, caption);
            return false;
        }

        /// <summary>
        /// Truncated to whole milliseconds; for example factor 1.5 with multiplier 20 gives 1500 ×
        /// 20 × 1.5 = 45000 ms.
        /// </summary>
        private int AnswerTimeout(int multiplier) => (int)(TransactionTimeout * multiplier * ConfigurationRow.TimeoutFactor);

        /// <summary>
        /// Sends one command and returns the instrument's answer line. A left-over line of an
        /// earlier exchange is dropped first.
        /// </summary>
        private string Transact(string command, int timeoutMultiplier = 1)
        {
            // Set on every call, because an earlier command may have left a longer timeout for a
            // slow answer.
            port.ReadTimeout = AnswerTimeout(timeoutMultiplier);
            // Without this, a late answer to an earlier command would be read as this command's
            // answer.
            port.DiscardInBuffer();
            logger.LogDebug(command);
            port.WriteLine(command);
            // Throws TimeoutException when no full line arrives in time; each caller catches it
            // and closes the port.
            var answer = port.ReadLine().Trim();
            logger.LogDebug(answer);
            return answer;
        }

        /// <summary>
        /// True for "OK00"; any other answer is shown with the text of its code.
        /// </summary>
        private bool ErrorCheck(string answer, string caption)
        {
            if (answer.StartsWith(NoError, StringComparison.Ordinal))
            {
                return true;
            }

            // A four-character code such as "ER02" is shown with the text GetLiteral finds for it;
            // shorter answers or other prefixes are shown whole as an unknown code.
            if (answer.Length >= 4 && (answer.StartsWith("OK", StringComparison.Ordinal) || answer.StartsWith("ER", StringComparison.Ordinal)))
            {
                spectroMessageBoxHelper.ErrorWithCaption(GetLiteral(answer.Substring(0, 4)), caption);
            }
            else
            {
                spectroMessageBoxHelper.ErrorWithCaption(string.Format(TextRes.ER_UNKNOWN_CODE, answer, string.Empty), caption);
            }
            return false;
        }

        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            // Unlike EnsureInitialized, this always reopens the port, even when one is already
            // open.
            if (!InitInstrument(out var errorText))
            {
                message = errorText;
                return false;
            }

            try
            {
                // The identification answer carries the serial number in its fourth field.
                var answer = Transact("IDR");
                if (!answer.StartsWith(NoError, StringComparison.Ordinal))
                {
                    message = GetLiteral(answer.Length >= 4 ? answer.Substring(0, 4) : answer);
                    ClosePort();
                    return false;
                }
                var fields = answer.Split(',');
                // For an answer "OK00,a,b,c" the serial number is "c"; with fewer than four fields
                // it becomes empty.
                instrumentSerialNumber = fields.Length > 3 ? fields[3] : string.Empty;
            }
            catch (TimeoutException)
            {
                message = TextRes.ERROR_TIMEOUT_RECEIVING_DATA;
                ClosePort();
                return false;
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                message = TextRes.ER_DISCONNECTED;
                ClosePort();
                return false;
            }

            // Rebuilt so the conditions row carries the serial number just read.
            InitSpectrumConditions();
            message = string.Format(TextRes.MESSAGE_CONNECTED, ConfigurationRow.ComPort);
            return true;
        }

        private void ClosePort()
        {
            // The field is cleared and IsInitialized reset before closing, so the driver counts as
            // disconnected even if Close or dispose throws; such errors are only logged.
            var openPort = port;
            port = null;
            IsInitialized = false;
            if (openPort == null)
            {
                return;
            }
            try
            {
                if (openPort.IsOpen)
                {
                    openPort.Close();
                }
                openPort.DisposeAsync().AsTask().Wait();
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
            }
        }

        public void Dispose()
        {
            // Cancelling and then closing the port ends the trigger loop, either by its checks or
            // by ReadLine failing.
            localTriggerCancellation?.Cancel();
            localTriggerCancellation = null;
            ClosePort();
        }

        #endregion

        #region Calibration and measurement

        /// <summary>
        /// Calibration is never demanded by the driver; Calibrate runs only when called.
        /// </summary>
        public bool NeedsCalibration => false;

        public void Calibrate()
        {
            if (!EnsureInitialized(TextRes.CALIBRATE))
            {
                return;
            }

            try
            {
                // Black then white: cancelling either question or a failed black step stops before
                // CAL is sent, with no message of success.
                if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK, TextRes.CAPTION_CALIBRATE_BLACK)
                    == SpectroMessageBoxHelperDialogResult.Cancel)
                {
                    return;
                }
                // The black calibration takes longest to answer.
                if (!ErrorCheck(Transact("UZC", 20), TextRes.CALIBRATE))
                {
                    return;
                }

                if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE, TextRes.CAPTION_CALIBRATE_WHITE)
                    == SpectroMessageBoxHelperDialogResult.Cancel)
                {
                    return;
                }
                // Multiplier 20 gives 30000 ms at factor 1 for the white calibration as well.
                if (!ErrorCheck(Transact("CAL", 20), TextRes.CALIBRATE))
                {
                    return;
                }

                // Reached only when both steps answered with the success code.
                spectroMessageBoxHelper.InformationWithCaption(string.Format(TextRes.MESSAGE_CALIBRATED, DriverDisplayName), TextRes.CALIBRATE);
            }
            catch (TimeoutException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TIMEOUT_RECEIVING_DATA, TextRes.CALIBRATE);
                ClosePort();
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_ERROR_IN_CALIBRATION, TextRes.CALIBRATE);
                ClosePort();
            }
        }

        public bool Measure()
        {
            if (!EnsureInitialized(TextRes.CAPTION_MEASURE))
            {
                return false;
            }

            try
            {
                // Multiplier 4 allows 6000 ms at factor 1; the same answer line holds the status
                // and the data.
                var answer = Transact("MES", 4);
                if (!ErrorCheck(answer, TextRes.CAPTION_MEASURE))
                {
                    return false;
                }
                // A short or non-numeric line throws in AddSpectrum and is reported by the general
                // catch below as no values returned.
                AddSpectrum(answer);
                return true;
            }
            catch (TimeoutException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TIMEOUT_RECEIVING_DATA, TextRes.CAPTION_MEASURE);
                // With the port closed and IsInitialized false, the next measurement reopens it
                // and a late answer cannot be mixed in.
                ClosePort();
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER_NO_VALUES_RETURNED, TextRes.CAPTION_MEASURE);
                ClosePort();
            }
            return false;
        }

        /// <summary>
        /// The measurement line holds the status, then the reflectances in percent: 31 values from
        /// field 5 (400 nm) or 36 from field 3 (380 nm), as MinoltaCM2600
        /// reads them. "52.31" becomes 0.5231.
        /// </summary>
        private void AddSpectrum(string measurementLine)
        {
            var wavelengths = ConfigurationRow.Wavelengths;
            // 36 values are read from fields 3 to 38, 31 values from fields 5 to 35.
            var first = wavelengths == 36 ? 3 : 5;
            var fields = measurementLine.Split(',');
            var values = new double[wavelengths];
            for (var i = 0; i < wavelengths; i++)
            {
                // Each field is a percentage parsed with the invariant culture, so "52.31" becomes
                // 0.5231; a missing field or bad number throws before any event fires.
                values[i] = double.Parse(fields[first + i], CultureInfo.InvariantCulture) / 100;
            }

            // Both events fire only after every value has parsed, so a failed parse fires neither.
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BeginMeasure);
            SpectrumBo.AddSpectrum(values);
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EndMeasure);
        }

        /// <summary>
        /// Reads only the setting, not whether a reader task is running.
        /// </summary>
        public bool IsLocalTrigger() => ConfigurationRow.LocalTrigger;

        /// <summary>
        /// Switches the instrument's measure button on (SWE) and takes each measurement it sends
        /// until StopLocalTrigger.
        /// </summary>
        public bool InitLocalTrigger()
        {
            // With local trigger switched off in the settings this returns false without any
            // message.
            if (!ConfigurationRow.LocalTrigger || !EnsureInitialized(TextRes.CAPTION_MEASURE))
            {
                return false;
            }

            try
            {
                if (!ErrorCheck(Transact("SWE"), TextRes.CAPTION_MEASURE))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER_NOT_ONLINE, TextRes.CAPTION_MEASURE);
                ClosePort();
                return false;
            }

            localTriggerCancellation = new CancellationTokenSource();
            var token = localTriggerCancellation.Token;
            // The loop keeps the port it started with, so it ends when that port closes even
            // though ClosePort nulls the field.
            var triggerPort = port;
            // The token is also passed to Task.Run, so a cancel before the task starts skips it
            // entirely.
            Task.Run(() => ReceiveTriggeredMeasurements(triggerPort, token), token);
            return true;
        }

        private void ReceiveTriggeredMeasurements(ISerialPort triggerPort, CancellationToken token)
        {
            while (!token.IsCancellationRequested && triggerPort.IsOpen)
            {
                string line;
                try
                {
                    line = triggerPort.ReadLine().Trim();
                }
                catch (TimeoutException)
                {
                    // A timeout just means no button press yet; the loop goes round and rechecks
                    // cancellation and the port.
                    continue;
                }
                catch (Exception e)
                {
                    // Any other read error, such as the port closing mid-read, ends the reader
                    // quietly.
                    logger.LogDebug(e, e.Message);
                    return;
                }

                // Only a success line with more than five fields is taken as a measurement; a bare
                // status line such as "OK00" is just logged.
                if (line.StartsWith(NoError, StringComparison.Ordinal) && line.Split(',').Length > 5)
                {
                    AddSpectrum(line);
                }
                else if (line.Length > 0)
                {
                    logger.LogDebug("Local trigger answer: {0}", line);
                }
            }
        }

        public override void StopLocalTrigger()
        {
            // Cancelling first stops the reader; SWD switches the button off, its answer is not
            // checked, and the port is closed in every case.
            localTriggerCancellation?.Cancel();
            localTriggerCancellation = null;
            if (!IsInitialized)
            {
                return;
            }
            try
            {
                Transact("SWD");
            }
            catch (Exception e)
            {
                logger.LogDebug(e, e.Message);
            }
            ClosePort();
        }

        #endregion

        #region ISpectroDriverV2 and ICm2500CDriver

        /// <summary>
        /// Only calibration and spectrum are announced, both with null values; none of the
        /// memory-transfer members below is listed.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            return new Dictionary<DeviceCapability, object>
            {
                { DeviceCapability.CALIBRATE, null },
                { DeviceCapability.Spectrum, null }
            };
        }

        // The CM-2500c's commands for stored samples, targets and measurement conditions are not
        // in this tree (MinoltaCM2600's SDR/TDR/TDS serve the CM-2600d/2500d memory layout). The
        // members below therefore transfer nothing: no folder, no sample, nothing uploaded.

        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            logger.LogDebug("GetSamplesFolder: no CM-2500c sample command, no folder read ({0}).", sampleType);
            // Null means no folder; nothing is sent to the port.
            return null;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            logger.LogDebug("GetTargetFolders: no CM-2500c target command, no folder read ({0}).", sampleType);
            // Null target folder; the port is not used.
            return null;
        }

        public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name,
            CancellationToken cancellationToken = default)
        {
            logger.LogDebug("DownloadSamples: no CM-2500c sample command, no sample read ({0}).", sampleType);
            // Null sample; no command is sent.
            return null;
        }

        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
            CancellationToken cancellationToken = default)
        {
            // Always reports failure with an empty device name.
            newNameOnDevice = string.Empty;
            return false;
        }

        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload,
            CancellationToken cancellationToken = default)
        {
            logger.LogDebug("UploadSamples: no CM-2500c target command, nothing sent ({0}).", sampleType);
            // Zero samples reported as uploaded.
            return 0;
        }

        public IList<Cm2X00Environment> ReadEnvironments()
        {
            // Null leaves the panel's condition editors as they are.
            logger.LogDebug("ReadEnvironments: no CM-2500c condition command, nothing read.");
            // Nothing is read and no port is opened.
            return null;
        }

        public void UploadEnvironments(IEnumerable<Cm2X00Environment> environments)
        {
            // The given environments are not enumerated or sent.
            logger.LogDebug("UploadEnvironments: no CM-2500c condition command, nothing sent.");
        }

        public bool DeleteAllTargets()
        {
            logger.LogDebug("DeleteAllTargets: no CM-2500c target command, nothing deleted.");
            // Always false, and nothing is sent to the instrument.
            return false;
        }

        #endregion
    }
}
