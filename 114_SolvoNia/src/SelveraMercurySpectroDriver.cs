/*
 * Drives a serially attached spectrophotometer with short text commands and answers that end in
 * ':'. Its settings live in a one-row configuration dataset that is read from an XML file or built
 * from defaults, and a spectrum-conditions row is derived from that row. Measure, Calibrate and
 * CheckConnection each call InitInstrument first, which opens the port on first use, and then send
 * commands through Transact. Transact writes a command and polls volatile fields that the port's
 * DataReceived handler fills on another thread. Measure scales the instrument's values by white
 * tile data stored in the configuration, and Calibrate refreshes and saves that data.
 */
using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Private.SpectroSerialPort.Constants;
using Selratia.Spectrometer.Private.SpectroSerialPort;

using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;

using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;

namespace SolvoNia
{
	/// <summary>
	/// Nothing in this class locks around the port, so one Transact should run at a time.
	/// </summary>
	public class SelveraMercurySpectroDriver : DriverBase, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
	{
		public static readonly InstrumentType MasterInstrumentType = InstrumentType.SELVERA_MERCURY_2000;
		private SolvoNiaConfigurationDS configurationDs = null;
		private readonly ISpectrometerLogger logger;
		private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
		/// <summary>
		/// Shared by Transact and the DataReceived handler, which run on different threads. NOOP
		/// makes the handler discard input, WAITING_FOR_ANSWER makes it collect input, and
		/// ANSWER_RECEIVED ends Transact's polling loop.
		/// </summary>
		private volatile DataReceiveMode dataReceiveMode = DataReceiveMode.NOOP;
        /// <summary>
        /// Cleared at the start of each Transact and extended one line per DataReceived event until
        /// it contains ':'.
        /// </summary>
        private volatile string receiveBuffer = "";
		/// <summary>
		/// Set by the per-transaction timer and cleared by Transact after each resend.
		/// </summary>
		private bool isNoAnswerTimeOut = false;
		/// <summary>
		/// Timer intervals in milliseconds. The timer repeats, so the command is resent on each of
		/// the first four timeouts and given up on the fifth. A status command therefore waits
		/// about 5 × 400 = 2000 ms and a calibration command about 90 s.
		/// </summary>
		private const int TransactionTimeoutWhileStatus = 400; 
		private const int TransactionTimeoutWhileReset = 1600; 
		private const int TransactionTimeoutWhileMeasurement = 5000;
		private const int TransactionTimeoutWhileGloss = 5000;
		private const int TransactionTimeoutWhileCalibration = 18000;
		readonly System.Timers.Timer calibrationTimeoutTimer;
		private SerialPort rs232Port;
		/// <summary>
		/// While true, Transact does not show the message box for exhausted retries, so
		/// CheckConnection can probe quietly.
		/// </summary>
		private bool duringCheckConnection = false;
		/// <summary>
		/// Cleared by each Transact and set by ErrorCheck and by initialization failures.
		/// </summary>
		private string lastErrorText;

		public const int SpectrodriverNoError = 0;
		public const int SpectrodriverError = -1;
		/// <summary>
		/// Each command is matched by exact string in Transact to choose its timeout. WriteLine
		/// adds the port's "\r\n" NewLine after it.
		/// </summary>
		public const string CommandCalibrateWhite = "W4R ****:";
		public const string CommandCalibrateBlack = "B4R ****:";
		public const string CommandReset = "R   ****:";
		public const string CommandStatus = "S   ****:";
		public const string CommandMeasure = "M1@ ****:";
		public const string CommandGlossE = "GE  ****:";
		public const string CommandGlossI = "GI  ****:";

		/// <summary>
		/// The logger and message box helper are created before InitDriver, because InitDriver logs
		/// configuration errors and builds the spectrum conditions.
		/// </summary>
		public SelveraMercurySpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
		{
			logger = objectFactory.Create<ISpectrometerLogger>();
			logger.SetDriverId(MasterInstrumentType.InstrumentId);
			spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();

			ResManager = TextRes.ResourceManager;
			calibrationTimeoutTimer = new System.Timers.Timer();
			calibrationTimeoutTimer.Elapsed += CalibrationTimeoutTimer_Elapsed;

			dataReceiveMode = DataReceiveMode.NOOP; 

			this.InitDriver();
		}

