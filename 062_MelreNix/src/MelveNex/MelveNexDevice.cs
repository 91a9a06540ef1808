/*
 * Drives one MelveNex instrument through the native MelveNexManager calls and keeps it as a single
 * static instance, which GetInstance reuses or replaces according to the port. Open obtains a
 * handle that the command paths rely on, and Close or Dispose releases it; a handle of 0 marks the
 * closed state. Typed commands are built as MelveNexCommand objects and sent through the locked
 * Execute overload, which retries busy or incomplete replies and fills a response object. Failure
 * codes go to MelveNexErrorHandler together with the command code read from the first two bytes.
 * Online mode binds a MeasureWorker task to a cancellation source and prepares the device with
 * PinControl and a startup command; StartMeasurement then signals the worker's event.
 */
using MelreNix;
using MelreNix.MelveNex;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MelreNix.MelveNex
{
    /// <summary>
    /// Represents an instrument connected to the USB port or via the USB/COM converter.
    /// </summary>
    public class MelveNexDevice : IDisposable
    {
        #region Fields

        private readonly ISpectrometerLogger logger;
        /// <summary>
        /// Shared by all callers: GetInstance decides whether to reuse it, and Dispose clears it so
        /// that the next GetInstance builds a new device.
        /// </summary>
        private static MelveNexDevice instance = null;
        /// <summary>
        /// Tab-separated info text cached by ReadInfo; GetInfo refreshes it only while it is null
        /// or empty.
        /// </summary>
        private string info;

        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Open COM port for low level communicating with instrument.
        /// </summary>
        internal int Handle { get; private set; }

        /// <summary>
        /// Number of port.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// Set to false by the constructor and by Close; no code in this class sets it to true.
        /// </summary>
        public bool IsInitalized { get; set; }

        /// <summary>
        /// Built in the constructor with a back reference to this device; StartOnlineMode rebuilds
        /// it only when it is null.
        /// </summary>
        public MeasureWorker MeasureWorker { get; private set; }

        /// <summary>
        /// StartOnlineMode creates it without starting it and builds a new one only after the
        /// previous task has completed.
        /// </summary>
        public Task MeasureTask { get; private set; }

        #endregion Properties

        #region Construct, destruct

        /// <summary>
        /// A device open on a different port is replaced; otherwise the stored object is returned.
        /// For example, with an instance open on port 3, a call for port 4 disposes it and returns
        /// a new device that is not yet open.
        /// </summary>
        public static MelveNexDevice GetInstance(int port, ISpectrometerLogger logger, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
        {
            // Reused only while it is open on the requested port; in that case the logger and
            // helper passed in are ignored.
            if (instance != null && instance.IsOpen && instance.Port == port)
            {
                return instance;
            }
            if (instance == null)
            {
                instance = new MelveNexDevice(port, logger, aSpectroMessageBoxHelper);
                return instance;
            }

            if (instance != null && instance.IsOpen && instance.Port != port)
            {
                // Dispose also sets the static field to null before the new device is assigned.
                instance.Dispose();
                instance = new MelveNexDevice(port, logger, aSpectroMessageBoxHelper);
                return instance;
            }
            // An instance that is closed is returned as it is, even when port differs from its
            // Port, so it keeps its original port, logger and helper.
            if (instance != null)
            {
                return instance;
            }
            throw new SpectrometerNotConnectedException(SpectroLiteralsResx.InstrumentNotConnected);
        }

        /// <summary>
        /// Constructs the object.
        /// </summary>
        /// <param name="port"></param>
        private MelveNexDevice(int port, ISpectrometerLogger logger, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
        {
            IsInitalized = false;

            this.logger = logger;
            spectroMessageBoxHelper = aSpectroMessageBoxHelper;
            Port = port;

            // The worker receives this device; no task exists until StartOnlineMode creates one.
            MeasureWorker = new MeasureWorker(this, logger);
        }

        #endregion Construct, destruct

        #region Public methods

        /// <summary>
        /// The device must be opened before work with it.
        /// </summary>
        public void Open()
        {
            logger.LogDebug("Open()");

            // A non-zero Handle means the device is already open, so the repeated calls from
            // Execute, ReadInfo and StartOnlineMode do nothing further.
            if (Handle != 0)
            {
                return;
            }

            int result;
            // At most three attempts: the post-increment compares 0, 1 and then 2 with 2, so the
            // third pass ends the loop. Attempts repeat back to back with no delay, and only after
            // codes 513, 200 or 199.
            int tryAgain = 0;
            do
            {
                int handle = 0;
                result = MelveNexManager.OpenCmd(Port, ref handle);
                // A zero result with a handle of 0 or less leaves Handle at 0 without raising an
                // error, so IsOpen stays false.
                if (result == 0 && handle > 0)
                {
                    Handle = handle;
                }
                if (result != 513 && result != 200 && result != 199)
                {
                    break;
                }
            }
            while (tryAgain++ < 2);

            // Only the code from the last attempt is reported.
            if (result != 0)
            {
                MelveNexErrorHandler.HandleDllError(result, 0);
            }
        }

        /// <summary>
        /// It is important to close serial port as soon as possible to allow access for other applications.
        /// </summary>
        public void Close()
        {
            logger.LogDebug("Close()");
            // Cleared even when the port is already closed.
            IsInitalized = false;

            if (this.Handle == 0)
            {
                return;
            }
            int result = MelveNexManager.CloseCmd(this.Handle);
            // Handle is zeroed before the error is handled, so a failed close still leaves the
            // device marked closed, and a later Open requests a new handle.
            this.Handle = 0;
            if (result != 0)
            {
                MelveNexErrorHandler.HandleDllError(result, 0);
            }
        }

        /// <summary>
        /// Execute raw command.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="sendOnly"></param>
        /// <param name="readOnly"></param>
        /// <returns></returns>
        public ReturnData Execute(byte[] cmd, bool sendOnly, bool readOnly)
        {
            int lengthOfRecieved = 0;
            // 16 KiB receive buffer; lengthOfRecieved reports how much of it the DLL filled.
            byte[] result = new byte[1024 * 16];

            // Opens the port on demand and leaves it open afterwards, unlike ReadInfo.
            Open();
            try
            {
                int errorCode;
                // With sendOnly the reply capacity passed is 0, so no reply is read back. With
                // readOnly, cmd is not sent and only pending data is read. With neither flag, the
                // command is sent and the reply is read into the full buffer.
                if (sendOnly)
                {
                    errorCode = MelveNexManager.LORVENEXCom_RawCommand(Handle, cmd, cmd.Length, result, 0, ref lengthOfRecieved);
                }
                else if (readOnly)
                {
                    errorCode = MelveNexManager.LORVENEXCom_ReadOnlyRawData(Handle, result, result.Length, ref lengthOfRecieved);
                }
                else
                {
                    errorCode = MelveNexManager.LORVENEXCom_RawCommand(Handle, cmd, cmd.Length, result, result.Length, ref lengthOfRecieved);
                }

                if (errorCode != 0)
                {
                    short code = ExtractCommandCode(cmd); // First two bytes store command code.
                    MelveNexErrorHandler.HandleDllError(errorCode, code);
                }
            }
            finally
            {
                logger.LogDebug("Execute done");
            }
            // Copies only the bytes received, so an empty reply gives an empty ReturnData.
            List<byte> returnValue = new List<byte>(lengthOfRecieved);
            for (int i = 0; i < lengthOfRecieved; i++)
            {
                returnValue.Add(result[i]);
            }
            return new ReturnData(returnValue.ToArray());
        }

        /// <summary>
        /// Little-endian: the bytes {0x1B, 0x01} give 27 + 256 × 1 = 283. An input shorter than two
        /// bytes gives 0.
        /// </summary>
        private static short ExtractCommandCode(IList<byte> cmd)
        {
            if (cmd.Count < 2)
            {
                return 0;
            }
            return (short)(cmd[0] + 256 * cmd[1]);
        }

        public ReturnData Execute(SendData cmd, bool sendOnly, bool readOnly)
        {
            return Execute(cmd.ToArray(), sendOnly, readOnly);
        }

        public ReturnData Execute(SendData cmd)
        {
            return Execute(cmd, false, false);
        }

        /// <summary>
        /// Read info (device name, firmware version etc.).
        /// </summary>
        /// <returns></returns>
        public void ReadInfo()
        {
            // 8192-character text buffer; the length returned by the DLL trims it through
            // ToString(0, length).
            StringBuilder text = new StringBuilder(1024 * 8);
            int length = 0;

            Open();
            try
            {
                int errorCode = MelveNexManager.LORVENEXCom_Info(Handle, text, text.Capacity, ref length);
                if (errorCode != 0)
                {
                    MelveNexErrorHandler.HandleDllError(errorCode, 0);
                }
                info = text.ToString(0, length);
            }
            finally
            {
                // Close runs in finally, so reading the info also releases a port that was open
                // before the call, even though Open returned early in that case.
                Close();
            }
        }

        /// <summary>
        /// Gets device info.
        /// </summary>
        /// <param name="index">Index: 0 - PortNumber, 1 - DeviceName, 2 - Firmware, 3 - SerialNumber,  4 - DeviceNumber.</param>
        /// <returns></returns>
        private string GetInfo(int index)
        {
            // Lazy: the first access reads from the device, and later accesses split the cached
            // text on tabs; an index past the last field throws IndexOutOfRangeException.
            if (string.IsNullOrEmpty(info))
            {
                ReadInfo();
            }
            string[] parts = info.Split('\t');
            return parts[index];
        }

        /// <summary>
        /// Device name.
        /// </summary>
        public string Name
        {
            get
            {
                // Field 1 of the info text. When the info is not cached, reading this triggers
                // ReadInfo and so closes the port.
                return GetInfo(1);
            }
        }

        /// <summary>
        /// Whether the device is open.
        /// </summary>
        public bool IsOpen
        {
            get { return Handle != 0; }
        }

        /// <summary>
        /// Returns device info.
        /// </summary>
        /// <returns></returns>
        public string Info()
        {
            // Passes the current Handle straight to the manager without opening the port first.
            return MelveNexManager.GetInfo(Handle);
        }

        /// <summary>
        /// Starts online mode: opens the port and create measure task.
        /// </summary>
        /// <param name="initParams"></param>
        public bool StartOnlineMode(InitParameters initParams)
        {
            logger.LogDebug("StartOnlineMode");

            // A null argument returns false before any state changes.
            if (initParams == null)
            {
                return false;
            }

            if (MeasureWorker == null)
            {
                MeasureWorker = new MeasureWorker(this, logger);
            }

            // The task is created again, with a fresh cts, once a stopped task has finished.
            if (MeasureTask == null || MeasureTask.IsCompleted)
            {
                // A cancelled source cannot be un-cancelled, so it is replaced before a token is
                // taken. The lambda reads the cts field again when the task runs.
                if (cts.IsCancellationRequested)
                {
                    cts = new CancellationTokenSource();
                }
                MeasureTask = new Task(() => MeasureWorker.MeasureThreadRun(initParams.ImageMode, cts.Token), cts.Token);
            }

            try
            {
                // Any MelveNexException raised by these steps makes the method return false while
                // the task stays in the Created state; a later call reuses that task and starts
                // it. Other exception types reach the caller.
                Open();
                PinControl(initParams.PinControl);
                Execute(initParams.StartupCommand);

                // Clears any earlier signal, so only a later StartMeasurement sets the event
                // again.
                MeasureWorker.MeasureEvent.Reset();
            }
            catch (MelveNexException)
            {
                return false;
            }

            // Start is called only while the task is still in the Created state.
            if (MeasureTask.Status == TaskStatus.Created)
            {
                // Starting a task twice throws, so a task already running from an earlier call is
                // left alone.
                MeasureTask.Start();
            }
            return true;
        }

        /// <summary>
        /// Stops measure task and closes port.
        /// </summary>
        public void StopOnlineMode()
        {
            logger.LogDebug("StopOnlineMode");

            // A second stop is skipped: once the source is cancelled, further calls return at once
            // until StartOnlineMode replaces it.
            if (cts.IsCancellationRequested)
            {
                return;
            }

            cts.Cancel();
            // Blocks the caller for 500 ms after signalling; MeasureTask itself is not awaited.
            Thread.Sleep(500);
        }

        /// <summary>
        /// Raise flag for measure operation.
        /// </summary>
        public void StartMeasurement()
        {
            logger.LogDebug("StartMeasurement");
            // The worker exists from the constructor onward, so the event can be set without a
            // null check.
            MeasureWorker.MeasureEvent.Set();
        }

        public void Dispose()
        {
            logger.LogDebug("Dispose");
            // Stops the worker first and then releases the port, so the task is signalled before
            // the handle drops to 0.
            StopOnlineMode();
            Close();

            if (!cts.IsCancellationRequested)
            {
                cts.Cancel();
                cts.Dispose();
            }
            // GetInstance builds a fresh device on its next call.
            instance = null;
        }

        #endregion Public methods

        #region For measurement subsystem
        public void Execute(MelveNexCommand command, BycMacResponse response)
        {
            // The default of 50 retries allows up to 51 calls, each busy or incomplete reply
            // followed by a 200 ms sleep, which is about 10.2 s at most. The port is opened only
            // if it is closed.
            this.Execute(command, response, 50, false);
        }

        /// <summary>
        /// Executes command, filling data fileds.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="response"></param>
        public void Execute(MelveNexCommand command, BycMacResponse response, int numberOfRetries, bool autoOpen)
        {
            // Locking on this serialises these calls with Execute(byte[]) across callers and the
            // measurement task; the raw Execute overloads with flags do not take this lock.
            lock (this)
            {
                // With autoOpen, Open is always called; it returns at once when the port is
                // already open.
                if (autoOpen || Handle == 0)
                {
                    Open();
                }

                var cmd = command.GetRawData();

                int length = 0;
                // Seeding result with 200 makes the loop run its first call.
                int result = 200;
                int tryAgain = 0;
                // The loop continues only on 200 or 199, for at most numberOfRetries + 1 calls;
                // for example, 15 allows 16.
                while ((result == 200 || result == 199) && tryAgain < numberOfRetries + 1)
                {
                    tryAgain++;
                    result = MelveNexManager.RawCmd(Handle, cmd, response.RawData, ref length);
                    if (result == 200 || result == 199)
                    {
                        //200 ... Incomplete readout
                        //199 ... Device busy

                        Thread.Sleep(200);
                    }
                }

                // A code that is still 200 or 199 after the last retry is passed on like any other
                // failure.
                if (result != 0)
                {
                    short code = ExtractCommandCode(cmd); // First two bytes store command code
                    MelveNexErrorHandler.HandleDllError(result, code);
                }

                // Assigned only after error handling, so a failing call leaves the response's
                // length as it was.
                response.RawDataLength = length;
            }
        }

        /// <summary>
        /// Executes command.
        /// </summary>
        /// <param name="command"></param>
        public BycMacResponse Execute(MelveNexCommand command)
        {
            BycMacResponse response = new BycMacResponse();
            Execute(command, response);
            return response;
        }

        /// <summary>
        /// Executes command.
        /// </summary>
        /// <param name="cmd"></param>
        public void Execute(byte[] cmd)
        {
            // Shares the lock with the retrying Execute, but it neither opens the port nor
            // retries, and the formatted reply text is discarded.
            lock (this)
            {
                StringBuilder result = new StringBuilder(1024 * 8);
                int length = 0;

                int errorCode = MelveNexManager.LORVENEXCom_FmtCommand(Handle, cmd, cmd.Length, result, result.Capacity, ref length);
                if (errorCode != 0)
                {
                    short code = ExtractCommandCode(cmd); // First two bytes contains command code.
                    MelveNexErrorHandler.HandleDllError(errorCode, code);
                }
            }
        }

        public void WaitForDeviceReadyForReading()
        {
            // A pause, then a status query that opens the port itself and allows up to 16 calls on
            // busy replies, then another pause. The reply is discarded and any exception is
            // swallowed, so the only effect is the delay for the caller.
            Thread.Sleep(50);

            try
            {
                SendMeasurementStatus();
            }
            catch (Exception)
            {
            }
            Thread.Sleep(50);
        }

        /// <summary>
        /// Executes UNIT IDENTIFICATION command (numebr: 283).
        /// </summary>
        /// <returns></returns>
        public UnitIdentificationRsp UnitIdentification()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.UnitIdentificationCodes);
            var response = new UnitIdentificationRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// Executes MAINBOARD NUMBER command (number: 287).
        /// </summary>
        public MainboardNumberRsp MainboardNumber()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.MainboardNumber);
            var response = new MainboardNumberRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// Executes PIN CONTROL command (number: 115).
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public BycMacResponse PinControl(bool enable)
        {
            var cmd = new MelveNexCommand(MelveNexCommand.PinControl);
            // The flag is sent as a single byte, 1 or 0.
            cmd.AddParameter(enable ? (byte)1 : (byte)0);
            return Execute(cmd);
        }

        /// <summary>
        /// SEND MEASUREMENT STATUS command (number: 295).
        /// </summary>
        /// <returns></returns>
        public SendMeasurementStatusRsp SendMeasurementStatus()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendMeasurementStatusSpectrometer);
            var response = new SendMeasurementStatusRsp();
            // Forces an open and allows 15 retries instead of the default 50.
            Execute(cmd, response, 15, true);
            return response;
        }

        /// <summary>
        /// MAKE ONE IMAGE command (number: 232).
        /// <param name="geometryNumber"></param>
        /// </summary>
        public BycMacResponse MakeOneImage(byte geometryNumber)
        {
            var cmd = new MelveNexCommand(MelveNexCommand.MakeOneImage);
            cmd.AddParameter(geometryNumber);
            return Execute(cmd);
        }

        /// <summary>
        /// SEND IMAGE 8 BIT command (number: 242).
        /// </summary>
        public SendImage8BitRsp SendImage8Bit()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendImage8Bit);
            var response = new SendImage8BitRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// SEND GEOMETRY OF STORED IMAGE (number: 234).
        /// </summary>
        public SendGeometryOfStoredImageRsp SendGeometryOfStoredImage()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendGeometryOfStoredImage);
            var response = new SendGeometryOfStoredImageRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// SEND NUMBER OF STANDARDS command (number: 246).
        /// </summary>
        public SendNumberOfStandardsRsp SendNumberOfStandards()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendNumberOfStandards);
            var response = new SendNumberOfStandardsRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// SEND NUMBER OF TEST SERIES command (number: 256).
        /// </summary>
        /// <returns></returns>
        public SendNumberOfTestSeriesRsp SendNumberOfTestSeries()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendNumberOfTestSeries);
            var response = new SendNumberOfTestSeriesRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// Executes SEND STANDARD command (number: 254).
        /// </summary>
        /// <param name="standardNumber"></param>
        /// <param name="moreData"></param>
        /// <returns></returns>
        public SendStandardRsp SendStandard(short standardNumber, bool moreData)
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendStandard);
            // Parameter order: the standard number as a short, then the more-data flag as one
            // byte.
            cmd.AddParameter(standardNumber);
            cmd.AddParameter(moreData ? (byte)1 : (byte)0);
            var response = new SendStandardRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// Written standars back to the instrument.
        /// <param name="sampleBo"></param>
        /// </summary>
        public int WriteStandards(SampleBO sampleBo)
        {
            int okCount = 0;
            // Every row becomes a SampleImpl. A failure on one row is not counted but does not
            // stop the others, because WriteStandard returns false instead of throwing.
            foreach (SampleDS.SampleRow row in sampleBo.Sample)
            {
                SampleImpl sample = new SampleImpl(sampleBo, row);
                if (WriteStandard(sample))
                {
                    okCount++;
                }
            }
            return okCount;
        }

        /// <summary>
        /// Written standars back to the instrument.
        /// </summary>
        /// <param name="sampleImpl"></param>
        /// <param name="sampleName"></param>
        private bool WriteStandard(SampleImpl sampleImpl, string sampleName = "")
        {
            try
            {
                // If this returns null, the next line throws, and the general catch turns that
                // into false.
                var spectrumMeas = sampleImpl.SpectrumMeasCollection.GetCompatibleSpectrumMeas(null,
                    SlotImpl.CreateSlotForInstrumentType(InstrumentType.MELRENIX));
                var spectrumCollection = spectrumMeas.OverWhiteSpectrum;
                var count = spectrumCollection.Spectrum.Count;
                // Exactly six spectra are required, one for each entry of the geometry and scales
                // tables below; any other count shows an error box and writes nothing.
                if (count != 6)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.WRONG_MEASUREMENT, SpectroLiteralsResx.ERROR);
                    return false;
                }
                var cmd = new MelveNexCommand(MelveNexCommand.WriteStandard);
                cmd.AddParameter((byte)0);
                // The header is a zero byte followed by the current UTC time as an OLE Automation
                // date.
                cmd.AddParameter(DateTime.UtcNow.ToOADate());
                // This value 2 is followed by exactly two tagged strings: tag 1 holds the name and
                // tag 2 the sample string.
                cmd.AddParameter((ushort)2);
                var name = sampleImpl.Name;
                // A non-empty sampleName, passed only on the retry after error 306, overrides the
                // sample's own name.
                if (!String.IsNullOrEmpty(sampleName))
                {
                    name = sampleName;
                }
                cmd.AddParameter((ushort)1);
                cmd.WriteWithType(typeof(string), name);

                var SampleString = "";
                // ID takes precedence over SampleCode; when both are empty, an empty string is
                // sent.
                if (!String.IsNullOrEmpty(sampleImpl.ID))
                {
                    SampleString = sampleImpl.ID;
                }
                else if (!String.IsNullOrEmpty(sampleImpl.SampleCode))
                {
                    SampleString = sampleImpl.SampleCode;
                }
                cmd.AddParameter((ushort)2);
                cmd.WriteWithType(typeof(string), SampleString);
                string avgImages = null;
                var averagecustomProperty = sampleImpl.GetCustomProperty("BMAverageSample");
                // The property counts only when it parses to a positive integer. For example, "4"
                // writes flag 1, tag 2 and the value as a ushort, while "0", "abc" or a missing
                // property writes flag 0 alone.
                if (averagecustomProperty != null && Int32.TryParse(averagecustomProperty.AsString, out int averageValue) && averageValue > 0)
                {
                    avgImages = averagecustomProperty.AsString;
                }
                if (String.IsNullOrEmpty(avgImages))
                {
                    cmd.AddParameter((short)0);
                }
                else
                {
                    cmd.AddParameter((short)1);
                    cmd.AddParameter((ushort)2);
                    cmd.WriteWithType(typeof(ushort), avgImages);
                }
                cmd.AddParameter((short)0);
                cmd.AddParameter((short)0);
                // The spectrum count, always 6 at this point.
                cmd.AddParameter((short)count);
                // Geometry values are paired by index with the spectra and with the rows of
                // scales; because count is 6, i stays within range.
                var geometry = new[] { -15, 15, 25, 45, 75, 110 };
                for (var i = 0; i < count; i++)
                {
                    var spectrumLegasy = spectrumCollection.Spectrum[i];
                    var g = geometry[i];
                    cmd.AddParameter(Convert.ToInt16(g));
                    // Every spectrum carries the same start value and step from the shared
                    // SpectrumConditions.
                    cmd.AddParameter(Convert.ToSingle(spectrumMeas.SpectrumConditions.FirstValue));
                    cmd.AddParameter(Convert.ToSingle(spectrumMeas.SpectrumConditions.Step));
                    var numbers = spectrumLegasy.YData;
                    int totalNumbers = numbers.Length;
                    cmd.AddParameter((short)totalNumbers);
                    for (var j = 0; j < totalNumbers; j++)
                    {
                        // Values are multiplied by 100 before conversion; for example, 0.523
                        // becomes 52.3f.
                        cmd.AddParameter(Convert.ToSingle(numbers[j] * 100));
                    }
                }
                ScaleType[] additionalScales = new[]
                {
                ScaleType.SparkleGrade15, ScaleType.SparkleGrade45, ScaleType.SparkleGrade75, ScaleType.Sa15, ScaleType.Sa45, ScaleType.Sa75, ScaleType.Si15, ScaleType.Si45, ScaleType.Si75
            };
                ScaleType[,] scales = new[,] {
                {ScaleType.LMinus15, ScaleType.AMinus15, ScaleType.BMinus15, ScaleType.CMinus15, ScaleType.HMinus15},
                {ScaleType.L15, ScaleType.A15, ScaleType.B15, ScaleType.C15, ScaleType.H15},
                {ScaleType.L25, ScaleType.A25, ScaleType.B25, ScaleType.C25, ScaleType.H25},
                {ScaleType.L45, ScaleType.A45, ScaleType.B45, ScaleType.C45, ScaleType.H45},
                {ScaleType.L75, ScaleType.A75, ScaleType.B75, ScaleType.C75, ScaleType.H75},
                {ScaleType.L110, ScaleType.A110, ScaleType.B110, ScaleType.C110, ScaleType.H110},
            };

                // scales.Length counts every cell of the 6 × 5 array, so the total is 30 + 9 + 3 =
                // 42. The three extra entries are graininess, date/time and flop, and each branch
                // below writes exactly these 42 entries.
                var numberOfScales = scales.Length + additionalScales.Length + 1 + 1 + 1;
                cmd.AddParameter(numberOfScales);

                for (var i = 0; i < count; i++)
                {
                    // Only the first colour coordinate of each spectrum is written. The invariant
                    // culture keeps '.' as the decimal separator whatever the system locale.
                    var colorCoordinate = spectrumCollection.Spectrum[i].ColorCoordinate.ColorCoordinate[0];
                    string[] colorCoordinateValues =
                    {
                        colorCoordinate.L.ToString(CultureInfo.InvariantCulture),
                        colorCoordinate.a.ToString(CultureInfo.InvariantCulture),
                        colorCoordinate.b.ToString(CultureInfo.InvariantCulture),
                        colorCoordinate.C.ToString(CultureInfo.InvariantCulture),
                        colorCoordinate.h.ToString(CultureInfo.InvariantCulture)
                    };

                    for (var k = 0; k < 5; k++)
                    {
                        // Column k follows the order L, a, b, C, h of colorCoordinateValues, and
                        // each value is written with the scale's own TypName.
                        cmd.AddParameter(scales[i, k].Id);
                        cmd.WriteWithType(scales[i, k].TypName, colorCoordinateValues[k]);
                    }
                }
                // Without extension data the same scales are still sent, with 0 for graininess,
                // the sparkle values and flop, so the count declared above still holds.
                if (spectrumMeas.SpectrumMeasExtension != null)
                {
                    cmd.AddParameter(ScaleType.GraininessDiffuse.Id);
                    cmd.WriteWithType(ScaleType.GraininessDiffuse.TypName, spectrumMeas.SpectrumMeasExtension.Graininess.ToString(CultureInfo.InvariantCulture));

                    cmd.AddParameter(ScaleType.DateTime.Id);
                    // The creation date is converted to local time, unlike the UTC time in the
                    // header.
                    cmd.WriteWithType(ScaleType.DateTime.TypName, sampleImpl.CreationDate.ToLocalTime().ToOADate().ToString(CultureInfo.InvariantCulture));

                    var v15 = spectrumMeas.SpectrumMeasExtension.GetSparkleValues(15);
                    var v45 = spectrumMeas.SpectrumMeasExtension.GetSparkleValues(45);
                    var v75 = spectrumMeas.SpectrumMeasExtension.GetSparkleValues(75);

                    // The order must match additionalScales: three grades, three areas, then three
                    // integrals, each for 15, 45 and 75.
                    string[] additionalScalesValues =
                    {
                    v15.Grade.ToString(CultureInfo.InvariantCulture),
                    v45.Grade.ToString(CultureInfo.InvariantCulture),
                    v75.Grade.ToString(CultureInfo.InvariantCulture),

                    v15.Area.ToString(CultureInfo.InvariantCulture),
                    v45.Area.ToString(CultureInfo.InvariantCulture),
                    v75.Area.ToString(CultureInfo.InvariantCulture),

                    v15.Integral.ToString(CultureInfo.InvariantCulture),
                    v45.Integral.ToString(CultureInfo.InvariantCulture),
                    v75.Integral.ToString(CultureInfo.InvariantCulture)
                };

                    for (var i = 0; i < additionalScales.Length; i++)
                    {
                        cmd.AddParameter(additionalScales[i].Id);
                        cmd.WriteWithType(additionalScales[i].TypName, additionalScalesValues[i]);
                    }
                    cmd.AddParameter(ScaleType.Flop.Id);
                    cmd.WriteWithType(ScaleType.Flop.TypName, spectrumMeas.SpectrumMeasExtension.Flop.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    cmd.AddParameter(ScaleType.GraininessDiffuse.Id);
                    cmd.WriteWithType(ScaleType.GraininessDiffuse.TypName, 0d.ToString(CultureInfo.InvariantCulture));

                    cmd.AddParameter(ScaleType.DateTime.Id);
                    cmd.WriteWithType(ScaleType.DateTime.TypName, sampleImpl.CreationDate.ToLocalTime().ToOADate().ToString(CultureInfo.InvariantCulture));

                    foreach (var a in additionalScales)
                    {
                        cmd.AddParameter(a.Id);
                        cmd.WriteWithType(a.TypName, 0d.ToString(CultureInfo.InvariantCulture));

                    }
                    cmd.AddParameter(ScaleType.Flop.Id);
                    cmd.WriteWithType(ScaleType.Flop.TypName, 0d.ToString(CultureInfo.InvariantCulture));
                }
                // Sent through the locked, retrying Execute with the default 50 retries.
                Execute(cmd);
                return true;
            }
            catch (MelveNexException ex)
            {
                // Error 306 triggers one retry with a name made unique by appending the local
                // time. Because that retry passes a non-empty sampleName, a second 306 is logged
                // and returns false instead of recursing again.
                if (ex.ErrorCode == 306 && String.IsNullOrEmpty(sampleName)) //// Unique name error
                {
                    logger.LogDebug(ex, ex.Message);
                    // The suffix uses the current culture's default date and time format.
                    var addedName = sampleImpl.Name + "_" + DateTime.UtcNow.ToLocalTime().ToString();
                    return WriteStandard(sampleImpl, addedName);
                }
                else
                {
                    logger.LogError(ex, ex.Message);
                    return false;
                }
            }
            catch (Exception)
            {
                // Any other exception, including a null measurement, yields false without logging.
                return false;
            }
        }

        /// <summary>
        /// SEND TEST SERIE command (number: 258)
        /// </summary>
        public SendTestSerieRsp SendTestSerie(short numberOfTestSeries, bool moreData)
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendTestSerie);
            cmd.AddParameter(numberOfTestSeries);
            cmd.AddParameter(moreData ? (byte)1 : (byte)0);
            var response = new SendTestSerieRsp();

            try
            {
                // A MelveNexException is only logged at debug level. The response is returned
                // anyway, with its length not set by this call.
                Execute(cmd, response);
            }
            catch (MelveNexException ex)
            {
                logger.LogDebug(ex, ex.Message);
            }
            return response;
        }

        /// <summary>
        /// SEND VALUE STANDARD command (number: 278).
        /// </summary>
        public SendValueStandardRsp SendValueStandard(short standardNumber, SendStandardRsp standardRsp)
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendValueStandard);
            cmd.AddParameter(standardNumber);
            // The earlier standard response is passed to the new response's constructor together
            // with the request.
            var response = new SendValueStandardRsp(standardRsp);
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// SEND CHECKZONE command (number: 300).
        /// </summary>
        public SendCheckzoneRsp SendCheckzone(short testSerieNumber, short checkzoneNumber, SendTestSerieRsp sendTestSerieRsp)
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendCheckzone);
            cmd.AddParameter(testSerieNumber);
            cmd.AddParameter(checkzoneNumber);
            // The test-series response from SendTestSerie is passed to the new response's
            // constructor.
            var response = new SendCheckzoneRsp(sendTestSerieRsp);
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// SEND DATE/TIME OF LAST CAMERA CALIBRATION command.
        /// </summary>
        public SendDateTimeOfLastCalibrationRsp SendDateTimeOfLastCameraCalibration()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendDateTimeOfLastCalibrationCamera);
            var response = new SendDateTimeOfLastCalibrationRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// SEND DATE/TIME OF LAST SPECTRO CALIBRATION command (number: 308).
        /// </summary>
        public SendDateTimeOfLastCalibrationRsp SendDateTimeOfLastSpectroCalibration()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendDateTimeOfLastSpectroCalibration);
            var response = new SendDateTimeOfLastCalibrationRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// SEND DATE/TIME OF LAST CYAN CHECK command (number: 310).
        /// </summary>
        public SendDateTimeOfLastCalibrationRsp SendDateTimeOfLastCyanCheck()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendDateTimeOfLastCyanCheck);
            var response = new SendDateTimeOfLastCalibrationRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// SEND IMAGE EXPOSURE TIME command (number: 213).
        /// </summary>
        public SendImageExposureTimeRsp SendImageExposureTime()
        {
            var cmd = new MelveNexCommand(MelveNexCommand.SendImageExposureTime);
            var response = new SendImageExposureTimeRsp();
            Execute(cmd, response);
            return response;
        }

        /// <summary>
        /// Cancellation token source
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();
        #endregion
    }
}
