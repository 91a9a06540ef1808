/*
 * Drives a serial spectrophotometer through the native sic* functions of its DLL, exposing it as
 * an ISpectroDriver that measures reflectance spectra, calibrates and can poll for measurements
 * started at the instrument. Settings live in an AlteRioConfigDS loaded from the driver's config
 * file at construction, falling back to a one-row default. The instrument itself is queried
 * lazily: the first operation that needs it runs InitInstrument to learn its geometry. Every
 * device exchange goes through DoCommand or TryReadLorvenexHeader, each opening the port, sending
 * one command and closing it again, and recording failures in lastErrorNumber and lastErrorText
 * for GetStatus. Polling runs on a 2000 ms timer guarded by pollLock and a generation counter, so
 * stopping or calibrating wins over an exchange already in flight.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;

namespace AlteRio
{
    /// <summary>
    /// Inherits configuration saving, spectrum objects and status events from DriverBase; the
    /// explicit interface members further down only forward to those base members.
    /// </summary>
    public class AlteRioSpectroDriver : DriverBase, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        public struct Sichandle
        {
            public ulong LngSicHandle;
        }

        /// <summary>
        /// Size of the unmanaged reply buffer handed to every command, also passed as dwMaxRes;
        /// replies are read back only up to the byte count the DLL reports.
        /// </summary>
        private const int PriroVoMaxResultLength = 2048;
        /// <summary>
        /// Length of the header that sicFmtCommandH fills; TryReadLorvenexHeader copies exactly
        /// this many bytes, and callers read indices 4, 5 and 6 of it.
        /// </summary>
        private const int PriroVoHeaderLength = 12;
        /// <summary>
        /// Return code of the sic* functions that counts as success; any other value is treated as
        /// failure.
        /// </summary>
        private const long SiceOk = 0;
        /// <summary>
        /// Values stored in lastErrorNumber; InitInstrument writes -1 directly, which equals
        /// SpectrodriverError, so callers comparing against this constant see its failures.
        /// </summary>
        public const int SpectrodriverNoError = 0;
        public const int SpectrodriverError = -1;
        /// <summary>
        /// Code reads Configuration[0] throughout, so the load paths replace a row-less dataset
        /// with CreateDefaultConfiguration.
        /// </summary>
        private AlteRioConfigDS configurationDs;
        private const int PollTimerInterval = 2000;
        /// <summary>
        /// Not started by the constructor; InitLocalTrigger sets its interval and enables it, and
        /// OnPollTimer switches it off for the length of each exchange.
        /// </summary>
        private readonly System.Timers.Timer pollTimer;
        /// <summary>
        /// Guards pollGeneration, pollingActive and the timer's Enabled flag, which are touched
        /// from both the caller's thread and the timer thread.
        /// </summary>
        private readonly object pollLock = new object();
        /// <summary>
        /// Raised whenever polling is stopped or paused, so an exchange started under an older
        /// value cannot turn the timer back on.
        /// </summary>
        private int pollGeneration;
        /// <summary>
        /// True between InitLocalTrigger and StopLocalTrigger; Calibrate reads it to decide whether
        /// to pause polling and restart it afterwards.
        /// </summary>
        private bool pollingActive;
        /// <summary>
        /// Public operations reset both error fields at their start, and GetStatus returns them as
        /// the outcome of the most recent call.
        /// </summary>
        private int lastErrorNumber;
        private string lastErrorText;
        /// <summary>
        /// XML text built by a successful CheckConnection and returned by GetDeviceInformation;
        /// other operations reset it to "".
        /// </summary>
        private string deviceInformationStream;
        /// <summary>
        /// Raw tab-separated reply of command 52, parsed by GetMeasuredSpectrum.
        /// </summary>
        private string spectrumString = "";
        /// <summary>
        /// Set by GetMeasuredSpectrum once a spectrum is stored; cleared when a reply is too short
        /// and by ClearSpectrumAvailable.
        /// </summary>
        private bool isSpectrumAvailable;
        /// <summary>
        /// Defaults used until InitInstrument reads the answer to command 200;
        /// InitSpectrumConditions copies whatever values these hold at the time it runs.
        /// </summary>
        private string geometryType = GeometryType.GEOMETRY_D8.Code;
        private string specular = "SPIN";

        /// <summary>
        /// Opens a session on port wCom and returns its handle through sicHandle. These two use
        /// StdCall while the command functions use Cdecl; the declared conventions must match the
        /// DLL's exports.
        /// </summary>
        [DllImport("BYKSIC32.DLL", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int sicOpen(short wCom, short wInstr, out int sicHandle);

        [DllImport("BYKSIC32.DLL", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int sicClose(int sicHandle);

        /// <summary>
        /// Sends dwCmdLen bytes at pCmd and writes up to dwMaxRes reply bytes to pRes, reporting
        /// the count in pdwBytesWritten; both buffers are unmanaged memory owned and freed by the
        /// caller.
        /// </summary>
        [DllImport("BYKSIC32.DLL", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public static extern int sicFmtCommand(int sicHandle, IntPtr pCmd, short dwCmdLen, IntPtr pRes, short dwMaxRes, out short pdwBytesWritten);

        /// <summary>
        /// Like sicFmtCommand, but also fills the reply header at pdwHeaderBytes;
        /// TryReadLorvenexHeader supplies a block of PriroVoHeaderLength bytes for it.
        /// </summary>
        [DllImport("BYKSIC32.DLL", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public static extern int sicFmtCommandH(int sicHandle, IntPtr pCmd, short dwCmdLen, IntPtr pRes, short dwMaxRes, out short pdwBytesWritten, IntPtr pdwHeaderBytes);

        [DllImport("BYKSIC32.DLL", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public static extern int sicRawCommand(int sicHandle, IntPtr pCmd, short dwCmdLen, out IntPtr pRes, short dwMaxRes, out short pdwBytesWritten);

        private readonly IObjectFactory objectFactory;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        /// <summary>
        /// Order matters here: the timer and its handler exist before InitDriver, and InitDriver
        /// loads the configuration before InitSpectrumConditions reads the serial number from it.
        /// </summary>
        public AlteRioSpectroDriver(IObjectFactory objectFactory)
          : base(objectFactory)
        {
            this.objectFactory = objectFactory;
            this.spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            this.ResManager = TextRes.ResourceManager;

            this.pollTimer = new System.Timers.Timer();
            // Without a synchronizing object, Elapsed is raised on a thread-pool thread, so
            // OnPollTimer runs alongside calls made on the caller's thread; hence the lock around
            // polling state.
            this.pollTimer.Elapsed += new ElapsedEventHandler(this.OnPollTimer);
            this.InitDriver();
        }

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public Image InstrumentImage
        {
            get
            {
                // Copying into a new Bitmap detaches the image from the stream, which the using
                // block disposes before the caller gets the result; a missing resource yields
                // null.
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("AlteRio.AlteRio.jpg"))
                {
                    return (stream != null) ? new Bitmap(Image.FromStream(stream)) : null;
                }
            }
        }

        /// <summary>
        /// Any exception while reading, or a file with no row or with a required column null,
        /// replaces the configuration with defaults. IsInitialized is cleared so the first
        /// operation that needs the device runs InitInstrument.
        /// </summary>
        private void InitDriver()
        {
            var configFileName = SpectrometerPathService.GetConfigFileFullFileName(this.InstrumentDriverId);
            try
            {
                if (File.Exists(configFileName))
                {
                    this.configurationDs = new AlteRioConfigDS();
                    this.configurationDs.ReadXml(configFileName);
                }
                else
                {
                    this.CreateDefaultConfiguration();
                }

                // Each listed column must be non-null for the file's settings to be kept;
                // otherwise the whole file is discarded rather than patched.
                if (this.configurationDs.Configuration.Count < 1 ||
                    this.configurationDs.Configuration[0].IsCOMPortNull() ||
                    this.configurationDs.Configuration[0].IsLocalTriggerNull() ||
                    this.configurationDs.Configuration[0].IsInstrumentSerialNumberNull() ||
                    this.configurationDs.Configuration[0].IsLastCalibrationNull() ||
                    this.configurationDs.Configuration[0].IsLocalTriggerNull() ||
                    this.configurationDs.Configuration[0].IsNetProfilingNull())
                {
                    this.CreateDefaultConfiguration();
                }
            }
            catch
            {
                this.CreateDefaultConfiguration();
            }

            this.IsInitialized = false;
            this.InitSpectrumConditions();
        }

        /// <summary>
        /// Replaces the dataset with a fresh one holding a single row; its "COM1:" value has the
        /// form that DoCommand strips down to a port number.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            this.configurationDs = new AlteRioConfigDS();
            this.configurationDs.Configuration.AddConfigurationRow("COM1:", true, "", DateTime.MinValue, false);
        }
        /// <summary>
        /// Rebuilds the single spectrum-conditions row from the current geometry, specular mode and
        /// configured serial number; clearing first keeps exactly one row. The 31 matches the count
        /// of values GetMeasuredSpectrum reads from each reply.
        /// </summary>
        private void InitSpectrumConditions()
        {
            ((DataSet)this.SpectrumConditionsBo).Clear();
            ((Selratia.Biz.Datasets.SpectrumConditionsDS)this.SpectrumConditionsBo).SpectrumConditions.AddSpectrumConditionsRow(
                Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                "Reflectance",
                this.geometryType,
                this.specular,
                400,
                10,
                31,
                "nm",
                "absolute",
                SpectrumOriginType.Measured,
                this.SupplierName,
                this.InstrumentDriverId,
                this.configurationDs.Configuration[0].InstrumentSerialNumber,
                "",
                "11",
                0,
                2);
        }

        /// <summary>
        /// Sends command 200 and maps its answer: "0" selects 45/0 geometry with SPEX, "1" selects
        /// D8 with SPIN, and any other answer keeps the previous values but still marks the driver
        /// initialized. Only a failed exchange leaves IsInitialized false, replacing DoCommand's
        /// error text with the not-connected text. Error boxes appear only when the auto-trigger
        /// configuration does not skip errors.
        /// </summary>
        private void InitInstrument()
        {
            if (!this.DoCommand(200, -1, out string answer))
            {
                this.lastErrorNumber = -1;
                this.lastErrorText = TextRes.ERROR_DEVICE_NOT_CONNECTED;
                if (!this.objectFactory.Create<IAutoTriggerConfiguration>().AutoSkipErrors)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, TextRes.DEVICE_MEASUREMENT);
                }
                return;
            }

            if ("0" == answer)
            {
                this.geometryType = GeometryType.GEOMETRY_45_0.Code;
                this.specular = "SPEX";
            }
            else if ("1" == answer)
            {
                this.geometryType = GeometryType.GEOMETRY_D8.Code;
                this.specular = "SPIN";
            }

            this.IsInitialized = true;
        }

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        public DataSet ConfigurationDS
        {
            get { return this.configurationDs; }
            // Clearing the dataset and then merging that same instance into itself would leave it
            // empty, so this step is skipped when the current instance is passed back. The
            // spectrum conditions are rebuilt either way, picking up a changed serial number.
            set
            {
                if (!ReferenceEquals(this.configurationDs, value))
                {
                    this.configurationDs.Clear();
                    this.configurationDs.Merge(value);
                }
                this.InitSpectrumConditions();
            }
        }

        /// <summary>
        /// Initializes on demand, then sends command 46 and command 52, whose answer is the
        /// spectrum text. Any failed step returns false with the error fields set; after a true
        /// result, IsSpectrumAvailable tells whether a spectrum was actually stored.
        /// </summary>
        public bool Measure()
        {
            this.lastErrorNumber = SpectrodriverNoError;
            this.lastErrorText = "";
            this.deviceInformationStream = "";
            if (!this.IsInitialized)
            {
                this.InitInstrument();
                // InitInstrument reports failure only through lastErrorNumber, which was reset
                // just above, so this check sees only a failure from this call.
                if (SpectrodriverError == this.lastErrorNumber)
                {
                    return false;
                }
            }

            if (!this.IsInitialized)
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_FAILED_TO_INITIALIZE;
                if (!this.objectFactory.Create<IAutoTriggerConfiguration>().AutoSkipErrors)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, TextRes.DEVICE_MEASUREMENT);
                }
                return false;
            }

            // Cleared before the exchange so that a failed Measure leaves no earlier reply in
            // place.
            this.spectrumString = "";
            if (!this.DoCommand(46, -1, out string answer))
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_DEVICE_NOT_CONNECTED;
                if (!this.objectFactory.Create<IAutoTriggerConfiguration>().AutoSkipErrors)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, TextRes.DEVICE_MEASUREMENT);
                }
                return false;
            }

            if (!this.DoCommand(52, -1, out answer))
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_DEVICE_NOT_CONNECTED;
                if (!this.objectFactory.Create<IAutoTriggerConfiguration>().AutoSkipErrors)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, TextRes.DEVICE_MEASUREMENT);
                }
                return false;
            }
            this.spectrumString = answer;
            this.GetMeasuredSpectrum();
            return true;
        }

        /// <summary>
        /// Parses the first 31 tab-separated fields as percentages and stores them as fractions:
        /// the field "45.20" becomes 0.452. A reply shorter than 10 characters counts as no
        /// spectrum and stores nothing.
        /// </summary>
        private void GetMeasuredSpectrum()
        {
            if (this.spectrumString.Length < 10)
            {
                this.isSpectrumAvailable = false;
                return;
            }

            // The explicit format makes '.' the decimal separator whatever the thread's culture
            // is, so parsing does not depend on regional settings.
            var numberFormat = new System.Globalization.NumberFormatInfo
            {
                NumberDecimalSeparator = ".",
                NumberGroupSeparator = ","
            };

            // The flag is lowered before parsing and raised only after the spectrum is stored and
            // the status fired, so an exception while parsing leaves it false.
            this.isSpectrumAvailable = false;
            string[] spectrumStringArray = this.spectrumString.Split('\t');

            var spectrum = new double[31];
            for (int i = 0; i < 31; i++)
            {
                spectrum[i] = Convert.ToDouble(spectrumStringArray[i], numberFormat) / 100d;
            }
            this.SpectrumBo.AddSpectrum(spectrum);
            this.SpectrumBo.SetVisibilityAndFireChangedEvent();
            this.FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.DataArrived);
            this.isSpectrumAvailable = true;
        }

        /// <summary>
        /// Checks the link with three exchanges: command 0, a header read, and command 2, whose
        /// answer is the serial number. On success it builds the connected message, writes the
        /// serial into the configuration row and fills deviceInformationStream; on failure message
        /// carries lastErrorText.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            this.lastErrorNumber = SpectrodriverNoError;
            this.lastErrorText = "";
            this.deviceInformationStream = "";

            if (!this.IsInitialized)
            {
                this.InitInstrument();
                if (SpectrodriverError == this.lastErrorNumber)
                {
                    message = this.lastErrorText;
                    return false;
                }
            }

            if (!this.IsInitialized)
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_FAILED_TO_INITIALIZE;
                message = this.lastErrorText;
                return false;
            }

            // Command 0 is sent only for its side effect of producing a header, which
            // ReadLorvenexHeader fetches next. Its answer is not used.
            if (!this.DoCommand(0, -1, out string answer))
            {
                message = this.lastErrorText;
                return false;
            }

            // If the header cannot be read, this returns false with its error text.
            if (!this.TryReadLorvenexHeader(out string lorvenexHeader))
            {
                message = this.lastErrorText;
                return false;
            }

            char[] lorvenexHeaderArray = lorvenexHeader.ToCharArray();

            // Header bytes 5 and 6 are widened to their character codes, not parsed as digits:
            // codes 3 and 12 give the release "3.12".
            string lorvenexSoftwareRelease = Convert.ToInt32(lorvenexHeaderArray[5]) + "." + Convert.ToInt32(lorvenexHeaderArray[6]);

            if (!this.DoCommand(2, -1, out answer))
            {
                message = this.lastErrorText;
                return false;
            }
            message = TextRes.MESSAGE_CONNECTED
               + "\r\r" + TextRes.MESSAGE_DEVICE_NAME + " " + this.InstrumentDriverId
               + "\r" + TextRes.MESSAGE_SOFTWARE_RELEASE + " " + lorvenexSoftwareRelease
               + "\r" + TextRes.MESSAGE_SERIAL_NUMBER + " " + answer;

            // AcceptChanges only marks the row unchanged in memory; nothing here writes the file,
            // unlike Calibrate and SetConfiguration, which call SaveConfiguration.
            this.configurationDs.Configuration[0].InstrumentSerialNumber = answer;
            this.configurationDs.Configuration[0].AcceptChanges();

            this.deviceInformationStream = "";
            this.deviceInformationStream += "<DeviceStatusStream>";
            this.deviceInformationStream += "<InstrumentSupplier>" + this.SupplierName + "</InstrumentSupplier>";
            this.deviceInformationStream += "<InstrumentType>" + this.InstrumentDriverId + "</InstrumentType>";
            this.deviceInformationStream += "<InstrumentSerialNumber>" + answer + "</InstrumentSerialNumber>";
            this.deviceInformationStream += "<FirmwareVersion>" + lorvenexSoftwareRelease + "</FirmwareVersion>";
            this.deviceInformationStream += "</DeviceStatusStream>";

            return true;
        }

        /// <summary>
        /// Guides the user through two steps: after the white prompt it sends command 55, and after
        /// the black prompt command 54, checking the header status after each. Cancelling a prompt
        /// or any failure stops with the error fields set. Success records the UTC time as
        /// LastCalibration and saves the configuration.
        /// </summary>
        public void Calibrate()
        {
            var timerRunningBeforeCalibrate = false;
            // Pausing raises pollGeneration so that a poll exchange already running cannot
            // re-enable the timer when it finishes; every exit below restarts the timer only if
            // polling was active on entry.
            lock (this.pollLock)
            {
                if (this.pollingActive)
                {
                    this.pollGeneration++;
                    this.pollTimer.Enabled = false;
                    timerRunningBeforeCalibrate = true;
                }
            }

            this.lastErrorNumber = SpectrodriverNoError;
            this.lastErrorText = "";
            this.deviceInformationStream = "";
            if (!this.IsInitialized)
            {
                this.InitInstrument();
                if (SpectrodriverError == this.lastErrorNumber)
                {
                    if (timerRunningBeforeCalibrate)
                    {
                        this.pollTimer.Enabled = true;
                    }

                    return;
                }
            }

            if (!this.IsInitialized)
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_FAILED_TO_INITIALIZE;
                if (!this.objectFactory.Create<IAutoTriggerConfiguration>().AutoSkipErrors)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, TextRes.DEVICE_CALIBRATION);
                }
                if (timerRunningBeforeCalibrate)
                {
                    this.pollTimer.Enabled = true;
                }
                return;
            }

            // Cancelling is recorded as a failure in the error fields but shows no error box.
            if (SpectroMessageBoxHelperDialogResult.Cancel == this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                    TextRes.MESSAGE_CALIBRATE_WHITE, TextRes.CAPTION_CALIBRATE_WHITE))
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_FAILED_TO_INITIALIZE;
                if (timerRunningBeforeCalibrate)
                {
                    this.pollTimer.Enabled = true;
                }
                return;
            }

            if (!this.DoCommand(55, -1, out string answer))
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_DEVICE_NOT_CALIBRATED;
                if (!this.objectFactory.Create<IAutoTriggerConfiguration>().AutoSkipErrors)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_DEVICE_NOT_CALIBRATED, TextRes.DEVICE_CALIBRATION);
                }
                if (timerRunningBeforeCalibrate)
                {
                    this.pollTimer.Enabled = true;
                }
                return;
            }

            // The header is fetched in a separate open/command/close cycle after command 55, so
            // the status it carries refers to the command just sent.
            // Byte 4 of the 12-byte header is taken as the status of the previous command, and 0
            // means success. The char is widened to its code, not parsed as a digit; an unread
            // header counts as failed.
            int status = this.TryReadLorvenexHeader(out answer) ? answer[4] : -1;
            if (0 != status)
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_DEVICE_NOT_CALIBRATED;
                if (!this.objectFactory.Create<IAutoTriggerConfiguration>().AutoSkipErrors)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_DEVICE_NOT_CALIBRATED, TextRes.DEVICE_CALIBRATION);
                }
                if (timerRunningBeforeCalibrate)
                {
                    this.pollTimer.Enabled = true;
                }
                return;
            }

            if (SpectroMessageBoxHelperDialogResult.Cancel == this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                    TextRes.MESSAGE_CALIBRATE_BLACK, TextRes.CAPTION_CALIBRATE_BLACK))
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_DEVICE_NOT_CALIBRATED;
                if (timerRunningBeforeCalibrate)
                {
                    this.pollTimer.Enabled = true;
                }
                return;
            }

            if (!this.DoCommand(54, -1, out answer))
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_DEVICE_NOT_CALIBRATED;
                if (!this.objectFactory.Create<IAutoTriggerConfiguration>().AutoSkipErrors)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_DEVICE_NOT_CALIBRATED, TextRes.DEVICE_CALIBRATION);
                }
                if (timerRunningBeforeCalibrate)
                {
                    this.pollTimer.Enabled = true;
                }
                return;
            }

            // Same header status check as in the white step, now for command 54.
            status = this.TryReadLorvenexHeader(out answer) ? answer[4] : -1;
            if (0 != status)
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_DEVICE_NOT_CALIBRATED;
                if (!this.objectFactory.Create<IAutoTriggerConfiguration>().AutoSkipErrors)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_DEVICE_NOT_CALIBRATED, TextRes.DEVICE_CALIBRATION);
                }
                if (timerRunningBeforeCalibrate)
                {
                    this.pollTimer.Enabled = true;
                }
                return;
            }

            this.spectroMessageBoxHelper.InformationWithCaption(TextRes.DEVICE_CALIBRATED, TextRes.DEVICE_CALIBRATION);

            this.lastErrorNumber = SpectrodriverNoError;
            this.lastErrorText = "";
            this.deviceInformationStream = "";

            // Stored in UTC; SaveConfiguration persists it together with the rest of the row.
            this.configurationDs.Configuration[0].LastCalibration = DateTime.UtcNow;
            this.SaveConfiguration();

            if (timerRunningBeforeCalibrate)
            {
                this.pollTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Each access creates a new control over the current configuration dataset.
        /// </summary>
        public Selratia.Spectrometer.Windows.OnTheWayOut.UI.ConfigurationControlBase ConfigurationControl => new ConfigurationControl(this.configurationDs);

        /// <summary>
        /// The generation captured under the lock ties this tick to the polling session that was
        /// active when it started; ResumePollTimer compares it again at the end.
        /// </summary>
        private void OnPollTimer(object o, ElapsedEventArgs ea)
        {
            // The timer is stopped for the whole exchange, so a slow serial round-trip cannot
            // overlap the next 2000 ms tick. Every path that leaves this method turns it back on,
            // unless polling was stopped or paused in the meantime.
            int generation;
            lock (this.pollLock)
            {
                // A tick already queued when the timer was disabled can still arrive; this check
                // drops it.
                if (!this.pollTimer.Enabled)
                {
                    return;
                }
                generation = this.pollGeneration;
                pollTimer.Enabled = false;
            }
            // Only the error fields are reset here, so a failure during a poll is visible through
            // GetStatus.
            this.lastErrorText = "";
            this.lastErrorNumber = SpectrodriverNoError;
            if (!this.DoCommand(58, -1, out string answer))
            {
                this.ResumePollTimer(generation);
                return;
            }

            // Command 58 replies "0", "2" or something else. On "0" there is no read, and
            // polling resumes without touching the available flag.
            if (answer == "0")
            {
                this.ResumePollTimer(generation);
                return;
            }

            if ("2" == answer)
            {
                // The answer to command 53 and whether it succeeded are ignored; polling resumes
                // either way.
                this.DoCommand(53, -1, out _);
                this.ResumePollTimer(generation);
                return;
            }

            if (!this.DoCommand(52, -1, out answer))
            {
                this.ResumePollTimer(generation);
            }
            this.spectrumString = answer;
            this.GetMeasuredSpectrum();
            this.ResumePollTimer(generation);
        }

        /// <summary>
        /// Example: a tick captures generation 3, StopLocalTrigger raises it to 4 during the
        /// exchange, and this call sees 3 ≠ 4 and leaves the timer off.
        /// </summary>
        private void ResumePollTimer(int generation)
        {
            lock (this.pollLock)
            {
                if (generation == this.pollGeneration)
                {
                    this.pollTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Starts polling only once InitInstrument has succeeded, and returns false otherwise
        /// without touching the timer. The interval is set before Enabled, so the first tick comes
        /// 2000 ms later.
        /// </summary>
        public bool InitLocalTrigger()
        {
            if (!this.IsInitialized)
            {
                this.InitInstrument();
            }
            if (!this.IsInitialized)
            {
                return false;
            }
            this.pollTimer.Interval = PollTimerInterval;
            lock (this.pollLock)
            {
                this.pollingActive = true;
                this.pollTimer.Enabled = true;
            }
            return true;
        }

        /// <summary>
        /// Reads the configured trigger mode, not whether polling is running; a null dataset counts
        /// as no local trigger.
        /// </summary>
        public bool IsLocalTrigger()
        {
            return (null != this.configurationDs) && this.configurationDs.Configuration[0].LocalTrigger;
        }

        /// <summary>
        /// Raising the generation under the lock keeps any exchange in flight from turning the
        /// timer back on; polling stays off until InitLocalTrigger runs again.
        /// </summary>
        public override void StopLocalTrigger()
        {
            lock (this.pollLock)
            {
                this.pollingActive = false;
                this.pollGeneration++;
                this.pollTimer.Enabled = false;
            }
        }
        /// <summary>
        /// Disposal stops polling through StopLocalTrigger.
        /// </summary>
        public void Dispose()
        {
            this.StopLocalTrigger();
        }

        /// <summary>
        /// Explicit implementations that forward to the DriverBase members of the same name.
        /// </summary>
        string ISpectroDriver.InstrumentDriverId => base.InstrumentDriverId;
        string ISpectroDriver.SupplierName => base.SupplierName;
        SpectrumBO ISpectroDriver.Spectrum { get => base.Spectrum; set => base.Spectrum = value; }

        /// <summary>
        /// Also backs DriverMasterInstrumentType and DisplayName.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.PRIROVO_SPECTRO_GUIDE;

        /// <summary>
        /// Reloads configuration from the file; unlike InitDriver, ReadXml exceptions propagate. A
        /// row-less table makes Configuration[0] throw IndexOutOfRangeException, and that case or a
        /// NullReferenceException falls back to defaults and returns false. A null serial or
        /// trigger column falls back to defaults and still returns true.
        /// </summary>
        public bool Init()
        {
            var configFileName = SpectrometerPathService.GetConfigFileFullFileName(this.InstrumentDriverId);
            if (File.Exists(configFileName))
            {
                this.configurationDs = new AlteRioConfigDS();
                this.configurationDs.ReadXml(configFileName);
            }
            else
            {
                this.CreateDefaultConfiguration();
            }

            try
            {
                if (this.configurationDs.Configuration[0].IsInstrumentSerialNumberNull()
                    || this.configurationDs.Configuration[0].IsLocalTriggerNull())
                {
                    this.CreateDefaultConfiguration();
                }
            }
            catch (IndexOutOfRangeException)
            {
                this.CreateDefaultConfiguration();
                return false;
            }
            catch (NullReferenceException)
            {
                this.CreateDefaultConfiguration();
                return false;
            }
            return true;
        }

        public string GetDeviceCapabilities()
        {
            // The resource is read into a fixed 32767-byte buffer in a single Read; only the bytes
            // read are decoded. A larger file makes Read throw, and the result is "".
            var buffer = new byte[32767];
            string resultString;
            var bytesRead = 0;
            try
            {
                // A missing resource leaves bytesRead at 0, so resultString is "", IndexOf returns
                // -1, Substring throws and the method returns "".
                System.IO.Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("AlteRio.DeviceCapabilities.xml");
                if (resourceStream != null)
                    bytesRead = resourceStream.Read(buffer, 0, (int)resourceStream.Length);

                // ASCII decoding turns any byte above 127 into '?'.
                resultString = Encoding.ASCII.GetString(buffer, 0, bytesRead);

                // find the beginning of the xml stream
                int iPos = resultString.IndexOf("<", 0, resultString.Length, StringComparison.Ordinal);
                // remove top of file -> stream does not start with the <?xml version="1.0"?> syntax
                resultString = resultString.Substring(iPos);
            }
            catch
            {
                return "";
            }

            return resultString;
        }

        event MeasureStatusEventHandler ISpectroDriver.MeasureStatus { add => base.MeasureStatus += value; remove => base.MeasureStatus -= value; }
        void ISpectroDriver.SaveConfiguration() => base.SaveConfiguration();
        SpectrumConditionsDS ISpectroDriver.SpectrumConditions => base.SpectrumConditions;

        /// <summary>
        /// Callers clear this after taking a spectrum; the next parsed reply sets it again.
        /// </summary>
        public void ClearSpectrumAvailable()
        {
            this.isSpectrumAvailable = false;
        }

        public bool ProfileUsage => false;

        public bool IsSpectrumAvailable()
        {
            return this.isSpectrumAvailable;
        }

        /// <summary>
        /// Returns whatever the most recent operation stored, which can include a poll tick on the
        /// timer thread.
        /// </summary>
        public void GetStatus(out int errorNumber, out string errorText)
        {
            errorNumber = this.lastErrorNumber;
            errorText = this.lastErrorText;
        }

        /// <summary>
        /// Runs a full CheckConnection each time, so the XML reflects a fresh exchange; on failure
        /// it returns "" and puts the message in errorString.
        /// </summary>
        public string GetDeviceInformation(out string errorString)
        {
            if (!this.CheckConnection(out string message, false))
            {
                errorString = message;
                return "";
            }

            errorString = "";
            return this.deviceInformationStream;
        }

        /// <summary>
        /// Takes an XML stream whose ConfigurationStream table supplies Trigger and LastCalibration
        /// in its first row. Trigger is compared in lower case, so "Local" sets LocalTrigger true
        /// and any other text sets it false. After saving, the instrument is queried again, and
        /// IsInitialized follows that outcome.
        /// </summary>
        public bool SetConfiguration(string configurationStream, out string errorText)
        {
            var sourceDs = new DataSet();
            errorText = "";
            try
            {
                sourceDs.ReadXml(new StringReader(configurationStream));
            }
            catch (Exception e)
            {
                errorText = $"AlteRio.Driver.SetConfiguration: Configuration Stream could not be read. {e.Message}";
                return false;
            }

            var trigger = (string)sourceDs.Tables["ConfigurationStream"].Rows[0]["Trigger"];
            AlteRioConfigDS.ConfigurationRow row = this.configurationDs.Configuration[0];
            row.LocalTrigger = "local" == trigger.ToLower();
            var calibrationDate = Convert.ToDateTime(sourceDs.Tables["ConfigurationStream"].Rows[0]["LastCalibration"]);
            row.LastCalibration = calibrationDate;
            this.SaveConfiguration();
            // Reset first, because InitInstrument writes the error fields only when it fails.
            this.lastErrorNumber = SpectrodriverNoError;
            this.lastErrorText = "";
            this.InitInstrument();
            if (this.lastErrorNumber != SpectrodriverNoError)
            {
                errorText = this.lastErrorText;
                this.IsInitialized = false;
                return false;
            }
            this.IsInitialized = true;
            return true;
        }


        /// <summary>
        /// Runs one complete port session: open, send, close. A negative commandSecond sends a
        /// single byte, and every caller here passes -1. The reply is decoded as ASCII from the
        /// first bytesWritten bytes; a failed open, send or close returns false with the error
        /// fields set and answer "", so a failed close discards a reply already received.
        /// </summary>
        private bool DoCommand(int commandFirst, int commandSecond, out string answer)
        {
            answer = "";
            // Port text "COM3:" loses "COM" and ":" and parses to 3; text without a number makes
            // Convert.ToInt16 throw before any port is opened.
            short wCom = Convert.ToInt16(this.configurationDs.Configuration[0].COMPort.Replace("COM", "").Replace(":", ""));

            int sicReturnValue;
            int lngSicHandle = 0;
            short bytesWritten;
            try
            {
                sicReturnValue = sicOpen(wCom, 10, out lngSicHandle);
            }
            catch (Exception exception)
            {
                var message = exception.Message;
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_FAILED_TO_OPEN + " " + message;
                sicClose(lngSicHandle);
                return false;
            }
            if (SiceOk != sicReturnValue)
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_FAILED_TO_OPEN;
                sicClose(lngSicHandle);
                return false;
            }

            short maxResLenth = Convert.ToInt16(PriroVoMaxResultLength);
            byte[] cmd;
            if (commandSecond < 0)
            {
                cmd = new byte[1];
                cmd[0] = (byte)commandFirst;
            }
            else
            {
                cmd = new byte[2];
                cmd[0] = (byte)commandFirst;
                cmd[1] = (byte)commandSecond;
            }

            // Command and reply buffers are copied to unmanaged memory for the native call and
            // freed in the finally block, including on the early return after a failed send.
            var sizeOfCmdBytes = Marshal.SizeOf(cmd[0]) * cmd.Length;
            var pntrCmdBytes = Marshal.AllocHGlobal(sizeOfCmdBytes);
            var cmdLength = Convert.ToInt16(sizeOfCmdBytes);
            var result = new byte[PriroVoMaxResultLength];
            var resultPntr =
              Marshal.AllocHGlobal(Marshal.SizeOf(result[0]) * result.Length);

            try
            {
                Marshal.Copy(cmd, 0, pntrCmdBytes, cmd.Length);
                // Copying the zeroed array initializes the unmanaged reply buffer, whose contents
                // after AllocHGlobal are arbitrary.
                Marshal.Copy(result, 0, resultPntr, result.Length);
                sicReturnValue = sicFmtCommand(lngSicHandle,
                    pntrCmdBytes,
                    cmdLength,
                    resultPntr,
                    maxResLenth,
                    out bytesWritten);
                if (SiceOk != sicReturnValue)
                {
                    this.lastErrorNumber = SpectrodriverError;
                    this.lastErrorText = TextRes.ERROR_SENDING_COMMAND;
                    sicClose(lngSicHandle);
                    return false;
                }
                // Only the bytes the DLL reports are copied back and later decoded.
                if (bytesWritten > 0)
                {
                    Marshal.Copy(resultPntr, result, 0, bytesWritten);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pntrCmdBytes);
                Marshal.FreeHGlobal(resultPntr);
            }

            sicReturnValue = sicClose(lngSicHandle);
            if (SiceOk != sicReturnValue)
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_CLOSING_PORT;
                return false;
            }

            var asCi = new ASCIIEncoding();
            answer = "";
            if (bytesWritten > 0)
            {
                answer = asCi.GetString(result, 0, bytesWritten);
            }

            return true;
        }

        /// <summary>
        /// Fetches the 12-byte reply header by sending command 2 through sicFmtCommandH in its own
        /// port session. The header is decoded byte for byte as ASCII, and it is "" on any failure.
        /// </summary>
        /// <returns>false, with lorvenexHeader "" and the error fields set, when the header could not
        /// be read; true with all 12 characters otherwise.</returns>
        private bool TryReadLorvenexHeader(out string lorvenexHeader)
        {
            lorvenexHeader = "";

            short wCom = Convert.ToInt16(this.configurationDs.Configuration[0].COMPort.Replace("COM", "").Replace(":", ""));

            int sicReturnValue;
            int lngSicHandle = 0;
            short bytesWritten;
            try
            {
                sicReturnValue = sicOpen(wCom, 10, out lngSicHandle);
            }
            catch (Exception exception)
            {
                var message = exception.Message;
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_FAILED_TO_OPEN + " " + message;
                sicClose(lngSicHandle);
                return false;
            }
            if (SiceOk != sicReturnValue)
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_FAILED_TO_OPEN;
                sicClose(lngSicHandle);
                return false;
            }

            short maxResLenth = Convert.ToInt16(PriroVoMaxResultLength);
            // Command 2 is sent here for the header it produces; its reply body is copied back but
            // not returned.
            byte[] cmd = { 2 };
            var sizeOfCmdBytes = Marshal.SizeOf(cmd[0]) * cmd.Length;
            var pntrCmdBytes = Marshal.AllocHGlobal(sizeOfCmdBytes);
            var cmdLength = Convert.ToInt16(sizeOfCmdBytes);
            var result = new byte[PriroVoMaxResultLength];
            var resultPntr =
              Marshal.AllocHGlobal(Marshal.SizeOf(result[0]) * result.Length);

            // A separate unmanaged block that the DLL fills with the header; it is copied back in
            // full even when the reply body is empty.
            var lorvenexHeaderTmp = new byte[PriroVoHeaderLength];
            var pntrLorvenexHeader =
              Marshal.AllocHGlobal(Marshal.SizeOf(lorvenexHeaderTmp[0]) * lorvenexHeaderTmp.Length);

            try
            {
                Marshal.Copy(cmd, 0, pntrCmdBytes, cmd.Length);
                Marshal.Copy(result, 0, resultPntr, result.Length);
                sicReturnValue = sicFmtCommandH(lngSicHandle,
                    pntrCmdBytes,
                    cmdLength,
                    resultPntr,
                    maxResLenth,
                    out bytesWritten,
                    pntrLorvenexHeader);
                if (SiceOk != sicReturnValue)
                {
                    this.lastErrorNumber = SpectrodriverError;
                    this.lastErrorText = TextRes.ERROR_SENDING_COMMAND;
                    sicClose(lngSicHandle);
                    return false;
                }
                if (bytesWritten > 0)
                {
                    Marshal.Copy(resultPntr, result, 0, bytesWritten);
                }

                Marshal.Copy(pntrLorvenexHeader, lorvenexHeaderTmp, 0, PriroVoHeaderLength);
            }
            finally
            {
                Marshal.FreeHGlobal(pntrCmdBytes);
                Marshal.FreeHGlobal(resultPntr);
                Marshal.FreeHGlobal(pntrLorvenexHeader);
            }

            sicReturnValue = sicClose(lngSicHandle);
            if (SiceOk != sicReturnValue)
            {
                this.lastErrorNumber = SpectrodriverError;
                this.lastErrorText = TextRes.ERROR_CLOSING_PORT;
                return false;
            }

            var asCi = new ASCIIEncoding();
            // ASCII decoding maps bytes above 127 to '?', so callers reading header characters as
            // codes see 63 for such bytes.
            lorvenexHeader = asCi.GetString(lorvenexHeaderTmp, 0, PriroVoHeaderLength);
            return true;
        }

        /// <summary>
        /// Fixed at false; LastCalibration is recorded but not used to compute it.
        /// </summary>
        public bool NeedsCalibration => false;
    }
}