		/// <summary>
		/// Mirrors Dispose. Clearing IsInitialized makes a later InitInstrument build a new port.
		/// </summary>
		~SelveraMercurySpectroDriver()
		{
			if (rs232Port != null)
			{
				rs232Port.Close();
				rs232Port = null;
			}
			base.IsInitialized = false;
		}

		/// <summary>
		/// Closes the port and clears IsInitialized, so the next InitInstrument call reopens the
		/// port and repeats the handshake.
		/// </summary>
		public void Dispose()
		{
			if (rs232Port != null)
			{
				rs232Port.Close();
				rs232Port = null;
			}
			base.IsInitialized = false;
		}

		protected override InstrumentType DriverMasterInstrumentType
		{
			get
			{
				return MasterInstrumentType;
			}
		}

        public override string DriverDisplayName
		{
			get
			{
				return SelveraMercurySpectroDriver.DisplayName;
			}
		}

		public static string DisplayName
		{
			get
			{
				return "Selvera Mercury 2000 / CHECK II/ CHECK III";
			}
		}

		#region ISpectroDriver Members

		#region public

		/// <summary>
		/// The setter copies the new data into the existing typed dataset, using Clear and then
		/// Merge, instead of replacing the reference. The conditions are rebuilt even when the same
		/// instance is assigned.
		/// </summary>
		public DataSet ConfigurationDS
		{
			get
			{
				return this.configurationDs;
			}

			set
			{
				if (this.configurationDs != value) 
				{
					this.configurationDs.Clear();
					this.configurationDs.Merge(value);
				}

				this.InitSpectrumConditions();
			}
		}

        #endregion
        #region private

        /// <summary>
        /// Loads the saved XML if the file exists and otherwise builds defaults. If row 0 is
        /// missing, which makes the indexer throw, or any listed column is null, the whole dataset
        /// is replaced by defaults. FirmwareVersion is not part of this check.
        /// </summary>
        private void InitDriver()
		{
			string requestedFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
			if (File.Exists(requestedFileName))
			{
                configurationDs = new SolvoNiaConfigurationDS();
                configurationDs.ReadXml(requestedFileName);
			}
			else
			{
				CreateDefaultConfiguration();
			}

			try
			{
				SolvoNiaConfigurationDS.ConfigurationRow cr = configurationDs.Configuration[0];
				if ( (cr.IsApertureNull()) ||
					(cr.IsCOMPortNull()) ||
					(cr.IsLastCalibrationDateNull()) ||
					(cr.IsLocalTriggerNull()) ||
					(cr.IsSerialNumberNull()) ||
					(cr.IsSpecularComponentNull()) ||
					(cr.IsInstrumentTypeNull()) ||
					(cr.IsWhiteTileSCEAbsoluteNull()) ||
					(cr.IsWhiteTileSCEMeasuredNull()) ||
					(cr.IsWhiteTileSCIAbsoluteNull()) ||
					(cr.IsWhiteTileSCIMeasuredNull()) )
					CreateDefaultConfiguration();
			}
			catch(Exception ex)
			{
				logger.LogError(ex, ex.Message);
				CreateDefaultConfiguration();
			}

			this.InitSpectrumConditions();
		}

		/// <summary>
		/// Replaces the dataset with a new one holding a single row. The generated
		/// AddConfigurationRow overload fixes the order of the column values.
		/// </summary>
		private void CreateDefaultConfiguration()
		{
			this.configurationDs = new SolvoNiaConfigurationDS();
			this.configurationDs.Configuration.AddConfigurationRow("COM1", "S", "E", false, "", DateTime.MinValue, "unknown", "unknown", "", "", "", "");
		}
		/// <summary>
		/// Clears all condition rows and adds exactly one. A SpecularComponent of "I" gives SPIN
		/// and anything else gives SPEX. An Aperture of "S" gives SAV, "U" gives USAV and anything
		/// else gives LAV. For example, "E" with "U" yields SPEX and USAV.
		/// </summary>
		private void InitSpectrumConditions()
		{
			string detectorArrangement = "SPEX";
			SolvoNiaConfigurationDS.ConfigurationRow cr = configurationDs.Configuration[0];
			if ("I" == cr.SpecularComponent) detectorArrangement = "SPIN";
			string whiteTile = "LAV";
			if ("S" == cr.Aperture) whiteTile = "SAV";
			if ("U" == cr.Aperture) whiteTile = "USAV";

            this.SpectrumConditionsBo.Clear();
			((Selratia.Biz.Datasets.SpectrumConditionsDS)this.SpectrumConditionsBo).SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(), "Reflectance", GeometryType.GEOMETRY_D8.Code, detectorArrangement, 
				SelveraMercurySpectroDriver.TransactionTimeoutWhileStatus,			
				10, 
				31, 
				"nm",
				"absolute", SpectrumOriginType.Measured, this.SupplierName, this.InstrumentDriverId, cr.SerialNumber, "", whiteTile, 0, 1); 
		}

