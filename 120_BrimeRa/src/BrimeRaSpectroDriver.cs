/*
 * Drives a serial spectrometer through a base class that supplies the transport, keeping its
 * settings in a typed data set read from an XML file when one exists or built with defaults
 * otherwise. Every instrument operation opens the connection lazily through InitInstrument while
 * IsInitialized is false, then sends short text commands with Transact or SendCommand. The same
 * data set instance is handed to the configuration control, and SetSpectrumConditions rebuilds the
 * published spectrum condition from its first row whenever the configuration is loaded or
 * assigned.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using WeltaFen;
// ReSharper disable UnusedMember.Global
using Selratia.Framework.Builder;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using JH.CommBase;
// ReSharper disable PossibleNullReferenceException

namespace BrimeRa
{
	public class BrimeRaSpectroDriver : DriverSP6x9xx, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
	{
		public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_SP_62_64;
		/// <summary>
		/// Code throughout reads only row 0 of its Configuration table, which InitDriver ensures
		/// exists after construction.
		/// </summary>
		BrimeRaConfigDS configurationDs;
		protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;


		/// <summary>
		/// Constructor
		/// </summary>
		public BrimeRaSpectroDriver([InstanceRequestedByDI] IObjectFactory objectFactory)
			: base(objectFactory, MasterInstrumentType)
		{
			// Loading the configuration here means configurationDs is set before any other member
			// uses it.
			InitDriver();
		}

		/// <summary>
		/// Only the two initialization exceptions become a false result with a message; exceptions
		/// from the later Transact calls are not caught here. On success message holds the
		/// connected literal, the SV reply and the serial number joined by carriage returns, the
		/// serial is stored in row 0, and Dispose is called before returning true.
		/// </summary>
		public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
		{
			try
			{
				if (!IsInitialized)
				{
					InitInstrument();
				}
			}
			catch (CommPortException)
			{
				message = "Error connecting instrument";
				return false;
			}
			catch (SpectrometerNotConnectedException e)
			{
				message = e.Message;
				return false;
			}

			string response = Transact("SV");
			message = GetLiteral("MESSAGE_CONNECTED") + "\r" + response;

			response = Transact("00SN");
			configurationDs.Configuration[0].InstrumentSerialNo = response;
			message += "\rSerial#: " + response;

			Dispose();
			return true;
		}

		public override string SerialNumber
		{
			get
			{
				// The serial number is cached in row 0: when blank it is queried once with 00SN
				// and stored, so later reads skip the instrument; a reply that is still blank
				// falls through to the logged empty result.
				if (string.IsNullOrWhiteSpace(configurationDs.Configuration[0].InstrumentSerialNo))
				{
					if (!IsInitialized)
					{
						InitInstrument();
					}

					configurationDs.Configuration[0].InstrumentSerialNo = Transact("00SN");
				}

				if (!string.IsNullOrWhiteSpace(configurationDs.Configuration[0].InstrumentSerialNo))
				{
					return configurationDs.Configuration[0].InstrumentSerialNo;
				}

				Logger.LogDebug("Driver964::SerialNumber: No SerialNumber defined: return empty string");
				return string.Empty;
			}
		}

		/// <summary>
		/// Falls back to defaults when the file is missing, when row 0 lacks SPIN, LocalTrigger or
		/// ComPort, when the table has no row (IndexOutOfRangeException), or when the data set or
		/// table is null (NullReferenceException). It ends with IsInitialized false so the next
		/// operation opens the instrument itself.
		/// </summary>
		public void InitDriver()
		{
			string fileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

			if (File.Exists(fileName))
			{
				configurationDs = new BrimeRaConfigDS();
				configurationDs.ReadXml(fileName);
			}
			else
			{
				CreateDefaultConfiguration();
			}

			try
			{
				// ReSharper disable SimplifyConditionalTernaryExpression
				if (configurationDs.Configuration[0].IsSPINNull() ||
					configurationDs.Configuration[0].IsLocalTriggerNull() ||
					configurationDs.Configuration[0].IsComPortNull())
				{
					CreateDefaultConfiguration();
				}
				// ReSharper restore SimplifyConditionalTernaryExpression
			}
			catch (IndexOutOfRangeException)
			{
				CreateDefaultConfiguration();
			}
			catch (NullReferenceException)
			{
				CreateDefaultConfiguration();
			}

			SetSpectrumConditions();
			IsInitialized = false;
		}

		/// <summary>
		/// Only ensures the instrument is initialized; each of the three failure types is shown as
		/// an information box and turns into a false result.
		/// </summary>
		public bool InitLocalTrigger()
		{
			try
			{
				if (!IsInitialized)
				{
					InitInstrument();
				}

				return true;
			}
			catch (CommPortException)
			{
				string msg = SpectroLiteralsResx.ErrorTransmittingData;
				SpectroMessageBoxHelper.InformationWithCaption(msg, SpectroLiteralsResx.InitializingInstrument);
			}
			catch (SpectrometerNotConnectedException e)
			{
				string msg = e.Message;
				SpectroMessageBoxHelper.InformationWithCaption(msg, SpectroLiteralsResx.InitializingInstrument);
			}
			catch (SpectrometerNotReadyException)
			{
				string msg = SpectroLiteralsResx.InstrumentNotReady;
				SpectroMessageBoxHelper.InformationWithCaption(msg, SpectroLiteralsResx.InitializingInstrument);
			}

			return false;
		}

		public DataSet ConfigurationDS
		{
			get { return configurationDs; }
			set
			{
				// Copying into the existing instance keeps the object the configuration control
				// was built on. Assigning that same instance skips the copy but still rebuilds the
				// spectrum condition, which picks up edits the control made in place.
				if (configurationDs != value)
				{
					configurationDs.Clear();
					configurationDs.Merge(value);
				}
				SetSpectrumConditions();
			}
		}

		public override string DriverDisplayName => DisplayName;

		public static string DisplayName => MasterInstrumentType.DisplayName;


		public virtual Image InstrumentImage
		{
			get
			{
				// Image.FromStream needs its stream for the image's lifetime, so the image is
				// copied into a new Bitmap before the using block closes the stream; a missing
				// resource yields null.
				using (Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("BrimeRa.SP64.gif"))
				{
					return imageStream is null ? null : new Bitmap(Image.FromStream(imageStream));
				}
			}
		}

		/// <summary>
		/// Each read creates a new control bound to the same data set instance, so its edits land
		/// directly in this driver's configuration.
		/// </summary>
		public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

		private void SetSpectrumConditions()
		{
			string aperture = "";
			BrimeRaConfigDS.ConfigurationRow row = configurationDs.Configuration[0];

			// Maps the aperture setting to the aperture text stored in the condition, for example
			// the medium spot constant gives "8"; an unrecognized value leaves it empty.
			if (row.Aperture == Sp6X9XxConstants.SpotLarge)
			{
				aperture = "14";
			}
			else if (row.Aperture == Sp6X9XxConstants.SpotMedium)
			{
				aperture = "8";
			}
			else if (row.Aperture == Sp6X9XxConstants.SpotSmall)
			{
				aperture = "4";
			}

			// The condition is cleared and added again on every call so it follows the current
			// row; SPIN true is written as "SPIN", false as "SPEX".
			SpectrumConditionsBo.Clear();

			SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
				"Reflectance",
				GeometryType.GEOMETRY_D8.Code,
				row.SPIN ? "SPIN" : "SPEX",
				400,
				10,
				31,
				"nm",
				"absolute",
				SpectrumOriginType.Measured,
				SupplierName,
				InstrumentDriverId,
				"",
				"",
				aperture, 0, 2);
		}

		/// <summary>
		/// Virtual so a derived driver can supply other defaults; builds a fresh data set with a
		/// single row using COM1, two boolean fields set to true, the medium spot and an empty last
		/// field.
		/// </summary>
		protected virtual void CreateDefaultConfiguration()
		{
			configurationDs = new BrimeRaConfigDS();
			configurationDs.Configuration.AddConfigurationRow("COM1", true, true, Sp6X9XxConstants.SpotMedium, "");
		}

		public bool IsLocalTrigger()
		{
			// Returns false when no configuration is loaded instead of throwing.
			return configurationDs != null && configurationDs.Configuration[0].LocalTrigger;
		}

		/// <summary>
		/// Resets ResponseCount before sending RM and returns true once the command is sent; the
		/// reading itself is not handled here. Communication and connection failures are shown as
		/// error boxes and return false.
		/// </summary>
		public bool Measure()
		{
			try
			{
				if (!IsInitialized)
				{
					InitInstrument();
				}

				ResponseCount = 0;
				SendCommand("RM");
				return true;
			}
			catch (CommPortException)
			{
				SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.ErrorTransmittingData, SpectroLiteralsResx.Measure);
			}
			catch (SpectrometerNotConnectedException e)
			{
				SpectroMessageBoxHelper.ErrorWithCaption(e.Message, SpectroLiteralsResx.Measure);
			}

			return false;
		}

		/// <summary>
		/// Runs a fixed sequence: 0021CF, the MESSAGE_CALIBRATE_WHITE prompt, CR, the
		/// MESSAGE_CALIBRATE_BLACK prompt, 00CR and, with local trigger on, 0121CF. A failed
		/// ErrorCheck or a No answer ends it silently at that step, and the three exception types
		/// are reported as error boxes.
		/// </summary>
		public virtual void Calibrate()
		{
			try
			{
				if (!IsInitialized)
				{
					InitInstrument();
				}

				string response = Transact("0021CF");

				if (!ErrorCheck(response))
				{
					return;
				}

				string literal = GetLiteral("MESSAGE_CALIBRATE_WHITE");

				if (SpectroMessageBoxHelperDialogResult.No == SpectroMessageBoxHelper.OkCancelQuestionWithCaption(literal, SpectroLiteralsResx.Question))
				{
					return;
				}

				response = Transact("CR");

				if (!ErrorCheck(response))
				{
					return;
				}

				literal = GetLiteral("MESSAGE_CALIBRATE_BLACK");

				if (SpectroMessageBoxHelperDialogResult.No == SpectroMessageBoxHelper.OkCancelQuestionWithCaption(literal, SpectroLiteralsResx.Question))
				{
					return;
				}

				response = Transact("00CR");

				if (!ErrorCheck(response))
				{
					return;
				}

				if (configurationDs.Configuration[0].LocalTrigger)
				{
					response = Transact("0121CF");
					ErrorCheck(response);
				}
				SpectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationComplete, SpectroLiteralsResx.Calibrate);
			}
			catch (CommPortException)
			{
				string msg = SpectroLiteralsResx.ErrorTransmittingData;
				SpectroMessageBoxHelper.ErrorWithCaption(msg, SpectroLiteralsResx.Calibrate);
			}
			catch (SpectrometerNotConnectedException)
			{
				string msg = SpectroLiteralsResx.InstrumentNotConnected;
				SpectroMessageBoxHelper.ErrorWithCaption(msg, SpectroLiteralsResx.Calibrate);
			}
			catch (SpectrometerNotReadyException)
			{
				string msg = SpectroLiteralsResx.InstrumentNotReady;
				SpectroMessageBoxHelper.ErrorWithCaption(msg, SpectroLiteralsResx.Calibrate);
			}
		}

		/// <summary>
		/// Always reports false, whatever the instrument or configuration state.
		/// </summary>
		public bool NeedsCalibration => false;
	}
}
