/*
 * Drives a ColorQuest XE spectrophotometer over a serial port. At construction it loads the
 * driver's XML configuration, or defaults if the file is missing, unreadable or incomplete. It
 * then derives one spectrum-conditions row from that configuration. The port is opened only when
 * Calibrate, Measure or CheckConnection finds IsInitialized false, and the shared hlCommand object
 * carries every text command and response. Dispose and a failed open reset IsInitialized, so the
 * next instrument call opens the port again.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using Selratia.Biz.Datasets;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DalnoLor;

namespace SelreRelColorQuestXE
{
	/// <summary>
	/// Represents a driver for SelreRel ColorQuest XE spectrophotometers.
	/// </summary>
	public class SelreRelColorQuestXeSpectroDriver : DriverBase,
		ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync, IHasSpectroDriverConfiguration
	{
		/// <summary>
		/// The master instrument type represented by this driver.
		/// </summary>
		public static readonly InstrumentType MasterInstrumentType = InstrumentType.SELREREL_COLORQUEST_XE;

		readonly ISpectrometerLogger logger;
		/// <summary>
		/// Replaced only by CreateDefaultConfiguration; the ConfigurationDS setter keeps this
		/// instance and copies incoming data into it.
		/// </summary>
		ColorQuestXEConfigDS configurationDs;
		/// <summary>
		/// Created on the first InitInstrument call and reused afterwards; it stays null until an
		/// instrument call is made.
		/// </summary>
		SelreRelCommand hlCommand;
		private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

		/// <inheritdoc />
		protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelreRelColorQuestXeSpectroDriver"/> class.
		/// </summary>
		/// <param name="objectFactory">The object factory used to create dependencies.</param>
		public SelreRelColorQuestXeSpectroDriver(IObjectFactory objectFactory)  :base(objectFactory)
		{
			logger = objectFactory.Create<ISpectrometerLogger>();
			logger.SetDriverId(MasterInstrumentType.InstrumentId);
			spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
			InitDriver();
		}

		/// <summary>
		/// Closes the port only if a command object was ever created.
		/// </summary>
		~SelreRelColorQuestXeSpectroDriver()
		{
			hlCommand?.Close();
		}

		/// <inheritdoc />
		public override string DriverDisplayName => DisplayName;

		/// <summary>
		/// Gets the display name of this driver.
		/// </summary>
		public static string DisplayName => MasterInstrumentType.DisplayName;

		/// <summary>
		/// Gets or sets the configuration dataset for this driver.
		/// </summary>
		public DataSet ConfigurationDS
		{
			get => configurationDs;
			set
			{
				// Clearing and merging keeps the same dataset instance, so objects that hold a
				// reference to it, such as a ConfigurationControl, see the new values.
				if (configurationDs != value)
				{
					configurationDs.Clear();
					configurationDs.Merge(value);
				}
				// Runs even when the same instance is assigned back, so edits made in place still
				// refresh the spectrum conditions.
				InitSpectrumConditions();
			}
		}

		private void InitDriver()
		{
			string fileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
			// A missing file or a ReadXml failure both fall back to the defaults.
			if (File.Exists(fileName))
			{
				configurationDs = new ColorQuestXEConfigDS();
				try
				{
					configurationDs.ReadXml(fileName);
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
			// A file with no Configuration row (IndexOutOfRangeException) or with any of the six
			// checked columns null is replaced wholesale by the defaults, not patched.
			try
			{
				var configuration = configurationDs.Configuration[0];
				if (configuration.IsComPortNull() ||
					configuration.IsReflectanceNull() ||
					configuration.IsSPINNull() ||
					configuration.IsApertureNull() ||
					configuration.IsInstrumentNull() ||
					configuration.IsGeometryNull())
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
			// Forces the first instrument call to open the port through InitInstrument.
			IsInitialized = false;
			InitSpectrumConditions();
		}

		/// <inheritdoc />
		public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

		/// <inheritdoc />
		public void Calibrate()
		{
			var hlParser = new SelreRelParser();
			try
			{
				if (!IsInitialized)
				{
					InitInstrument();
				}
				// The setup command is built from the current spectrum conditions, with each item
				// assigned in this order before CommandString is sent.
				hlParser.LiteralItem = "F00001";
				SpectrumDS.SpectrumConditionsRow spectrumConditionsRow = SpectrumBo.SpectrumConditions[0];
				hlParser.BooleanItem = spectrumConditionsRow.Mode == "Transmission";

				// A CutOff of 0 gives 2 and any other value gives 0.
				hlParser.UnsignedItem = spectrumConditionsRow.CutOff == 0 ? 2 : 0;
				// No default (-1)
				hlParser.UnsignedItem = -1;
				// Aperture "25" selects 1 and, further down, 1000; any other aperture, such as
				// "9.5", selects 2 and 375.
				hlParser.UnsignedItem = spectrumConditionsRow.Aperture == "25" ? 1 : 2;
				// Reflectance mode: SPIN enabled/disabled
				hlParser.UnsignedItem = spectrumConditionsRow.Specular == "SPIN" ? 1 : 2;

				hlParser.UnsignedItem = spectrumConditionsRow.Aperture == "25" ? 1000 : 375;
				hlCommand.Transact(hlParser.CommandString, 2000.0);

				// calibrate black
				if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK, TextRes.CAPTION_CALIBRATE_BLACK) == SpectroMessageBoxHelperDialogResult.Cancel)
				{
					return;
				}
				// Black and then white calibration each need user confirmation and a true status
				// item in the reply; a cancel or a false status ends the method silently, without
				// the completion message.
				hlParser.ResponseString = hlCommand.Transact("I0", 30000.0);
				if (!hlParser.BooleanItem)
				{
					return;
				}
				// calibrate white
				if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE, TextRes.CAPTION_CALIBRATE_WHITE) == SpectroMessageBoxHelperDialogResult.Cancel)
				{
					return;
				}
				hlParser.ResponseString = hlCommand.Transact("I1", 30000.0);
				if (!hlParser.BooleanItem)
				{
					return;
				}
				// calibrated
				spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.Calibrate);
			}
			catch (Exception)
			{
				spectroMessageBoxHelper.ErrorWithCaption(TextRes.FatalError, TextRes.Calibrate);
			}
		}

		/// <inheritdoc />
		public bool InitLocalTrigger()
		{
			return true;
		}

		/// <inheritdoc />
		public bool IsLocalTrigger()
		{
			return false;
		}

		/// <inheritdoc />
		public bool Measure()
		{
			var hlParser = new SelreRelParser();
			try
			{
				if (!IsInitialized)
				{
					InitInstrument();
				}

				// At most three "H" requests are made; an empty reply is retried and reported only
				// on the third attempt.
				for (int i = 0; i < 3; i++)
				{
					string response = hlCommand.Transact("H", 30000.0);
					logger.LogInformation($"H response length = {response.Length}");
					hlParser.ResponseString = response;
					if (hlParser.IsEmpty)
					{
						if (i == 2)
						{
							spectroMessageBoxHelper.ErrorWithCaption(TextRes.CommunicationError, TextRes.Measure);
						}
						continue;
					}
					if (hlParser.BooleanItem)
					{
						// After five skipped items come 31 readings, one per 10 nm from 400 to 700
						// nm (400 + 30 × 10), matching the start, step and count in
						// InitSpectrumConditions.
						hlParser.SkipItem(5);
						var spectrum = new double[31];
						for (int j = 0; j < 31; j++)
						{
							spectrum[j] = (double) hlParser.SingleItem;
						}
						for (int k = 0; k < 31; k++)
						{
							// Negative readings are clamped to 0.0; for example, -0.02 is stored
							// as 0.
							if (spectrum[k] < 0.0)
							{
								spectrum[k] = 0.0;
							}
						}
						SpectrumBo.AddSpectrum(spectrum);
						return true;
					}
					// A false status shows a measurement error and sends "Z" before the next
					// attempt; three failures fall through and return false.
					spectroMessageBoxHelper.ErrorWithCaption(TextRes.MeasurementError, TextRes.Measure);
					hlParser.ResponseString = hlCommand.Transact("Z", 2000.0);
				}
			}
			catch (Exception)
			{
				spectroMessageBoxHelper.ErrorWithCaption(TextRes.FatalError, TextRes.Measure);
			}
			return false;
		}

		/// <inheritdoc />
		public Image InstrumentImage
		{
			get
			{
				using Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelreRelColorQuestXE.ColorQuestXE.jpg");
				if (stream != null)
				{
					// The image is copied into a new Bitmap because the resource stream is closed
					// when the using block ends. A missing resource returns null.
					return new Bitmap(Image.FromStream(stream));
				}
				return null;
			}
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// Clearing the flag makes the next instrument call reopen the port.
			IsInitialized = false;
			hlCommand?.Dispose();
		}

		/// <inheritdoc />
		public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
		{
			var hlParser = new SelreRelParser();
			try
			{
				if (!IsInitialized)
				{
					InitInstrument();
				}
			}
			catch (Exception ex)
			{
				message = "Error in CheckConnection(). " + ex.Message;
				// Only the open step is guarded here; exceptions from the transactions below reach
				// the caller.
				return false;
			}
			hlParser.ResponseString = Transact("#0000", 2000.0);
			if (string.IsNullOrEmpty(hlParser.ResponseString))
			{
				message = TextRes.ERROR_TIMEOUT;
				return false;
			}
			// Each reply is read from its start, with the first five items skipped, before the
			// string fields are taken.
			hlParser.ResetParser();
			hlParser.SkipItem(5);
			// extract device type
			string deviceType = hlParser.StringItem;
			// extract rom version
			string romVersion = hlParser.StringItem;
			hlParser.ResponseString = Transact("#0001", 2000.0);
			hlParser.ResetParser();
			hlParser.SkipItem(5);
			// extract serial
			string serialNumber = hlParser.StringItem;
			// clear message
			hlParser.ResponseString = Transact("XFFFFFFFF00000000", 2000.0);
			hlParser.ResetBuilder();
			message = TextRes.MESSAGE_CONNECTED + " ";
			message = message + deviceType + " ";
			message = message + TextRes.MESSAGE_ROM_VERSION + " ";
			message = message + romVersion + " ";
			message = message + TextRes.MESSAGE_SERIAL_NUMBER + " ";
			message = message + serialNumber;
			// save serial number
			configurationDs.Configuration[0].InstrumentSerialNo = serialNumber;
			return true;
		}

		private void InitSpectrumConditions()
		{
			ColorQuestXEConfigDS.ConfigurationRow configurationRow = configurationDs.Configuration[0];
			// "LAV" gives aperture "25" and any other code gives "9.5"; transmission always uses
			// "25" and specular "NA".
			string apertureCode = configurationRow.Aperture == "LAV" ? "25" : "9.5";
			// Clearing first leaves exactly one conditions row, the one Calibrate reads at index
			// 0.
			SpectrumConditionsBo.Clear();
			((SpectrumConditionsDS)SpectrumConditionsBo).SpectrumConditions.AddSpectrumConditionsRow(
				SequentialGuidCreator.NewGuid(),
				configurationRow.Reflectance ? "Reflectance" : "Transmission",
				configurationRow.Reflectance ? configurationRow.Geometry : GeometryType.GEOMETRY_TRANSMISSION.Code,
				configurationRow.Reflectance ? (configurationRow.SPIN ? "SPIN" : "SPEX") : "NA",
				400,
				10,
				31,
				"nm",
				"absolute",
				(string)SpectrumOriginType.Measured,
				SupplierName,
				configurationRow.Instrument,
				configurationRow.InstrumentSerialNo,
				"",
				configurationRow.Reflectance ? apertureCode : "25",
				0,
				2);
		}

		private void InitInstrument()
		{
			IsInitialized = false;
			// An existing command object is closed and reused instead of being recreated.
			if (hlCommand == null)
			{
				hlCommand = new SelreRelCommand();
			}
			else
			{
				hlCommand.Close();
			}
			hlCommand.Open(configurationDs.Configuration[0].ComPort, 9600);
			try
			{
				// The "#0000" probe confirms that the instrument answers. If it throws, Dispose
				// resets the state and the exception is rethrown to the caller.
				Transact("#0000", 2000.0);
			}
			catch (Exception)
			{
				Dispose();
				throw;
			}
			IsInitialized = true;
		}

		private string Transact(string cmd, double timeout)
		{
			return hlCommand.Transact(cmd, timeout);
		}

		private void CreateDefaultConfiguration()
		{
			// Replaces the dataset instance with one row: COM1, reflectance, SPIN, LAV aperture
			// and the D8 geometry.
			configurationDs = new ColorQuestXEConfigDS();
			configurationDs.Configuration.AddConfigurationRow(
				ComPort: "COM1",
				Reflectance: true,
				SPIN: true,
				Aperture: "LAV",
				ViewGlass: false,
				RSIn: 400,
				RSEx: false,
				RSEx_InMask: 1000,
				RT_Mask: "",
				Instrument: "ColorQuest XE",
				Geometry: GeometryType.GEOMETRY_D8.Code);
		}

		/// <summary>
		/// This driver never reports that calibration is required, although Calibrate can still be
		/// called.
		/// </summary>
		public bool NeedsCalibration => false;
	}
}