		/// <summary>
		/// Once initialized, only a status command is sent and its answer is ignored. Otherwise the
		/// port is rebuilt and a status command and then a gloss command are sent. IsInitialized
		/// becomes true only if both answers pass ErrorCheck.
		/// </summary>
		private void InitInstrument()
		{
			string command;

			if (base.IsInitialized)
			{
				command = SelveraMercurySpectroDriver.CommandStatus;
				this.Transact(command);
			}
			else
			{
                base.IsInitialized = false;

				// Disposes any earlier port before a new one is created on the configured COM
				// port.
				rs232Port?.Dispose();
				rs232Port = new SerialPort(configurationDs.Configuration[0].COMPort, 19200, Parity.None, 8, StopBits.One);
				rs232Port.Handshake = Handshake.None;
				rs232Port.NewLine = "\r\n";
				rs232Port.ReadTimeout = SerialPort.InfiniteTimeout; 
				rs232Port.ErrorReceived += new SerialErrorReceivedEventHandler(this.Rs232Port_ErrorReceived);
				// Both handlers are attached before Open, so an answer cannot arrive before they
				// exist.
				rs232Port.DataReceived += new SerialDataReceivedEventHandler(this.Rs232Port_DataReceived); 
				rs232Port.WriteTimeout = 500; 
                rs232Port.Open();

                command = SelveraMercurySpectroDriver.CommandStatus;
                string ret = this.Transact(command);

                if (!this.ErrorCheck(ret))
                {
					this.lastErrorText = GetLiteral("MESSAGE_FAILED_TO_INITIALIZE");
					return;
				}

                // The gloss command follows the configured component: "I" sends GI, and anything
                // else sends GE.
                command = SelveraMercurySpectroDriver.CommandGlossE;
                if ("I" == configurationDs.Configuration[0].SpecularComponent)
                    command = SelveraMercurySpectroDriver.CommandGlossI;
                ret = this.Transact(command);

                if (!this.ErrorCheck(ret))
                {
					this.lastErrorText = GetLiteral("MESSAGE_FAILED_TO_INITIALIZE");
					return;
				}

                if (ret.Length == 0)
                {
					return;
				}


                base.IsInitialized = true;
			}
		}

		/// <summary>
		/// "?" means the command was rejected, and a message box is shown for it. An empty string
		/// means no answer, and it is only recorded in lastErrorText. Any other answer counts as
		/// success.
		/// </summary>
		private bool ErrorCheck(string returnCode)
		{
			if ("?" == returnCode)
			{
                this.lastErrorText = GetLiteral("ERROR_BAD_COMMAND");
                this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, GetLiteral("TITLE_ERROR_MESSAGEBOX_TRANSFER"));
                return false;
			}

