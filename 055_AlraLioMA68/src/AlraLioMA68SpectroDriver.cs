/*
 * Drives a serial-port spectrophotometer that can only be triggered by its own button. A one-shot
 * poll timer keeps sending "um" to read the instrument's state string. When that string changes,
 * it sends "ms" and collects 31 lines of five-angle reflectance values, which are published as
 * spectra. Every command goes through SendCommand, which writes a line and then pumps messages
 * until either the DataReceived handler (through ProcessAnswer and the Expect methods) or the
 * transmission-timeout timer sets isAnswerComplete. ProcessAnswer reads each incoming line
 * according to the current Command value. Configuration is a typed dataset read from XML whose
 * first row holds port, baud rate, trigger, version, last calibration and the multi-angle flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using C15;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Timer = System.Timers.Timer;

namespace AlraLioMA68
{
	public class AlraLioMA68SpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
	{
		/// <summary>
		/// Feeds DriverMasterInstrumentType, DisplayName and the driver id given to the logger.
		/// </summary>
		public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_MA68;
		protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

		private readonly ISpectrometerLogger logger;

		/// <summary>
		/// Backing field for Command; it is only assigned through the Command setter, which also
		/// clears isAnswerComplete.
		/// </summary>
		private string command = "";
		private AlraLioMA68ConfigDS configurationDs;

		/// <summary>
		/// Only stored and returned through ProfileUsage; nothing else in this class reads it.
		/// </summary>
		private bool isProfilingUsed;
		/// <summary>
		/// Number of wavelength lines in one measurement. InitSpectrumConditions starts at 400 nm
		/// with a 10 nm step, so 31 points reach 400 + 30 * 10 = 700 nm.
		/// </summary>
		private const int numberOfMeasurements = 31;
		private const int pollTimerInterval = 500;	// This is the interval in milliseconds between two requests for a new measurement
		/// <summary>
		/// One-shot timer (AutoReset false), so PollTimer_Elapsed must call StartPollTimer itself
		/// to keep polling.
		/// </summary>
		private readonly Timer pollTimer;
		/// <summary>
		/// Holds one of the rs232Error codes or SpectrodriverError; GetStatus hands it out together
		/// with lastErrorText.
		/// </summary>
		private int lastErrorNumber;
		private string lastErrorText;
		/// <summary>
		/// XML status block built by CheckConnection and returned by GetDeviceInformation.
		/// </summary>
		private string deviceInformationStream;
		/// <summary>
		/// Set after SendCommand's wait ends and cleared whenever an Expect method completes an
		/// answer. ProcessAnswer only drops a line when this is false and isAnswerComplete is true.
		/// </summary>
		private bool weExpectAnswer;
		/// <summary>
		/// Set when a line starts with "REF" and cleared by the next "um" line that holds neither
		/// 'L' nor 'r'. While it is set, ExpectTimestampAnswer does not count 'L' or 'r' lines
		/// toward umCounter.
		/// </summary>
		private bool referenceIsComing;
		private string version = "";
		/// <summary>
		/// Trimmed reply to "sv"; CheckConnection reads its second space-separated token as an
		/// averaging count.
		/// </summary>
		private string averageAnswer = "";
		/// <summary>
		/// Collects characters on the serial event thread until a CR or LF ends the line.
		/// </summary>
		private readonly StringBuilder comBuffer = new StringBuilder();
		/// <summary>
		/// Last state string returned for "um"; PollTimer_Elapsed compares it before and after each
		/// poll to detect a button press.
		/// </summary>
		private string lastMeasurementHex = "";
		/// <summary>
		/// Concatenated token text of the last published spectrum. A new reading is only published
		/// when ThisSpectrumData differs from it, so an identical repeat reading is not added
		/// twice.
		/// </summary>
		private string lastSpectrumData = "";
		private string thisSpectrumData = "";

		//   These are the extracted arrays for the five measurements:
		private readonly double[] aMeasurement0;
		/// <summary>
		/// Each array holds one measuring angle, indexed by wavelengthCount;
		/// ClearMeasurementsBuffer marks entries with -1.0.
		/// </summary>
		private readonly double[] aMeasurement1;
		private readonly double[] aMeasurement2;
		private readonly double[] aMeasurement3;
		private readonly double[] aMeasurement4;
		/// <summary>
		/// Number of "ms" lines already stored for the current measurement; it is reset to 0 by
		/// ClearMeasurementsBuffer.
		/// </summary>
		private int wavelengthCount;

		public const int SpectrodriverNoError = 0;
		public const int SpectrodriverError = -1;
		/// <summary>
		/// Seconds of serial silence after which SendCommand sends the wakeup character before the
		/// real command.
		/// </summary>
		private const int rs232DurationUntilWakeupNecessary = 45;		// Begin of the wakeup procedure
		private const int rs232DurationAfterWakeupCharacter = 800;		// Time to wait after sending the wake up character
		private const string rs232WakeupCharacter = "\x8";				// Back_space code
		/// <summary>
		/// One-shot watchdog whose interval SendCommand chooses per command; when it elapses, the
		/// pending wait ends with a timeout error.
		/// </summary>
		private readonly Timer transmissionTimeoutTimer;
		private const int rs232DurationUntilReadTimeout = 5000;					// Timeout for the transmission in milliseconds
		private const int rs232DurationUntilReadTimeoutMeasurement = 12000;		// Timeout for the transmission of the command to get a measurement back in milliseconds
		private const int rs232DurationUntilReadTimeoutCalibration = 120000;	// Calibration takes so long that we need a timeout before the transmission begins
		/// <summary>
		/// The check is timeoutCount &gt; 3. Counts 0 to 3 pass silently, so the alert appears on
		/// the fifth consecutive timeout without a received line in between.
		/// </summary>
		private const int rs232NumberOfTimeoutsUntilUserIsAlerted = 3;
		private const int rs232WriteTimeout = 10000;
		/// <summary>
		/// True only after a successful PortOpen; SendCommand opens the port lazily when this is
		/// false.
		/// </summary>
		private bool isPortOpen;
		private SerialPort rs232Port;
		/// <summary>
		/// Static, so all driver instances share one wakeup time. Starting at MinValue makes the
		/// very first send always include a wakeup.
		/// </summary>
		private static DateTime lastWakeup = DateTime.MinValue;
		private const int rs232ErrorNoError = 0;
		private const int rs232ErrorFailedToOpenPort = -1;
		private const int rs232ErrorFailedToSendCommand = -2;
		private const int rs232ErrorReceiveTimeout = -3;
		/// <summary>
		/// The flag SendCommand spins on. It is set on other threads by the Expect methods, the
		/// "yz" case or the timeout handler, and it is cleared by the Command setter and right
		/// before each write.
		/// </summary>
		private bool isAnswerComplete;

		/// <summary>
		/// Consecutive timeouts. ProcessAnswer resets it on any non-empty line; while it is above
		/// 0, StartPollTimer polls after 10 ms instead of 500 ms.
		/// </summary>
		private int timeoutCount;
		/// <summary>
		/// Counts 'L' or 'r' lines received for one "um" outside a reference block; the third one
		/// ends the request.
		/// </summary>
		private int umCounter;

		private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

		/// <summary>
		/// Creates the logger, message helper, both one-shot timers and the five angle arrays, then
		/// loads the configuration. The serial port is not opened here; IsInitialized stays false
		/// until InitInstrument succeeds.
		/// </summary>
		public AlraLioMA68SpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
		{
			logger = objectFactory.Create<ISpectrometerLogger>();
			logger.SetDriverId(MasterInstrumentType.InstrumentId);
			spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();

			ReceiveBuffer = "";
			isPortOpen = false;
			wavelengthCount = 0;

			ResManager = TextRes.ResourceManager;

			pollTimer = new Timer();
			pollTimer.AutoReset = false;
			pollTimer.Elapsed += PollTimer_Elapsed;

			transmissionTimeoutTimer = new Timer();
			transmissionTimeoutTimer.AutoReset = false;
			transmissionTimeoutTimer.Elapsed += TransmissionTimeoutTimer_Elapsed;
			isAnswerComplete = false;

			aMeasurement0 = new double[numberOfMeasurements];
			aMeasurement1 = new double[numberOfMeasurements];
			aMeasurement2 = new double[numberOfMeasurements];
			aMeasurement3 = new double[numberOfMeasurements];
			aMeasurement4 = new double[numberOfMeasurements];

			InitDriver();
		}

		public override string DriverDisplayName => DisplayName;

		public static string DisplayName => MasterInstrumentType.DisplayName;

		/// <summary>
		/// The setter copies the value into the existing dataset with Clear and Merge unless it is
		/// the same object, so the instance itself never changes. In both cases the spectrum
		/// conditions are rebuilt from row 0.
		/// </summary>
		public DataSet ConfigurationDS
		{
			set
			{
				if (!ReferenceEquals(configurationDs, value))
				{
					configurationDs.Clear();
					configurationDs.Merge(value);
				}

				InitSpectrumConditions();
			}
			get => configurationDs;
		}

		#region Instrument specific methods

		/// <summary>
		/// Opens the port and sets IsInitialized unless PortOpen reported a failed open. When the
		/// port is already open, PortOpen does nothing and the earlier error state stays.
		/// </summary>
		private void InitInstrument()
		{
			logger.LogDebug(nameof(InitInstrument));
			IsInitialized = false;
			PortOpen();
			if (lastErrorNumber == rs232ErrorFailedToOpenPort) return;

			IsInitialized = true;
		}

		/// <summary>
		/// Loads the XML configuration. A missing file, a read failure, an empty Configuration
		/// table or a null in any of the six checked columns replaces it with the default row. It
		/// then rebuilds the spectrum conditions and leaves the port closed.
		/// </summary>
		private void InitDriver()
		{
			logger.LogDebug(nameof(InitDriver));

			var localFile = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

			if (File.Exists(localFile))
			{
				try
				{
					configurationDs = new AlraLioMA68ConfigDS();
					configurationDs.ReadXml(localFile);
				}
				catch
				{
					CreateDefaultConfiguration();
				}
			}
			else
			{
				CreateDefaultConfiguration();
			}

			try // Testen wegen evtl. Versionsunterschiede
			{
				// An empty table makes this index throw IndexOutOfRangeException, which the catch
				// below turns into a default configuration.
				var dr = configurationDs.Configuration[0];

				if (dr.IsNull("COMPort") || dr.IsNull("LocalTrigger") || dr.IsNull("InstrumentVersion") ||
					dr.IsNull("LastCalibration") || dr.IsNull("BaudRate") || dr.IsNull("MultiAngleMEasurement"))
				{
					CreateDefaultConfiguration();
				}
			}
			catch (IndexOutOfRangeException)
			{
				CreateDefaultConfiguration();
			}
			catch (NullReferenceException)
			{
				CreateDefaultConfiguration();
			}

			IsInitialized = false;
			InitSpectrumConditions();
		}

		/// <summary>
		/// Replaces the whole dataset with one default row; the "COM1:" value has its colon
		/// stripped by PortOpen before use.
		/// </summary>
		private void CreateDefaultConfiguration()
		{
			configurationDs = new AlraLioMA68ConfigDS();
			configurationDs.Configuration.AddConfigurationRow(true, "", DateTime.MinValue, "COM1:", true, 9600);
		}

		/// <summary>
		/// Rebuilds a single spectrum-conditions row from configuration row 0. The geometry is
		/// 45/0, or the planar five-angle geometry when MultiAngleMeasurement is set, with 31
		/// reflectance points starting at 400 nm in 10 nm steps.
		/// </summary>
		private void InitSpectrumConditions()
		{
			var geometryCode = GeometryType.GEOMETRY_45_0.Code;
			var dr = configurationDs.Configuration[0];
			if (dr.MultiAngleMeasurement) geometryCode = GeometryType.GEOMETRY_MA5_Planar.Code;

			// Cleared first so exactly one conditions row exists after each call.
			SpectrumConditionsBo.Clear();
			SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
				SequentialGuidCreator.NewGuid(),
				"Reflectance",
				geometryCode,
				"SPEX",
				400,
				10,
				numberOfMeasurements,
				"nm",
				"absolute",
				(string)SpectrumOriginType.Measured,
				SupplierName,
				InstrumentDriverId,
				dr.InstrumentVersion,
				"",
				"12",
				0,
				2);
		}

		#region ISpectroDriver members

		/// <summary>
		/// Sends one "um" synchronously to take a baseline state. Only a receive timeout shows an
		/// error and returns false; otherwise polling starts.
		/// </summary>
		public bool InitLocalTrigger()
		{
			logger.LogDebug(nameof(InitLocalTrigger));
			// Reset so an error from an earlier command cannot be mistaken for a timeout of this
			// "um".
			lastErrorNumber = rs232ErrorNoError;
			Command = "um";
			umCounter = 0;
			SendCommand();

			if (lastErrorNumber == rs232ErrorReceiveTimeout)
			{
				spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.ERROR_COMMUNICATION);
				return false;
			}

			// This timer is needed to check periodically the value of "ums" (userInputData)
			// if it is set by pressing the measuring button on the instrument.
			StartPollTimer();
			return true;
		}

		public bool IsLocalTrigger()
		{
			// Always true; measurements start at the instrument, which is also why Measure throws.
			return true;
		}

		public bool Measure()
		{
			throw new Exception(
				"The device AlraLio MA 68 does not support remotely triggered measurement. This function should not be called.");
		}

		/// <summary>
		/// Stops polling so no "um" is sent while "yz" runs; SendCommand then waits up to 120 s for
		/// the calibration reply.
		/// </summary>
		public void Calibrate()
		{
			StopPollTimer();

			spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATION_BEGIN, TextRes.MESSAGE_CALIBRATION_SCREEN);

			lastErrorNumber = rs232ErrorNoError;
			Command = "yz";
			SendCommand();

			if (lastErrorNumber == rs232ErrorReceiveTimeout)
			{
				spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_CALIBRATION_FAILED, TextRes.MESSAGE_CALIBRATION_SCREEN);
			}
			else
			{
				spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATION_END, TextRes.MESSAGE_CALIBRATION_SCREEN);

				// Save the configuration
				var row = configurationDs.Configuration[0];
				// Only a successful calibration stores the UTC time and saves the configuration
				// file.
				row.LastCalibration = DateTime.UtcNow;
				row.AcceptChanges();
				SaveConfiguration();
			}

			// Whether or not calibration succeeded, a fresh "um" baseline is taken and polling
			// resumes.
			Command = "um";
			umCounter = 0;
			SendCommand();
			StartPollTimer();
		}

		/// <summary>
		/// Clears the error state, opens the port if needed, then reads the version with "v" and
		/// the averaging setting with "sv". The version is written into row 0 but not saved to the
		/// file here. Message boxes are only suppressed for the initialization failure branch.
		/// </summary>
		public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
		{
			version = "";
			lastErrorNumber = rs232ErrorNoError;
			lastErrorText = "";
			deviceInformationStream = "";

			if (!IsInitialized)
			{
				InitInstrument();		// Establish connection and determine driver version
				if (lastErrorNumber == rs232ErrorFailedToOpenPort)
				{
					message = lastErrorText;
					return false;
				}
			}

			if (!IsInitialized)
			{
				lastErrorNumber = SpectrodriverError;
				lastErrorText = TextRes.ALRALIO_ERROR_FAILED_TO_INITIALIZE;
				if (!suppressMessageBoxes)
				{
					spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, DriverDisplayName);
				}

				message = lastErrorText;
				return false;
			}

			Command = "v";
			SendCommand();

			// Covers both a failed write and a timeout; the timeout handler sets lastErrorNumber
			// on its own thread before the wait ends.
			if (lastErrorNumber != rs232ErrorNoError)
			{
				message = lastErrorText;
				return false;
			}

			var dr = configurationDs.Configuration[0];
			dr.InstrumentVersion = version;
			dr.AcceptChanges();

			// Lines in this message are separated by carriage returns.
			message = $"{TextRes.MESSAGE_CONNECTED}\r\r{TextRes.MESSAGE_DEVICE_NAME} {InstrumentDriverId}\r{TextRes.MESSAGE_VERSION} {dr.InstrumentVersion}";

			//------------ Prepare message for FileOrchestra ------------
			deviceInformationStream = "";
			deviceInformationStream += "<DeviceStatusStream>";
			deviceInformationStream += $"<InstrumentSupplier>{SupplierName}</InstrumentSupplier>";
			deviceInformationStream += $"<InstrumentType>{InstrumentDriverId}</InstrumentType>";
			deviceInformationStream += "<InstrumentSerialNumber />";
			deviceInformationStream += $"<FirmwareVersion>{dr.InstrumentVersion}</FirmwareVersion>";
			deviceInformationStream += "</DeviceStatusStream>";

			Command = "sv";
			SendCommand();
			// For example, a reply whose second token is "3" adds the averaging warning, while a
			// token of "1" does not.
			if (!string.IsNullOrEmpty(averageAnswer))
			{
				var averageArray = averageAnswer.Split(' ');
				if ((averageArray.Length > 1) && (int.Parse(averageArray[1]) > 1))
				{
					message += "\n\n" + TextRes.AVERAGING_NOT_RECOMMENDED;
				}
			}

			return true;
		}

		/// <summary>
		/// Each read builds a new control bound to the current configurationDs instance.
		/// </summary>
		public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

		public Image InstrumentImage
		{
			get
			{
				// The image is copied into a new Bitmap because an image loaded from a stream
				// needs that stream to stay open, and the using block disposes it. Returns null
				// when the resource is absent.
				using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("AlraLioMA68.AlraLioMA68.jpg"))
				{
					return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
				}
			}
		}

		/// <summary>
		/// Stops both timers before closing the port.
		/// </summary>
		public void Dispose()
		{
			logger.LogDebug(nameof(Dispose));
			StopWatchdog();
			StopPollTimer();
			PortClose();
		}

		/// <summary>
		/// Runs the full CheckConnection with message boxes allowed and returns the XML it built,
		/// or an empty string plus the error message.
		/// </summary>
		public string GetDeviceInformation(out string errorString)
		{
			if (CheckConnection(out var message, false) == false)
			{
				errorString = message;
				return "";
			}

			errorString = "";
			return deviceInformationStream;
		}

		/// <summary>
		/// Reloads the configuration file, but only checks the LocalTrigger column. A ReadXml
		/// exception propagates to the caller, spectrum conditions are not rebuilt and
		/// IsInitialized is untouched. Always returns true.
		/// </summary>
		public bool Init()
		{
			var localFile = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

			if (File.Exists(localFile))
			{
				configurationDs = new AlraLioMA68ConfigDS();
				configurationDs.ReadXml(localFile);
			}
			else
			{
				CreateDefaultConfiguration();
			}

			try // Test for version differences
			{
				if (configurationDs.Configuration[0].IsNull("LocalTrigger"))
				{
					CreateDefaultConfiguration();
				}
			}
			catch (IndexOutOfRangeException)
			{
				CreateDefaultConfiguration();
			}
			catch (NullReferenceException)
			{
				CreateDefaultConfiguration();
			}

			return true;
		}

		public void GetStatus(out int errorNumber, out string errorText)
		{
			errorNumber = lastErrorNumber;
			errorText = lastErrorText;
		}

		/// <summary>
		/// Reads the Trigger value from the first row of the ConfigurationStream table; "local" in
		/// any case turns on LocalTrigger, and any other value turns it off. A stream that parses
		/// but lacks that table, row or column throws from here rather than returning false.
		/// </summary>
		public bool SetConfiguration(string configurationStream, out string errorText)
		{
			var configurationStreamDs = new DataSet();
			errorText = "";

			// Read the configuration stream into a data set
			try
			{
				configurationStreamDs.ReadXml(new StringReader(configurationStream));
			}
			catch
			{
				errorText = "Error in SetConfiguration: Configuration Stream could not be read.";
				return false;
			}

			// Get trigger setting from the configuration stream
			var trigger = (string)configurationStreamDs.Tables["ConfigurationStream"].Rows[0]["Trigger"];
			configurationDs.Configuration[0].LocalTrigger = trigger.ToLower() == "local";

			////////////////////////////////////// Save the new configuration
			SaveConfiguration();

			lastErrorNumber = rs232ErrorNoError;
			lastErrorText = "";
			// Returns false only when InitInstrument leaves an error; an already open port counts
			// as success.
			InitInstrument();
			if (lastErrorNumber != rs232ErrorNoError)
			{
				errorText = lastErrorText;
				IsInitialized = false;
				return false;
			}

			IsInitialized = true;
			return true;
		}

		/// <summary>
		/// Only Trigger comes from the configuration; mode, SCE and spot size 12 are fixed, and 12
		/// matches the spot size written into the spectrum conditions.
		/// </summary>
		public bool GetConfiguration(out string configurationStream)
		{
			configurationStream = "<ConfigurationStream>";

			// Get trigger value from the settings
			if (configurationDs.Configuration[0].LocalTrigger)
				configurationStream += "<Trigger>Local</Trigger>";
			else
				configurationStream += "<Trigger>Remote</Trigger>";

			configurationStream += "<ModeType>Reflectance</ModeType>";
			configurationStream += "<Specular>SCE</Specular>";
			configurationStream += "<SpotSize>12</SpotSize>";
			configurationStream += "</ConfigurationStream>";

			return true;
		}

		public bool IsSpectrumAvailable()
		{
			// Always false; finished spectra are delivered through MeasureStatus events and
			// SampleHistory in ExpectSpectrumData instead.
			return false;
		}

		public void ClearSpectrumAvailable()
		{
		}

		public bool ProfileUsage
		{
			set => isProfilingUsed = value;
			get => isProfilingUsed;
		}

		private string LastMeasurementHex
		{
			set => lastMeasurementHex = value;
			get => lastMeasurementHex;
		}

		private string LastSpectrumData
		{
			set => lastSpectrumData = value;
			get => lastSpectrumData;
		}

		private string ThisSpectrumData
		{
			set => thisSpectrumData = value;
			get => thisSpectrumData;
		}

		#endregion ISpectroDriver members

		#endregion Instrument specific methods

		#region RS232 methods

		#region COM port communications

		/// <summary>
		/// Setting a command clears isAnswerComplete. When ExpectTimestampAnswer switches to "ms"
		/// mid-answer, the waiting SendCommand therefore keeps waiting until all spectrum lines
		/// arrive.
		/// </summary>
		private string Command
		{
			set
			{
				command = value;
				isAnswerComplete = false;
			}
			get => command;
		}

		private string ReceiveBuffer { get; set; }

		/// <summary>
		/// Runs synchronously on the caller's thread. It opens the port if needed, sends the
		/// wakeup, discards pending input, writes the command terminated by CR, picks a timeout,
		/// starts the watchdog and spins until isAnswerComplete. It returns without waiting when
		/// opening or writing fails.
		/// </summary>
		private void SendCommand()
		{
			logger.LogDebug("SendCommand current Command: " + Command);

			if (!isPortOpen)
			{
				PortOpen();
				if (lastErrorNumber != rs232ErrorNoError)
				{
					spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.ERROR_COMMUNICATION);
					return;
				}
			}
			// Send the wakeup character if 45 seconds or more have been passed since the las request.
			if ((DateTime.UtcNow.Subtract(lastWakeup).TotalSeconds >= rs232DurationUntilWakeupNecessary))
			{
				logger.LogDebug("Send the wakeup character");

				rs232Port.WriteLine(rs232WakeupCharacter);
				Thread.Sleep(rs232DurationAfterWakeupCharacter);
				lastWakeup = DateTime.UtcNow;
				logger.LogDebug("wakeup character sent");
			}
#pragma warning disable S2583 // This is a false positive
			if (rs232Port.BytesToRead > 0)
#pragma warning restore S2583
				rs232Port.DiscardInBuffer();	// Discard all characters which are in the COM port. It's not likely being anything of value.
			ReceiveBuffer = "";
			try
			{
				// Cleared again right before writing so a flag set by a late reply to the previous
				// command cannot end this wait.
				isAnswerComplete = false;
				rs232Port.WriteLine(Command);
			}
			catch (Exception exception)
			{
				lastErrorNumber = rs232ErrorFailedToSendCommand;
				lastErrorText = $"{TextRes.ERROR_FAILED_TO_SEND_COMMAND} {exception.Message}";
				logger.LogDebug("Error: " + lastErrorText);
				logger.LogError(exception, exception.Message);
				return;
			}

			// Remember the time of this transmission to decide whether the instrument needs a wakeup call next time
			lastWakeup = DateTime.UtcNow;

			// In some cases, we need longer timeouts
			switch (Command)
			{
				// Timeouts are 12 s for "ms" and 120 s for "yz"; "v", "sv" and "um" use the 5 s
				// default.
				case "ms":	// In many cases, reading the measured values need double the time.
					transmissionTimeoutTimer.Interval = rs232DurationUntilReadTimeoutMeasurement;
					break;
				case "yz":	// Calibration needs a long time delay
					transmissionTimeoutTimer.Interval = rs232DurationUntilReadTimeoutCalibration;
					break;
				default:
					transmissionTimeoutTimer.Interval = rs232DurationUntilReadTimeout;
					break;
			}

			// If no reply finishes within the interval, TransmissionTimeoutTimer_Elapsed sets
			// isAnswerComplete so the loop below ends.
			StartWatchdog();

			// isAnswerComplete is set on the serial event or timer thread; DoEvents keeps window
			// messages flowing while this thread waits.
			while (!isAnswerComplete)
			{
				Application.DoEvents();
			}

			Thread.Sleep(20);
			// Set only after the wait, so lines that arrive between commands are still processed
			// rather than dropped.
			weExpectAnswer = true;
		}

		/// <summary>
		/// Builds a new SerialPort from row 0 with 8 data bits, no parity, one stop bit and no
		/// handshake, using CR as the WriteLine terminator. It attaches the receive handler before
		/// opening. A failure records error -1 and leaves isPortOpen false. When the port is
		/// already open, nothing happens.
		/// </summary>
		private void PortOpen()
		{
			if (!isPortOpen)
			{
				rs232Port = new SerialPort();

				var dr = configurationDs.Configuration[0];

				rs232Port.PortName = dr["COMPort"].ToString().Replace(":", "");
				rs232Port.Handshake = Handshake.None;
				rs232Port.BaudRate = dr.BaudRate;
				rs232Port.DataBits = 8;
				rs232Port.Parity = Parity.None;
				rs232Port.StopBits = StopBits.One;
				rs232Port.Handshake = Handshake.None;
				rs232Port.WriteTimeout = rs232WriteTimeout;
				rs232Port.DataReceived += RS232Port_DataReceived;
				rs232Port.NewLine = "\x0D";				// Use carriage return for line terminator
				ReceiveBuffer = "";

				try
				{
					logger.LogDebug("Port open");
					rs232Port.Open();
					lastErrorNumber = rs232ErrorNoError;
					lastErrorText = "";
					isPortOpen = true;
				}
				catch (Exception exception)
				{
					logger.LogError(exception, exception.Message);
					lastErrorNumber = rs232ErrorFailedToOpenPort;
					lastErrorText = TextRes.ERROR_FAILED_TO_OPEN_PORT + " " + exception.Message;
					isPortOpen = false;
				}
			}
		}

		/// <summary>
		/// Raised on a secondary thread by SerialPort. It reads character by character and treats
		/// each CR or LF as a line end, which hands the collected text to ProcessAnswer and stops
		/// the watchdog. A CR LF pair therefore yields an empty second line, which ProcessAnswer
		/// ignores.
		/// </summary>
		private void RS232Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "RS232Port_DataReceiver";
			try
			{
				while (rs232Port.BytesToRead > 0)
				{
#pragma warning disable S3776 // High complexity because of the huge state machine
					var readChar = rs232Port.ReadChar();               // read chars from serial port
#pragma warning restore S3776
					if (readChar == 0x0A || readChar == 0x0D) // if Line-Feed or Carriage-Return
					{
						ReceiveBuffer = comBuffer.ToString(); // sets the text to the manager at the end of the stream
						comBuffer.Length = 0;
						StopWatchdog();
						ProcessAnswer();
					}
					else
					{
						comBuffer.Append((char)readChar); // append chars to temporary buffer string
					}
				}
			}
			catch (Exception exception)
			{
				logger.LogError(exception, exception.Message);
				ReceiveBuffer = "";
			}
		}

		/// <summary>
		/// Drops the line when no answer is expected and the last one is complete. It trims leading
		/// spaces and line breaks and ignores empty lines. It skips "OK" and the "SPECTRAL DATA",
		/// "WAVE" and "REF" header lines, then dispatches by Command. A line for a command not
		/// listed here is only discarded.
		/// </summary>
		private void ProcessAnswer()
		{
			if (!weExpectAnswer && isAnswerComplete)
			{
				ReceiveBuffer = "";         // Delete the receive buffer.
				return;
			}

			char[] charsToTrim = { ' ', '\n', '\r' };
			ReceiveBuffer = ReceiveBuffer.TrimStart(charsToTrim); // Just ensure that there are no unnecessary characters
			if (ReceiveBuffer.Length == 0)
			{
				return;
			}

			// Any real line proves the link works, so the timeout streak and the 10 ms fast poll
			// end.
			timeoutCount = 0;       // Received something, reset timeout counter.

			logger.LogDebug("Received answer and process: " + ReceiveBuffer);

			if (ReceiveBuffer.StartsWith("OK")) return;
			if (ReceiveBuffer.StartsWith("REF")) referenceIsComing = true;
			if (ReceiveBuffer.StartsWith("SPECTRAL DATA") ||
				ReceiveBuffer.StartsWith("WAVE") ||
				ReceiveBuffer.StartsWith("REF")) return;

			switch (Command)
			{
				case "v":
					ExpectVersionAnswer();
					break;
				case "sv":
					ExpectAveragingAnswer();
					break;
				case "um":
					ExpectTimestampAnswer();
					break;
				case "ms":
					ExpectSpectrumData();
					break;
				// For calibration, the first non-header line ends the wait.
				case "yz":
					isAnswerComplete = true;
					weExpectAnswer = false;
					break;
			}

			ReceiveBuffer = "";         // Delete the receive buffer.
		}

		/// <summary>
		/// Each call handles one wavelength line. Lines that are empty, contain 'a' after the first
		/// character, or are shorter than 20 characters once spaces are removed are ignored and do
		/// not advance wavelengthCount.
		/// </summary>
		private void ExpectSpectrumData()
		{
			if (ReceiveBuffer.Length == 0 || ReceiveBuffer.IndexOf('a') > 0)
			{
				logger.LogDebug("Command ms, but received no spectrum data");
				return; // This motherfucker delivers back zero length answers!!!!!
			}

			// Strip all spaces from the response to have a direct way of extracting the data:
			var receiveBufferStripped = ReceiveBuffer.Replace(" ", "");

			// Just to be sure that we have read for example 0207H10FFF10500124…, at least, I will wait until 20 chars
			// arrived until I process the values
			if (receiveBufferStripped.Length < 20)
			{
				logger.LogDebug("Command ms, but received just silly data");
				return;
			}
			// Remove the leading "0" at the beginning and the trailing "r"  at the end:
			receiveBufferStripped = receiveBufferStripped.Substring(1, receiveBufferStripped.Length - 2);

			//@@@@@@@ Processing of measured data sections @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@
			logger.LogDebug($"We process: {receiveBufferStripped}   ");
			logger.LogDebug($" Counter is now: {wavelengthCount}");

			// Extract the last 5 readings:
#pragma warning disable CA1861 // make this separator array a constant for performance
			var tokenArray = receiveBufferStripped.Split('r');
#pragma warning restore CA1861

			// This index seems a bit tricky, but it is correct.
			// Value is string like: 4.91 which needs to be multiplied by a factor of 100
			// Last element is 0 since there is only four R.
			// Data type IndexOutOfRangeException here
			var index = tokenArray.Length - 5;
			// The five values are the last five 'r'-separated tokens. For example, with 7 tokens
			// the index is 2, so tokens 2 to 6 fill angles 0 to 4, and a token "4.91" is stored as
			// 0.0491.
			aMeasurement0[wavelengthCount] = double.Parse(tokenArray[index], NumberFormatInfo.InvariantInfo) / 100.0;
			aMeasurement1[wavelengthCount] = double.Parse(tokenArray[index + 1], NumberFormatInfo.InvariantInfo) / 100.0;
			aMeasurement2[wavelengthCount] = double.Parse(tokenArray[index + 2], NumberFormatInfo.InvariantInfo) / 100.0;
			aMeasurement3[wavelengthCount] = double.Parse(tokenArray[index + 3], NumberFormatInfo.InvariantInfo) / 100.0;
			aMeasurement4[wavelengthCount] = double.Parse(tokenArray[index + 4], NumberFormatInfo.InvariantInfo) / 100.0;

			// Save the spectrum as a binary representation string. We need it in order to compare old and new readings
			ThisSpectrumData += tokenArray[0] + tokenArray[1] + tokenArray[2] + tokenArray[3] + tokenArray[4];

			wavelengthCount++;

			// After the 31st line, a changed reading fires MeasureBegin and adds all five angles
			// as spectra 1 to 5 (the last call passes true), or only the middle angle in
			// single-angle mode. It then stores the reading in SampleHistory and fires MeasureEnd.
			// In every case the buffers reset and the wait completes.
			if (wavelengthCount >= numberOfMeasurements)      // all data to this measurement has been received
			{
				if (LastSpectrumData != ThisSpectrumData)
				{
					FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.MeasureBegin);

					if (configurationDs.Configuration[0].MultiAngleMeasurement)
					{
						SpectrumBo.AddSpectrum(aMeasurement0, 1);
						SpectrumBo.AddSpectrum(aMeasurement1, 2);
						SpectrumBo.AddSpectrum(aMeasurement2, 3);
						SpectrumBo.AddSpectrum(aMeasurement3, 4);
						SpectrumBo.AddSpectrum(aMeasurement4, 5, true);
					}
					else
					{
						SpectrumBo.AddSpectrum(aMeasurement2);
					}

					LastSpectrumData = ThisSpectrumData;

					SampleHistory.Instance.Add(SpectrumBo);
					FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.MeasureEnd);
				}

				ClearMeasurementsBuffer();
				LastMeasurementHex = "";
				ThisSpectrumData = "";
				isAnswerComplete = true;
				logger.LogDebug("MA68: Answer IsComplete!");
				weExpectAnswer = false;
			}
		}

		/// <summary>
		/// Handles replies to "um". A line starting with 'r', or a line longer than 60 characters
		/// that starts with a digit and has 'r' at position 8, is treated as spectrum data and
		/// parsed as "ms". Other lines containing 'L' or 'r' are discarded and, outside a reference
		/// block, counted; a line with neither character is the state string.
		/// </summary>
		private void ExpectTimestampAnswer()
		{
			// Looks strange, but somehow, we get in some cases an answer without issuing the command
			if (ReceiveBuffer.StartsWith("r") ||
				((ReceiveBuffer.Length > 60) && char.IsDigit(ReceiveBuffer[0]) && (ReceiveBuffer[8] == 'r')))
			{
				Command = "ms";
				ExpectSpectrumData();
				return;
			}

			var index = ReceiveBuffer.IndexOfAny(new[] { 'L', 'r' });
			// If there is the "r" in it, we have an answeer which contains measured data
			if (index >= 0)
			{
				ReceiveBuffer = "";
				if (!referenceIsComing)
				{
					umCounter++;
					if (umCounter >= 3)
					{
						// The third counted line ends the request with the marker "BlaBla", which
						// differs from any earlier state and so triggers a fetch in
						// PollTimer_Elapsed.
						LastMeasurementHex = "BlaBla";
						isAnswerComplete = true;
						weExpectAnswer = false;
						return;
					}
				}
			}
			else
			{
				referenceIsComing = false;
				LastMeasurementHex = ReceiveBuffer;
				weExpectAnswer = false;
				isAnswerComplete = true;
			}
		}

		private void ExpectVersionAnswer()
		{
			// Keeps everything after the "ALRALIO MA68 " prefix as the version; a reply without
			// that prefix is stored whole.
			version = ReceiveBuffer.Replace("ALRALIO MA68 ", "");
			isAnswerComplete = true;
			weExpectAnswer = false;
		}

		private void ExpectAveragingAnswer()
		{
			averageAnswer = ReceiveBuffer.Trim();
			isAnswerComplete = true;
			weExpectAnswer = false;
		}

		/// <summary>
		/// Acts only when both the flag and the port say open; it then disposes the port and stops
		/// both timers. If the flag is set but the port reports closed, nothing changes.
		/// </summary>
		private void PortClose()
		{
			logger.LogDebug(nameof(PortClose));
			if (isPortOpen)
			{
				if (rs232Port.IsOpen)
				{
					rs232Port.Close();
					rs232Port.Dispose();
					rs232Port = null;
					isPortOpen = false;
					StopPollTimer();
					StopWatchdog();
				}
			}
		}
		#endregion COM port communications

		#region Timeout processing
		/// <summary>
		/// Runs on a timer thread. It records error -3 with a command-specific text, where "yz"
		/// reports a failed calibration, and ends the pending wait. Commands other than "um", "yz"
		/// and "v" show a message box on every timeout; all commands show one once the streak
		/// passes the alert limit.
		/// </summary>
		private void TransmissionTimeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "TransmissionTimeoutTimer_Elapsed";
			try
			{
				logger.LogDebug("Transmission timeout");
				StopWatchdog();

				if (timeoutCount > rs232NumberOfTimeoutsUntilUserIsAlerted)
				{
					lastErrorNumber = rs232ErrorReceiveTimeout;
					lastErrorText = TextRes.ERROR_TIMEOUT;
					timeoutCount = 0;
					spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.ERROR_COMMUNICATION);
				}
				if (Command == "um")
				{
					lastErrorNumber = rs232ErrorReceiveTimeout;
					lastErrorText = TextRes.ERROR_TIMEOUT;
				}
				else if (Command == "yz")
				{
					lastErrorNumber = rs232ErrorReceiveTimeout;
					lastErrorText = TextRes.MESSAGE_CALIBRATION_FAILED;
				}
				else if (Command == "v")
				{
					lastErrorNumber = rs232ErrorReceiveTimeout;
					lastErrorText = TextRes.ERROR_TIMEOUT;
				}
				else
				{
					lastErrorNumber = rs232ErrorReceiveTimeout;
					lastErrorText = TextRes.ERROR_TIMEOUT;
					spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, TextRes.ERROR_COMMUNICATION);
				}

				isAnswerComplete = true;
				// Incremented after the check, so the counter also switches StartPollTimer to the
				// 10 ms interval.
				timeoutCount++;
				logger.LogDebug("Transmission timeout: Event handling finished");
			}
			catch (Exception exception)
			{
				logger.LogError(exception, exception.Message);
			}
		}

		#endregion Timeout processing

		#region Polling of triggered data from the device

		// This method will be called at progra start and then automatically by a timer,
		// approximately every 500 milliseconds.
		private void PollTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Records the previous state string and sends "um". When the state changed and both
			// old and new strings are non-empty, it fetches the spectrum with "ms" and then takes
			// a new "um" baseline. For example, old "" to new "X" only sets the first baseline,
			// while "X" to "Y" fetches. A closed port or a logged exception returns without
			// restarting the one-shot timer.
			try
			{
				if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "PollTimer_EventHandler";

				lock (pollTimer) { }// Wait if this thread is already working

				ThreadPool.GetAvailableThreads(out var workerThreads, out var completionPortThreads);
				logger.LogDebug("PollTimer_Elapsed, ThreadPool(" + workerThreads + ", " + completionPortThreads + ")");

				// Start spectral measurement
				var oldMeasurementHex = LastMeasurementHex;

				Command = "um"; // Request user interface state
				umCounter = 0;
				SendCommand();
				if (!isPortOpen) return;

				if (oldMeasurementHex != LastMeasurementHex)
				{
					// Raw string of "Current measurement data"                  
					if ((LastMeasurementHex != "") && (oldMeasurementHex != ""))
					{
						// The marker is turned into "" before fetching, so the next poll compares
						// against an empty string and does not fetch again.
						if (LastMeasurementHex == "BlaBla") LastMeasurementHex = "";

						ClearMeasurementsBuffer();
						Command = "ms";             // Get spectral data
						logger.LogDebug("MA68: Send 'ms'");
						SendCommand();

						Command = "um"; // Clear Strip Info and MeasureButtom
						umCounter = 0;
						SendCommand();
					}
				}

				// Restart the timer
				StartPollTimer();
			}
			catch (Exception exception)
			{
				logger.LogError(exception, exception.Message);
			}
		}

		/// <summary>
		/// Sets entries 0 to 29 of each angle array to -1.0 and resets wavelengthCount to 0, so the
		/// next "ms" line is stored at index 0.
		/// </summary>
		private void ClearMeasurementsBuffer()
		{
			// Fill the array with negative numbers
			for (var n = 0; n < 30; n++)
			{
				aMeasurement0[n] = -1.0;
				aMeasurement1[n] = -1.0;
				aMeasurement2[n] = -1.0;
				aMeasurement3[n] = -1.0;
				aMeasurement4[n] = -1.0;
				wavelengthCount = 0;
			}
		}
		#endregion Polling of triggered data from the device
		private void StartPollTimer()
		{
			logger.LogDebug("Start Polltimer");
			// For example, after one unanswered "um", timeoutCount is 1 and the next poll comes
			// after 10 ms; after any received line it is back to 500 ms.
			pollTimer.Interval = timeoutCount > 0 ? 10 : pollTimerInterval;
			pollTimer.Start();
		}

		private void StopPollTimer()
		{
			pollTimer.Stop();
		}

		private void StartWatchdog()
		{
			transmissionTimeoutTimer.Start();
		}

		private void StopWatchdog()
		{
			transmissionTimeoutTimer.Stop();
		}
		#endregion RS232 methods

		#region ISpectroDriverV2 members

		/// <summary>
		/// Only the keys matter; each value is null.
		/// </summary>
		public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
		{
			return new Dictionary<DeviceCapability, object>
			{
				{ DeviceCapability.DeviceStatusStreamSupport, null },
				{ DeviceCapability.WindowsUsbPortDetectionSupport, null },
				{ DeviceCapability.DeviceHistorySupport, null }
			};
		}
		#endregion

		#region ISpectroDriverV3 members

		/// <summary>
		/// Folder browsing is not supported, so both folder queries return null.
		/// </summary>
		public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
		{
			return null;
		}

		public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
		{
			return null;
		}

		/// <summary>
		/// Only device history is supported and returns the sample collected in SampleHistory. Any
		/// other type yields an empty SampleBO. The Lab and preview calculation runs on whatever is
		/// returned.
		/// </summary>
		public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name,
			CancellationToken cancellationToken = default)
		{
			SampleBO sample = null;

			switch (sampleType)
			{
				case DeviceCapability.DeviceHistorySupport:
					sample = DownloadHistory();
					break;
				case DeviceCapability.DeviceStandardSampleSupport:
					//not supported
					break;
				case DeviceCapability.DeviceMeasurementConditionsSupport:
					//not supported
					break;
			}

			if (sample is null)
				sample = new SampleBO();

			// This is needed to refresh spot colors for FO:
			sample.CalculateLabAndColorPreview(false);

			return sample;

		}

		/// <summary>
		/// Renaming is not supported; the method always returns false with an empty name.
		/// </summary>
		public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
			CancellationToken cancellationToken = default)
		{
			newNameOnDevice = string.Empty;
			return false;
		}

		#endregion

		#region private

		private static SampleBO DownloadHistory()
		{
			return SampleHistory.Instance.SampleBo;
		}

		#endregion private

		#region unused but mandatory interface implementations
		/// <summary>
		/// Uploading samples is not supported and always throws.
		/// </summary>
		public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload,
			CancellationToken cancellationToken = default)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Always false, although Calibrate remains callable.
		/// </summary>
		public bool NeedsCalibration => false;

		/// <summary>
		/// These explicit interface members forward to the base class members of the same names.
		/// </summary>
		string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

		string ISpectroDriver.SupplierName => SupplierName;
		SpectrumBO ISpectroDriver.Spectrum
		{
			set => Spectrum = value;
			get => Spectrum;
		}

		void ISpectroDriver.SaveConfiguration()
		{
			SaveConfiguration();
		}

		SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

		#endregion unused but mandatory interface implementations

		#region events
		/// <summary>
		/// Forwards subscriptions to the base MeasureStatus event that FireMeasureStatus raises.
		/// </summary>
		event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
		{
			add => MeasureStatus += value;
			remove => MeasureStatus -= value;
		}

		#endregion events
	}
}