			if ("" == returnCode)
			{
				this.lastErrorText = GetLiteral("MESSAGE_DEVICE_NOT_CONNECTED");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Blocks the caller, polling every 10 ms until the DataReceived handler marks an answer
		/// complete or the retries run out, and then returns "". The port must already be open.
		/// </summary>
		private string Transact(string command)
		{
			int numberOfTransferTries = 0;
			string returnCode;

			this.lastErrorText = "";

			System.Timers.Timer timer1 = new System.Timers.Timer();
			timer1.Elapsed += new ElapsedEventHandler(timerTimeOut_Elapsed);
			switch (command)
			{
				case SelveraMercurySpectroDriver.CommandCalibrateWhite:
					timer1.Interval = SelveraMercurySpectroDriver.TransactionTimeoutWhileCalibration;
					break;
				case SelveraMercurySpectroDriver.CommandCalibrateBlack:
					timer1.Interval = SelveraMercurySpectroDriver.TransactionTimeoutWhileCalibration;
					break;
				case SelveraMercurySpectroDriver.CommandReset:
					timer1.Interval = SelveraMercurySpectroDriver.TransactionTimeoutWhileReset;
					break;
				case SelveraMercurySpectroDriver.CommandStatus:
					timer1.Interval = SelveraMercurySpectroDriver.TransactionTimeoutWhileStatus;
					break;
				case SelveraMercurySpectroDriver.CommandMeasure:
					timer1.Interval = SelveraMercurySpectroDriver.TransactionTimeoutWhileMeasurement;
					break;
				case SelveraMercurySpectroDriver.CommandGlossE:
				case SelveraMercurySpectroDriver.CommandGlossI:
					timer1.Interval = SelveraMercurySpectroDriver.TransactionTimeoutWhileGloss;
					break;
				default:
					timer1.Interval = 400;
					break;

			}
			timer1.Enabled = true;
			this.isNoAnswerTimeOut = false;

			// The mode is set and the buffer cleared before the write, so an answer that arrives
			// right away is collected rather than discarded.
			this.dataReceiveMode = DataReceiveMode.WAITING_FOR_ANSWER;
			this.receiveBuffer = "";

			this.rs232Port.WriteLine(command); 
			logger.LogDebug("Send command: " + command);

			while (this.dataReceiveMode == DataReceiveMode.WAITING_FOR_ANSWER)
			{
				if (this.isNoAnswerTimeOut)
				{
                    logger.LogDebug("NoAnswerTimeOut in Transact, Number " + numberOfTransferTries);
                    numberOfTransferTries++;
					// The counter reaches 5 on the fifth timeout, so at most four resends happen
					// before the method gives up.
					if (numberOfTransferTries > 4)
					{
						this.lastErrorText = GetLiteral("MESSAGE_TRANSFER_ERRORS_UNSOLVABLE");
						if (!duringCheckConnection)
						{
                            this.spectroMessageBoxHelper.ErrorWithCaption(this.lastErrorText, GetLiteral("TITLE_ERROR_MESSAGEBOX_TRANSFER"));
						}
						timer1.Enabled = false;
						return "";
					}
					this.isNoAnswerTimeOut = false;
					// Reads the field once, because the error handler can set it to null through
					// Dispose on another thread.
					SerialPort port = rs232Port;
					if (port == null || !port.IsOpen)
					{
						timer1.Enabled = false;
						return "";
					}
					port.WriteLine(command); 
					logger.LogDebug("Write Command (Retry): " + command);

				}
				Thread.Sleep(10);
			}

            timer1.Enabled = false;
            returnCode = this.receiveBuffer;
			logger.LogDebug("Transact returns: " + returnCode);

			timer1.Enabled = false;
			if (!ErrorCheck(returnCode))
			{
				lastErrorText = GetLiteral("MESSAGE_TRANSFER_ERRORS_UNSOLVABLE");
                this.spectroMessageBoxHelper.ErrorWithCaption(lastErrorText, GetLiteral("TITLE_ERROR_MESSAGEBOX_TRANSFER"));
			}
			return returnCode;
		}

		/// <summary>
		/// Runs on a thread-pool thread and only raises the flag. The polling loop in Transact does
		/// the resending.
		/// </summary>
		private void timerTimeOut_Elapsed(object sender, ElapsedEventArgs e)
		{
			this.isNoAnswerTimeOut = true;
		}

		/// <summary>
		/// Input that arrives outside a transaction is thrown away, so it cannot leak into the next
		/// answer. Within a transaction, lines are appended until the buffer contains ':'.
		/// </summary>
		private void Rs232Port_DataReceived(object sender, SerialDataReceivedEventArgs e) 
		{
			if (DataReceiveMode.WAITING_FOR_ANSWER != dataReceiveMode)
			{
				rs232Port.DiscardInBuffer();
				return;
			}

			string dataIn = SerialPortService.ReadLine(rs232Port);
			receiveBuffer += dataIn;
			logger.LogDebug("DataReceived " + this.receiveBuffer);

			if (this.receiveBuffer.Contains(":"))
			{
                this.dataReceiveMode = DataReceiveMode.ANSWER_RECEIVED; 
            }
		}

		/// <summary>
		/// Shows the error and then disposes the driver, which closes the port and clears
		/// IsInitialized. The next InitInstrument call reopens the port.
		/// </summary>
		private void Rs232Port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e) 
		{
			{ 
				string	MessageString = e.ToString();
				spectroMessageBoxHelper.ErrorWithCaption(MessageString, "OnReceiveException");

				this.Dispose();
			} 
		}

		#endregion private


		/// <summary>
		/// Local triggering is not supported. Both queries report false, and StopLocalTrigger does
		/// nothing.
		/// </summary>
		public bool InitLocalTrigger()
		{
			return false;
		}

        public bool IsLocalTrigger() 
		{
			return false;
		}

		public void StopLocalTrigger()
		{
		}

		/// <summary>
		/// Both white tile strings for the active component must hold at least 80 characters. After
		/// that come initialization, a status check, the measurement and a final status. The method
		/// returns true only when a spectrum was added.
		/// </summary>
		public bool Measure() 
		{
			SolvoNiaConfigurationDS.ConfigurationRow cr = configurationDs.Configuration[0];
			bool componentSCI = ("I" == cr.SpecularComponent);
			if ( 	(!componentSCI && cr.WhiteTileSCEAbsolute.Length < 80) || 
					(componentSCI && cr.WhiteTileSCIAbsolute.Length < 80)
				)
			{
                spectroMessageBoxHelper.ErrorWithCaption(GetLiteral("MESSAGE_ERROR_NO_WHITE_TILE_DATA"),GetLiteral("TITLE_CALIBRATION_MESSAGEBOX"));
                return false;
			}

			if ( 	(!componentSCI && cr.WhiteTileSCEMeasured.Length < 80) ||
					(componentSCI && cr.WhiteTileSCIMeasured.Length < 80)
				)
			{
                spectroMessageBoxHelper.ErrorWithCaption(  GetLiteral("MESSAGE_ERROR_NO_WHITE_MEAS_DATA"),
															GetLiteral("TITLE_CALIBRATION_MESSAGEBOX"));
                return false;
			}

			this.InitInstrument();

			string ret = this.Transact(SelveraMercurySpectroDriver.CommandStatus);

			if ("" != ret)
			{
				// The && chain updates the configuration only for answers that start with '*'. The
				// spectrum count is checked only if the update reports a change.
				if( 	(ret.StartsWith("*")) && 
						(this.UpdateConfigurationFromStatusMessage(ret)) && // if the configuration has changed (after calibration with the FIT-WorkStation) ...
						(((Selratia.Biz.Datasets.SpectrumDS)SpectrumBo).Spectrum.Count == 0) // ... and if the spectrum object is empty ...
				  )
				{
					((Selratia.Biz.Datasets.SpectrumDS)SpectrumBo).SpectrumConditions.Clear(); // ... then create a new condition object with the new settings ..
					this.InitSpectrumConditions();
				} 
				// Index 3 is counted in the raw status answer, including its leading '*'.
				if('x' == ret[3])
				{
					logger.LogError("Warn user that last calibration is longer ago than four hours");
                    spectroMessageBoxHelper.ErrorWithCaption(GetLiteral("MESSAGE_WARNING_CALIBRATION_NECESSARY"),	GetLiteral("TITLE_CALIBRATION_MESSAGEBOX"));
				}
			}

			ret = this.Transact(SelveraMercurySpectroDriver.CommandMeasure);
			var spectrumExtracted = false;
			if ("" != ret)
			{
				spectrumExtracted = this.ExtractSpectrum(ret);
			}

			this.Transact(SelveraMercurySpectroDriver.CommandStatus); // clear measure flag (returns R,...,x)
		
			return spectrumExtracted;
		}
 
		/// <summary>
		/// The character at index 12 must be 'x'. The first 21 characters are then removed and the
		/// rest is split on commas. Each of the first 40 values is divided by 100 and multiplied by
		/// the stored absolute white value over the measured white value. Only indices 4 to 34 are
		/// kept, which gives 31 values. Any parse or index failure shows a message and adds
		/// nothing.
		/// </summary>
		private bool ExtractSpectrum(string answerWithSpectrum)
		{ 
			if ("x" != answerWithSpectrum[12].ToString(CultureInfo.InvariantCulture))
			{
				logger.LogError("ExtractSpectrum: Instrument reported error in measurement.");
                spectroMessageBoxHelper.ErrorWithCaption(GetLiteral("MESSAGE_ERROR_DURING_MEASUREMENT"), GetLiteral("TITLE_ERROR_MESSAGEBOX_TRANSFER"));
				return false;
			}

			double[] spectrum3x31 = null;
			try
			{
				answerWithSpectrum = answerWithSpectrum.Remove(0, 21);
				string[] measuredValues = answerWithSpectrum.Split(',');

				string[] instrWhite;
				string[] calibWhite;
				SolvoNiaConfigurationDS.ConfigurationRow cr = configurationDs.Configuration[0];
				if ("I" == cr.SpecularComponent)
				{
					// Stored white strings are split on single spaces and parsed in the invariant
					// culture, so each must hold at least 40 numbers with '.' as the decimal mark.
					// A string that passes Measure's length check but holds fewer numbers ends in
					// the catch block.
					instrWhite = cr.WhiteTileSCIAbsolute.Split(' ');
					calibWhite = cr.WhiteTileSCIMeasured.Split(' ');
				}
				else
				{
					instrWhite = cr.WhiteTileSCEAbsolute.Split(' ');
					calibWhite = cr.WhiteTileSCEMeasured.Split(' ');
				}

				double[] transformFactor = new double[40];
				double[] instrWhiteNum = new double[40];
				double[] calibWhiteNum = new double[40];
				double[] spectrumRawFromMeasure = new double[40];

				for (int n=0; n<40; n++)
				{
					instrWhiteNum[n] = double.Parse(instrWhite[n], CultureInfo.InvariantCulture);
					calibWhiteNum[n] = double.Parse(calibWhite[n], CultureInfo.InvariantCulture);
				}
			
				for (int n=0; n<40; n++)
				{
					transformFactor[n] = double.Parse(measuredValues[n], CultureInfo.InvariantCulture)/100.0;
					double rawCorrection = instrWhiteNum[n] / calibWhiteNum[n];
					// Example: a measured "50.00" with an absolute white of 90 and a measured
					// white of 88 gives 0.5 × 90 / 88 ≈ 0.5114.
					spectrumRawFromMeasure[n] = transformFactor[n] * rawCorrection;
				}
			
				spectrum3x31 = new double[31];
				for (int n=4; n<35; n++)
				{
					spectrum3x31[n-4] = spectrumRawFromMeasure[n];
				}

			}
			catch(Exception ex)
			{
				logger.LogError(ex, "Exception in ExtractSpectrum, failed to interpret SpectrumAnswer" + answerWithSpectrum);
				spectroMessageBoxHelper.ErrorWithCaption(GetLiteral("MESSAGE_FAILED_TO_EXTRACT_SPECTRUM"), GetLiteral("TITLE_ERROR_MESSAGEBOX_TRANSFER"));
			}
			
			if (spectrum3x31 != null)
			{
				// BEGIN and FINISHED are raised only around a successful AddSpectrum.
				this.FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BEGIN);
				SpectrumBo.AddSpectrum(spectrum3x31);
				this.FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.FINISHED);
			}

			return spectrum3x31 != null;
		}

		/// <summary>
		/// Disables itself, so each enabling produces at most one failure message.
		/// </summary>
		private void CalibrationTimeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			this.calibrationTimeoutTimer.Enabled = false;
			logger.LogDebug("Error at black calibration");
            this.spectroMessageBoxHelper.ErrorWithCaption(GetLiteral("MESSAGE_CALIBRATE_BLACK_FAILED"), GetLiteral("TITLE_CALIBRATION_MESSAGEBOX"));
		}

		/// <summary>
		/// The sequence is: initialize, confirm black, reset, calibrate black, confirm white,
		/// calibrate white. A cancel or any failed step returns before the configuration is
		/// touched. Each calibration answer is valid only if, after leading '*' characters are
		/// trimmed, its character at index 8 is 'x'.
		/// </summary>
		public void Calibrate() 
		{
			this.InitInstrument();

			logger.LogDebug("UserControl asked for Calibration");
			if (this.spectroMessageBoxHelper.OkCancelQuestionWithCaption( GetLiteral("MESSAGE_CALIBRATE_BLACK"), 
																		GetLiteral("TITLE_CALIBRATION_MESSAGEBOX")) == SpectroMessageBoxHelperDialogResult.Cancel) 
			{
				return; 
			}

			string ret = Transact(SelveraMercurySpectroDriver.CommandReset);
			if ("" == ret)
			{
				logger.LogDebug("Error at calibration, when resetting instrument.");
                this.spectroMessageBoxHelper.ErrorWithCaption(GetLiteral("MESSAGE_CALIBRATE_FAILED_TO_RESET"), GetLiteral("TITLE_CALIBRATION_MESSAGEBOX"));
				return; 
			}

			ret = this.Transact(SelveraMercurySpectroDriver.CommandCalibrateBlack);

			ret = ret.TrimStart('*');
			if (ret.Length <= 8 || 'x' != ret[8])
			{
				logger.LogDebug("Error at black calibration");
                this.spectroMessageBoxHelper.ErrorWithCaption(GetLiteral("MESSAGE_CALIBRATE_BLACK_FAILED"), GetLiteral("TITLE_CALIBRATION_MESSAGEBOX"));
				return;
			}

            if (this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(GetLiteral("MESSAGE_CALIBRATE_WHITE"),
                                                                        GetLiteral("TITLE_CALIBRATION_MESSAGEBOX")) == SpectroMessageBoxHelperDialogResult.Cancel)
			{
				return; 
			}

            ret = this.Transact(SelveraMercurySpectroDriver.CommandCalibrateWhite);

            ret = ret.TrimStart('*');
			if (ret.Length <= 8 || 'x' != ret[8])
			{
				logger.LogDebug("Error at white calibration");
                this.spectroMessageBoxHelper.ErrorWithCaption(GetLiteral("MESSAGE_CALIBRATE_WHITE_FAILED"), GetLiteral("TITLE_CALIBRATION_MESSAGEBOX"));
				return;
			}

			// Any first character other than "E" counts as SCI.
			bool componentSCI = ("E" != ret.Substring(0,1));

			// Drops the first 20 and the last 6 characters of the trimmed answer, then swaps
			// commas for spaces to match the space-separated format that ExtractSpectrum splits.
			// For example, a 300-character answer leaves 274 characters.
			ret = ret.Remove(0, 20); 
			ret = ret.Remove(ret.Length-6, 6); 
			ret = ret.Replace(',', ' ');

			SolvoNiaConfigurationDS.ConfigurationRow cr = configurationDs.Configuration[0];
			if (componentSCI)
			{
				cr.WhiteTileSCIMeasured = ret;
			}
			else
			{
				cr.WhiteTileSCEMeasured = ret;
			}
			cr.LastCalibrationDate = DateTime.UtcNow;
			
			// The changes are accepted before SaveConfiguration persists the dataset.
			this.configurationDs.AcceptChanges();
			SaveConfiguration();
			
            this.spectroMessageBoxHelper.InformationWithCaption(GetLiteral("MESSAGE_CALIBRATE_OK"), 
																GetLiteral("TITLE_CALIBRATION_MESSAGEBOX"));
		}

		/// <summary>
		/// Every path resets duringCheckConnection and assigns message. An exception, for example
		/// from a status answer too short for UpdateConfigurationFromStatusMessage, is logged and
		/// reported as not connected.
		/// </summary>
		public bool CheckConnection(out string message, bool suppressMessageBoxes = false )
		{
			try
			{
				duringCheckConnection = true;
				this.InitInstrument();

				if (!base.IsInitialized)
				{
                    this.lastErrorText = GetLiteral("MESSAGE_DEVICE_NOT_CONNECTED");
                    message = lastErrorText;
					duringCheckConnection = false;
					return false;
				}

				string ret = this.Transact(SelveraMercurySpectroDriver.CommandStatus);

				
				if (ret.StartsWith("*"))
				{
					this.UpdateConfigurationFromStatusMessage(ret);
					SolvoNiaConfigurationDS.ConfigurationRow cr = configurationDs.Configuration[0];
					message = GetLiteral("MESSAGE_DETECTED_DEVICE") + " " + cr.InstrumentType + "\r\n";
					message += GetLiteral("MESSAGE_FIRMWARE") + " " + cr.FirmwareVersion + "\r\n";
                    logger.LogDebug("Instrument detected " + message);

					duringCheckConnection = false;
					return true;
				}
			}
			catch (Exception e) 
			{
				logger.LogDebug(e, "Exception");
			}
			
			logger.LogDebug("Instrument not found.");
            message = GetLiteral("MESSAGE_DEVICE_NOT_CONNECTED");
            duringCheckConnection = false;
            return false;
		}

		/// This method will update the configuration object if it has been changed externally (e.g. after a calibration with the FIT-WorkStation software).
		/// The result value signals if the configuration has been changed, in this case new measurements should not be saves that contain spectra 
		/// with this configuration because mixed spectrum sets must be avoided. 
		private bool UpdateConfigurationFromStatusMessage(string ret)
		{
			bool changedConfiguration = false;

			SolvoNiaConfigurationDS.ConfigurationRow cr = configurationDs.Configuration[0];

			changedConfiguration |= cr.SpecularComponent != ret[1].ToString(CultureInfo.CurrentCulture);
			cr.SpecularComponent = ret[1].ToString(CultureInfo.CurrentCulture);

			changedConfiguration |= cr.Aperture != ret[2].ToString(CultureInfo.CurrentCulture);
			cr.Aperture = ret[2].ToString(CultureInfo.CurrentCulture);

			changedConfiguration |= cr.FirmwareVersion != ret.Substring(17, 4);
			cr.FirmwareVersion = ret.Substring(17, 4);

			string oldType = cr.InstrumentType;
			switch (ret[16])
			{
				case 'a':
					cr.InstrumentType = "SF300";
					break;
				case 'x':
					cr.InstrumentType = "SF500";
					break;
				case 's':
					cr.InstrumentType = "SF600";
					break;
				case 'm':
					cr.InstrumentType = "Microflash";
					break;
				case 'f':
					cr.InstrumentType = "SF450";
					break;
				case 'r':
					cr.InstrumentType = "Dataflash 100 / Mercury";
					break;
				default:
					cr.InstrumentType = "";
					break;
			}
			changedConfiguration |= oldType != cr.InstrumentType;
			// Accepting the row clears its pending changes, so these status-derived values are not
			// left as unsaved edits.
			cr.AcceptChanges();

			return changedConfiguration;
		}

		/// <summary>
		/// Each read builds a new control around the live dataset instance, not a copy.
		/// </summary>
		public ConfigurationControlBase ConfigurationControl
		{
			get
			{
				return new ConfigurationControl(this.configurationDs);
			}
		}

		/// <summary>
		/// Returns null if the embedded resource is missing. The Bitmap copy is made because an
		/// image from Image.FromStream needs its stream to stay open, and this stream is disposed
		/// on return.
		/// </summary>
		public Image InstrumentImage 
		{
			get
			{
				using (Stream imageFile = Assembly.GetExecutingAssembly().
											GetManifestResourceStream("SolvoNia.selveraMercurysmall.png"))
				{
                    return imageFile != null ? new Bitmap(Image.FromStream(imageFile)) : null;
				}
			}
		}
		#endregion
		#region ISpectroDriverNeedsCalibrationSync member
		/// <summary>
		/// Always false, so callers are never told that calibration is due through this property.
		/// </summary>
		public bool NeedsCalibration
		{
			get { return (false); }
		}

		#endregion
		#region explizit implementations to avoid confusion of generic IMeterDriver with specialized Plugins for first setup excercise
		/// <summary>
		/// The explicit interface members forward to the base class members of the same names.
		/// </summary>
		string ISpectroDriver.InstrumentDriverId
		{
			get { return base.InstrumentDriverId; }
		}

		string ISpectroDriver.SupplierName
		{
			get { return base.SupplierName; } 
		}

		SpectrumBO ISpectroDriver.Spectrum
		{
			get => Spectrum;
			set => Spectrum = value;
		}

		void ISpectroDriver.SaveConfiguration()
		{
			SaveConfiguration();
		}

		Selratia.Biz.Datasets.SpectrumConditionsDS ISpectroDriver.SpectrumConditions
		{
			get { return SpectrumConditions; }
		}
		/// <summary>
		/// Subscriptions made through the interface are forwarded to the class's MeasureStatus
		/// event.
		/// </summary>
		event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
		{
			add
			{
				MeasureStatus += value;
			}

			remove
			{
				MeasureStatus -= value;
			}
		}
		#endregion
	}
}
