/*
 * Drives a reflectance spectrometer through an SDK helper that talks to a device service over
 * TCP/IP, reached over USB or WLAN. The driver keeps its settings in a single-row configuration
 * DataSet and describes the spectra it produces in one spectrum-conditions row, rebuilt whenever
 * the configuration changes. Public entry points such as Measure, Calibrate, CheckConnection and
 * SetupWlan first call InitInstrument when IsInitialized is false. They then send commands or set
 * properties on the helper. Results come back later as device messages, which are marshalled to
 * the dispatcher and turned into spectra, status events, configuration updates or error boxes. The
 * fields waitingForCalibration, disposePending and suppressMessageBox carry state between the
 * calls that start an action and the message handler that finishes it.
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
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using static Selratia.Framework.Architecture.SelratiaThreading;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Microsoft.ApplicationBlocks.UIProcess;
using ZalterixCommon;
using VeldeVanConfigDS = VeldeVan.VeldeVanConfigDS;

namespace VeldeVan
{
    /// <summary>
    /// Implements the driver interfaces on top of DriverBase; device work goes through
    /// zalterixSdkHelper, and asynchronous results arrive via ZalterixConnectionMessageEvent.
    /// </summary>
    public class VeldeVanSpectroDriver : DriverBase, ISpectroDriverV2, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
	{
        private readonly ISpectrometerLogger logger;
		private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
		/// <summary>
		/// Owned configuration instance; the ConfigurationDS setter merges into it instead of
		/// replacing it, so the reference handed out by ConfigurationControl stays the same.
		/// </summary>
		private VeldeVanConfigDS configurationDs;
		public static readonly InstrumentType MasterInstrumentType = InstrumentType.ZALTERIX_SPECTRODENS;

		protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

		/// <summary>
		/// Passed as the aperture of the single spectrum-conditions row built in
		/// InitSpectrumConditions.
		/// </summary>
		private const string Aperture = "5.0";

		/// <summary>
		/// Set by Calibrate and cleared by cancel, by send or init failure, or by a calibration
		/// result message; while it is set, Dispose is deferred and CheckConnection reports
		/// calibration in progress.
		/// </summary>
		private bool waitingForCalibration;
		/// <summary>
		/// Marks a Dispose that was requested during calibration; the message handler calls Dispose
		/// again after each message so the deferred teardown completes once the flag above is
		/// cleared.
		/// </summary>
		private bool disposePending;
		/// <summary>
		/// Copied from CheckConnection's argument only for the length of that call, so message
		/// boxes raised by device messages during the check are suppressed; every return path of
		/// CheckConnection resets it to false.
		/// </summary>
		private bool suppressMessageBox;

        public VeldeVanSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);

			spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
			// The SDK helper only gets the logger here; no connection is opened until
			// InitInstrument runs.
			zalterixSdkHelper = new ZalterixSdkHelper(logger);
			suppressMessageBox = false;
            ResManager = TextRes.ResourceManager;
            // Loads or creates the configuration and the spectrum conditions without contacting
            // the device.
            InitDriver();
		}


        #region properties and methods of ISpectroDriver

		public override string DriverDisplayName => DisplayName;

		public static string DisplayName => MasterInstrumentType.DisplayName;
		
		private readonly ZalterixSdkHelper zalterixSdkHelper;

		/// <summary>
		/// The three device type strings DeviceType accepts; only the premium type can report WLAN
		/// support in IsWifiAvailable.
		/// </summary>
		private const string SpectroDensBasic = "SPECTRODENS_BASIC";
		private const string SpectroDensAdvanced = "SPECTRODENS_ADVANCED";
		private const string SpectroDensPremium = "SPECTRODENS_PREMIUM";

		private string deviceType;
		/// <summary>
		/// Lazily read device properties cached by DeviceWifiInstalled and IsWifiAvailable; null
		/// means not yet known, and Dispose resets both so a reconnected device is queried again.
		/// </summary>
		private bool? deviceWifiInstalled;
		private bool? isWifiAvailable;

        /// <summary>
        /// Error codes carried in device messages starting with "Error:"; the message handler
        /// parses the hex code and ErrorCheck maps it to a localized hint, any unlisted value
        /// giving the default hint.
        /// </summary>
        private enum ErrorNumber : uint
		{
			TcpipConnection				= 0x00001001,
			DeviceNotConnected			= 0x00001011,
			DeviceSleep					= 0x00001012,
			DeviceBusy					= 0x00001013,
			TimeOut						= 0x00001101,
			UnableToboolean				= 0x00002001,
			UnableTointeger				= 0x00002002,
			UnableTodouble				= 0x00002003,
			UnableTobyte				= 0x00002004,
			UnableToint32				= 0x00002005,
			UnableTodensity				= 0x00002101,
			UnableTowhite				= 0x00002102,
			UnableToPolarization		= 0x00002103,
			UnableToIlluminate			= 0x00002104,
			UnableToObserver            = 0x00002105,
			UnableToMeasurement			= 0x00002106,
			UnableToScreen				= 0x00002107,
			UnableToPositivenegative	= 0x00002108,
			UnableToSerialnumber		= 0x00002109,
			UnableToTypet				= 0x00002201,
			TimeoutDlist				= 0x00003001,
			TransmissionError			= 0x00003101,
			MeasurementTo				= 0x00003102,
			MeasurementAborted			= 0x00003103,
			WhiteCInvalid				= 0x00003104,
			NoPatches					= 0x00003105,
			UnknownErrorScan			= 0x00003106,
			NumberOfLeading				= 0x00003202,
			NumberOfTrailing			= 0x00003203,
			ScanOutOfrange				= 0x00003211,
			PatchOutOfrange				= 0x00003212,
			UnkImagetype				= 0x00004001,
			ImagePathNotvailed			= 0x00004002,
			UsbError					= 0xE0000004,
			UsbError2					= 0xE0000FC2,
			UsbError3					= 0xE0000FC4,
        }

		#region properties and methods of DriverBase

		/// <summary>
		/// Exposes the owned configuration; setting it merges the new data into the existing
		/// instance and always rebuilds the spectrum conditions.
		/// </summary>
		public System.Data.DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                // Assigning the same instance skips Clear, which would otherwise empty the data
                // before merging it into itself.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }
                InitSpectrumConditions();
            }
        }

        #endregion

        private void InitDriver()
        {
            // Loads the saved configuration if a file exists, otherwise builds defaults; the
            // instrument itself stays unconnected.
            string configurationDsFullFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

            waitingForCalibration = false;

            if (File.Exists(configurationDsFullFileName))
            {
                configurationDs = new VeldeVanConfigDS();
                configurationDs.ReadXml(configurationDsFullFileName);
            }
            else
            {
                CreateDefaultConfiguration();
            }

            // A missing calibration date, or any exception while reading row 0 (for example a file
            // with no configuration rows), replaces the whole configuration with defaults.
            try
            {
                if (configurationDs.Configuration[0].IsLastCalibrationDateNull())
                    CreateDefaultConfiguration();
            }
            catch
            {
                CreateDefaultConfiguration();
            }

            // Connection is deferred: the first Measure, Calibrate, CheckConnection or similar
            // call runs InitInstrument.
            IsInitialized = false;
            InitSpectrumConditions();
        }
        #endregion

        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

		/// <summary>
		/// Sets waitingForCalibration before initialising, so a Dispose arriving meanwhile is
		/// deferred; every failure path clears it again.
		/// </summary>
		public void Calibrate()
		{
			waitingForCalibration = true;
			if (!IsInitialized)
			{
				string message = InitInstrument();

				if (!IsInitialized)
				{
					waitingForCalibration = false;
					spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
					return;
				}
			}

			// OK sends the calibration command, Cancel only clears the flag; the outcome arrives
			// later as a CALIBRATIONABSOLUTE or CALIBRATIONERROR message.
			ShowOkCancel(TextRes.SW_CALIBRATION, TextRes.ABSOLUTE_WHITE_CALIBRATION, CalibrationPart2, CalibrationCancelled);
		}

		private void CalibrationPart2()
		{
			try
			{
				// Only starts calibration; waitingForCalibration stays set until the device
				// answers through the message handler, and is cleared here only if sending throws.
				zalterixSdkHelper.SendMessage("SendMessage", "StartCalibration", "");
			}
			catch (Exception e)
			{
				waitingForCalibration = false;
				spectroMessageBoxHelper.ErrorWithCaption(e.Message, SpectroLiteralsResx.ERROR);
			}
		}

		private void CalibrationCancelled()
		{
			waitingForCalibration = false;
		}

		/// <summary>
		/// Applies the configured connection mode to the device's WiFi; does nothing unless the
		/// device is known to support WLAN (IsWifiAvailable true, not false or unknown).
		/// </summary>
		private void InitWiFiConnection()
		{
			if (IsWifiAvailable != true)
			{
				return;
			}

			// Auto search is switched off first and turned back on only in the WLAN branch, so in
			// USB mode it stays off.
			zalterixSdkHelper.SetProperty("WiFiAutoSearch", "False");
			if (!ConfigurationRow.IsWlan)
			{
				// Enabling or disabling the device's WiFi is only attempted while the device is
				// connected; the IP address and auto search are set regardless.
				if (zalterixSdkHelper.Connected)
				{
					zalterixSdkHelper.SetProperty("DeviceWiFiEnable", "False");
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(ConfigurationRow.IpAddress))
				{
					zalterixSdkHelper.SetProperty("WifiIPAddress", ConfigurationRow.IpAddress);
				}

				if (zalterixSdkHelper.Connected)
				{
					zalterixSdkHelper.SetProperty("DeviceWiFiEnable", "True");
				}

				zalterixSdkHelper.SetProperty("WiFiAutoSearch", "True");
			}
		}

		/// <summary>
		/// Pushes measurement settings to a connected device and reads back its serial number and,
		/// in WLAN mode, the IP address, then saves the configuration; with no connection it
		/// changes nothing.
		/// </summary>
		private void SetInstrumentParameters()
		{
			if (zalterixSdkHelper.Connected)
			{
				if (!string.IsNullOrEmpty(ConfigurationRow.IpAddress) && ConfigureWlan)
				{
					zalterixSdkHelper.SetProperty("WifiIPAddress", ConfigurationRow.IpAddress);
				}

				zalterixSdkHelper.SetProperty("MeasurementMode", IsInScanMode() ? "SCAN" : "Remission");
				zalterixSdkHelper.SetProperty("WhiteReference", "AUTO");

				int measurementMode = configurationDs.Configuration[0].MeasurementCondition;
				string measurementCondition;

				// MeasurementCondition 1, 2 and 3 map to M1, M2 and M3, any other value to M0;
				// only M3 turns the polarization filter on. InitSpectrumConditions uses the same
				// mapping for the filter code.
				switch (measurementMode)
				{
					case 1:
						measurementCondition = "M1";
						zalterixSdkHelper.SetProperty("PolarizationFilter", "OFF");
						break;
					case 2:
						measurementCondition = "M2";
						zalterixSdkHelper.SetProperty("PolarizationFilter", "OFF");
						break;
					case 3:
						measurementCondition = "M3";
						zalterixSdkHelper.SetProperty("PolarizationFilter", "ON");
						break;
					default:
						measurementCondition = "M0";
						zalterixSdkHelper.SetProperty("PolarizationFilter", "OFF");
						break;
				}

				// The condition code is only sent when the hardware version is known and greater
				// than 2; the polarization filter setting above is sent for every version.
				if (zalterixSdkHelper.HardwareVersion != null && (int) zalterixSdkHelper.HardwareVersion > 2)
				{
					zalterixSdkHelper.SetProperty("MeasurementCondition", measurementCondition);
				}

				configurationDs.Configuration[0].InstrumentSerialNumber = zalterixSdkHelper.GetProperty("SerialNumber");

				// Reads the address back from the device so the saved configuration holds the
				// address the device actually uses.
				if (!string.IsNullOrEmpty(ConfigurationRow.IpAddress) && ConfigureWlan)
				{
					configurationDs.Configuration[0].IpAddress = zalterixSdkHelper.GetProperty("WifiIPAddress");
				}

				SaveConfiguration();
			}
		}

		private bool IsInScanMode()
		{
			return ConfigurationRow.IsInScanMode;
		}

		/// <summary>
		/// Only makes sure the instrument is initialised; a failure is shown as an error box and
		/// reported as false.
		/// </summary>
		public bool InitLocalTrigger()
		{
			if (!IsInitialized)
			{
				string message = InitInstrument();

				if (!IsInitialized)
				{
					spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
					return false;
				}
			}

			return true;
		}

		public bool IsLocalTrigger()
		{
			return ConfigurationRow.LocalTrigger;
		}

		/// <summary>
		/// Returns true once the sample command is sent, not when the measurement completes; the
		/// spectrum arrives later as a MEASUREMENT message with data SAMPLE or SCANSAMPLE.
		/// </summary>
		public bool Measure()
		{
			if (!IsInitialized)
			{
				string message = InitInstrument();

				if (!IsInitialized)
				{
					spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
					return false;
				}
			}

            try
            {
                zalterixSdkHelper.SendMessage("SendMessage", "StartSample", "");
            }
            catch(Exception e)
            {
				spectroMessageBoxHelper.ErrorWithCaption(e.Message, SpectroLiteralsResx.ERROR);
                return false;
            }

			return true;
		}

        public Image InstrumentImage
        {
            get 
            {
                // Loads the picture from an embedded resource and returns null if it is missing;
                // the copy into a new Bitmap keeps the image usable after the stream is disposed,
                // and every get builds a new image.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("VeldeVan.VeldeVan.jpg"))
                {
                    return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
                }
            }
        }


		/// <summary>
		/// Tears down the connection unless calibration is running, in which case it only sets
		/// disposePending and the message handler finishes the job later.
		/// </summary>
		public void Dispose()
        {
            if (waitingForCalibration)
            {
                disposePending = true;
                return;
            }

			IsInitialized = false;

			// Errors while disconnecting are ignored so the state reset below always runs.
			try
			{
				if (zalterixSdkHelper.ZalterixConnection != null)
				{
					zalterixSdkHelper.Disconnect();
					zalterixSdkHelper.CloseTcpIpConnection();
					zalterixSdkHelper.ZalterixConnection.MessageEvent -= ZalterixConnectionMessageEvent;
				}
			}
			catch
			{
			}

			// Clearing the connection makes the next InitInstrument build and subscribe a new one;
			// the cached device type is kept.
			zalterixSdkHelper.ZalterixConnection = null;
			deviceWifiInstalled = null;
			isWifiAvailable = null;
			zalterixSdkHelper.HardwareVersion = null;
			disposePending = false;
		}

		/// <summary>
		/// Reports whether the instrument is reachable and builds a status text in message; in USB
		/// mode it needs a USB connection, in WLAN mode either a live connection or a device that
		/// reports WiFi connected.
		/// </summary>
		public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
		{
			suppressMessageBox = suppressMessageBoxes;

			if (waitingForCalibration)
			{
				message = TextRes.CALIBRATION_IN_PROGRESS;
				suppressMessageBox = false;
				return false;
			}

			if (!IsInitialized)
			{
				// The suppress flag is passed on so an initialisation failure shows no box when
				// the caller asked for silence.
				var initInstrumentMessage = InitInstrument(suppressMessageBoxes);
				if (!IsInitialized)
				{
					message = initInstrumentMessage;
					suppressMessageBox = false;
					return false;
				}
			}

			bool connectionState = false;
			try
			{
				var sb = new StringBuilder();
				if (!ConfigurationRow.IsWlan)
				{
					if (zalterixSdkHelper.UsbConnected)
					{
						// Refreshes the stored serial number, which the status text below then
						// reads from the same configuration row.
						ConfigurationRow.InstrumentSerialNumber = zalterixSdkHelper.GetProperty("SerialNumber");

						var instrumentType = zalterixSdkHelper.GetProperty("DeviceType");
						var firmwareVersion = zalterixSdkHelper.GetProperty("FirmwareVersion");


						sb.Append(" ");
						sb.AppendLine("USB-Connected: TRUE");
						sb.Append(TextRes.MESSAGE_INSTRUMENT_TYPE);
						sb.Append(" ");
						sb.AppendLine(instrumentType);
						sb.Append(TextRes.MESSAGE_SERIAL_NUMBER);
						sb.Append(" ");
						sb.AppendLine(configurationDs.Configuration[0].InstrumentSerialNumber);
						sb.Append(TextRes.MESSAGE_FIRMWARE_VERSION);
						sb.Append(" ");
						sb.AppendLine(firmwareVersion);

						connectionState = true;
					}
					else
					{
						sb.Append(" ");
						sb.AppendLine("USB-Connected: FALSE");
					}
				}
				else
				{
					if (zalterixSdkHelper.Connected || zalterixSdkHelper.GetProperty("WiFiIsConnected")
						.ToUpperInvariant() == "TRUE")
					{
						ConfigurationRow.IsWiFiConnected = true;
						SaveConfiguration();
						// ConfigurationControl returns a new control on every access; the task is
						// waited on, so this call blocks until the device data refresh has
						// finished.
						Task.Run(() => ConfigurationControl.UpdateDeviceDataAsync()).Wait();

						sb.Append(" ");
						sb.AppendLine("WiFi-Connected: TRUE");
						connectionState = true;
					}
					else
					{
						ConfigurationRow.IsWiFiConnected = false;
						SaveConfiguration();
						Task.Run(() => ConfigurationControl.UpdateDeviceDataAsync()).Wait();
							
						// When WLAN is configured but not connected, the WiFi settings are
						// reapplied so the device can search again; the check still returns false.
						InitWiFiConnection();


						sb.Append(" ");
						sb.AppendLine("WiFi-Connected: FALSE");
					}

				}


				message = sb.ToString();
			}
			catch (Exception e)
			{
				// Errors are turned into a FatalError message and a false result; a box is shown
				// only when not suppressed.
				if (!suppressMessageBoxes)
				{
					spectroMessageBoxHelper.ErrorWithCaption(e.Message, SpectroLiteralsResx.ERROR);
				}

				message = SpectroLiteralsResx.FatalError;
				suppressMessageBox = false;
				return false;
			}

			suppressMessageBox = false;
			return connectionState;
		}

		/// <summary>
		/// Opens a dialog with the device's current WiFi settings and writes the edited values back
		/// on OK; initialisation or device errors are shown as error boxes.
		/// </summary>
		public void SetupWlan()
		{
			if (!IsInitialized)
			{
				string message = InitInstrument();

				if (!IsInitialized)
				{
					spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
					return;
				}
			}
			try
			{
				string deviceWiFiEnable = zalterixSdkHelper.GetProperty("DeviceWiFiEnable").ToUpperInvariant();
				// A disabled WiFi module is switched on so its settings can be read; any value
				// other than TRUE or FALSE ends the method silently.
				switch (deviceWiFiEnable)
				{
					case "FALSE":
						zalterixSdkHelper.SetProperty("DeviceWiFiEnable", "True");
						break;
					case "TRUE":
						break;
					default:
						return;
				}

				// Auto search stays off while the dialog is open; after Cancel it is not switched
				// back on here.
				zalterixSdkHelper.SetProperty("WiFiAutoSearch", "False");
				WiFiSetup dlg = new WiFiSetup(spectroMessageBoxHelper, zalterixSdkHelper.ZalterixConnection)
				{
					NetworkType = zalterixSdkHelper.GetProperty("DeviceWiFiNetworkType"),
				};

				if (zalterixSdkHelper.GetProperty("DeviceWiFiDHCP").ToUpperInvariant() == "ENABLED")
					dlg.DhcpMode = true;
				else
				{
					dlg.DhcpMode = false;
					dlg.WiFiIpAddress = zalterixSdkHelper.GetProperty("DeviceIPAddress");
					dlg.NetMask = zalterixSdkHelper.GetProperty("DeviceWiFiNetMask");
				}

				dlg.Ssid = zalterixSdkHelper.GetProperty("WiFiSSID");
				dlg.SecurityMode = zalterixSdkHelper.GetProperty("DeviceWiFiSecurityMode");
				dlg.Password = zalterixSdkHelper.GetProperty("DeviceWiFiPassword");

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					zalterixSdkHelper.SetProperty("DeviceWiFiNetworkType", dlg.NetworkType);
					if (dlg.DhcpMode)
						zalterixSdkHelper.SetProperty("DeviceWiFiDHCP", "Enabled");
					else
					{
						zalterixSdkHelper.SetProperty("DeviceWiFiDHCP", "Disabled");
						zalterixSdkHelper.SetProperty("DeviceIPAddress", dlg.WiFiIpAddress);
						zalterixSdkHelper.SetProperty("DeviceWiFiNetMask", dlg.NetMask);
					}
					
					zalterixSdkHelper.SetProperty("WiFiSSID", dlg.Ssid);
					zalterixSdkHelper.SetProperty("DeviceWiFiSecurityMode", dlg.SecurityMode);
					zalterixSdkHelper.SetProperty("DeviceWiFiPassword", dlg.Password);

					// WiFi is switched off and on again with a short pause after writing the
					// settings, and InitWiFiConnection then restores auto search and the IP
					// address according to the configuration.
					zalterixSdkHelper.SetProperty("DeviceWiFiEnable", "False");
					Thread.Sleep(500);
					zalterixSdkHelper.SetProperty("DeviceWiFiEnable", "True");
					InitWiFiConnection();
				}
			}
			catch (Exception e)
			{
				spectroMessageBoxHelper.ErrorWithCaption(e.Message, SpectroLiteralsResx.ERROR);
			}
		}

		/// <summary>
		/// Rebuilds the single spectrum-conditions row from configuration row 0. Wavelengths 36
		/// gives a start of 380 nm in 10 nm steps (380..730), 16 gives 400 nm in 20 nm steps
		/// (400..700), and any other count starts at 400 nm in 10 nm steps, so 31 gives 400..700.
		/// </summary>
		private void InitSpectrumConditions()
		{
			VeldeVanConfigDS.ConfigurationRow configurationRow = configurationDs.Configuration[0];

			int from = configurationRow.Wavelengths == 36 ? 380 : 400;
			int wlStepSize = configurationRow.Wavelengths == 16 ? 20 : 10;
			int measurementmode = configurationRow.MeasurementCondition;

			int filterId;

			switch (measurementmode)
			{
				case 1:
					filterId = FilterType.M1.FilterCodes[0];
					break;
				case 2:
					filterId = FilterType.M2.FilterCodes[0];
					break;
				case 3:
					filterId = FilterType.M3.FilterCodes[0];
					break;
				default:
					filterId = FilterType.M0.FilterCodes[0];
					break;
			}

			// Clearing first keeps exactly one conditions row, however often the configuration is
			// reassigned.
			SpectrumConditionsBo.Clear();
			SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
				"Reflectance",
				GeometryType.GEOMETRY_45_0.Code,
				"NA",
				from,
				wlStepSize,
				configurationRow.Wavelengths,
				"nm",
				"absolute",
				SpectrumOriginType.Measured,
				SupplierName,
				InstrumentDriverId,
				configurationRow.InstrumentSerialNumber,
				"",
				Aperture,
				filterId,
				2);
		}


        /// <summary>
        /// SDK events may arrive on another thread; the handler is run through the dispatcher so
        /// configuration changes, dialogs and status events happen there.
        /// </summary>
        private void ZalterixConnectionMessageEvent(object sender, Zalterix.ZalterixDeviceService.TDServiceConnection.ZalterixMessageEventArgs ea)
        {
            CorrectDispatcher.Invoke(() => ZalterixConnectionMessageEventInvoked(sender, ea));
        }

        /// <summary>
        /// Logs every device message, then acts on SENDMESSAGE messages by name, checks the data of
        /// every message for an error code, and finally completes a deferred Dispose.
        /// </summary>
        private void ZalterixConnectionMessageEventInvoked(object sender, Zalterix.ZalterixDeviceService.TDServiceConnection.ZalterixMessageEventArgs ea)
        {
            logger.LogInformation(
                new StringBuilder("ZalterixMessage received: ")
                    .Append("MessageName=")
                    .Append(ea.Message.MessageName)
                    .Append(";MessageType=")
                    .Append(ea.Message.MessageType)
                    .Append(";Data=")
                    .Append(ea.Message.Data)
                    .ToString());

            if (ea.Message.MessageType.ToUpperInvariant() == "SENDMESSAGE")
            {
                switch (ea.Message.MessageName.ToUpperInvariant())
                {
                    case "MEASUREMENT":
                        switch (ea.Message.Data.ToUpperInvariant())
                        {
                            case "SAMPLE":
                                // Single measurement: one tab-separated line of remission values
                                // becomes one spectrum of the configured wavelength count.
                                string labvalues = zalterixSdkHelper.GetValues("SampleRemission");

								double[] curve = ExtractReflectanceArrayFromString(labvalues);
								SpectrumBo.AddSpectrum(curve, 1, true);

								SampleHistory.Instance.Add(SpectrumBo);
								FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Success);
								break;
							case "SCANSAMPLE":
								string[] curves = zalterixSdkHelper.GetValues("ScanSampleRemission").Split(new []{"\r\n"}, StringSplitOptions.RemoveEmptyEntries);

								SpectrumBo.PatchNumber = 1;
								for (int i = 0; i < curves.Length; i++)
								{
									double[] curveScanSample = ExtractReflectanceArrayFromString(curves[i]);
									if (i != 0 && i != curves.Length - 1)
									{
										SpectrumBo.AddSpectrum(curveScanSample, 1, i + 2 == curves.Length);
										SpectrumBo.PatchNumber++;
									}
									
								}
								SampleHistory.Instance.Add(SpectrumBo);
								FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Success);

								break;
						}

						break;

                    // Both calibration results clear waitingForCalibration, which lets a pending
                    // Dispose run at the end of this handler.
                    case "CALIBRATIONERROR":
						if (!suppressMessageBox)
						{
							spectroMessageBoxHelper.ErrorWithCaption(TextRes.CALIBRATIONERROR, SpectroLiteralsResx.ERROR);
						}
						waitingForCalibration = false;
                        break;

                    case "CALIBRATIONABSOLUTE":

						if (!suppressMessageBox)
						{
                            ShowInfoMessage(TextRes.ABSOLUTE_WHITE_CALIBRATION_COMPLETED);
						}

						waitingForCalibration = false;
                        break;

                    // Any data other than TRUE counts as disconnected; the new state is saved and
                    // the configuration control refreshed synchronously.
                    case "WIFICONNECTED":
                        switch (ea.Message.Data.ToUpperInvariant())
                        {
                            case "TRUE":
                                if (!suppressMessageBox)
                                {
                                    spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.WifiConnected, SpectroLiteralsResx.Information);
                                }
                                configurationDs.Configuration[0].IsWiFiConnected = true;
                                break;
                            default:
                                configurationDs.Configuration[0].IsWiFiConnected = false;
                                break;
                        }
						SaveConfiguration();
						Task.Run(() => ConfigurationControl.UpdateDeviceDataAsync()).Wait();
                        break;

					// A plugged-in device triggers a full disconnect and reconnect through the
					// helper.
					case "PNPADD":
						zalterixSdkHelper.Disconnect();
						zalterixSdkHelper.Connect("SpectroDens");
						break;

					// The new address from the message data is stored and the WiFi settings
					// reapplied with it.
					case "DEVICEWIFIADDRESSCHANGED":
						configurationDs.Configuration[0].IpAddress = ea.Message.Data;
						SaveConfiguration();
						Task.Run(() => ConfigurationControl.UpdateDeviceDataAsync()).Wait();
						InitWiFiConnection();
						break;

					case "WIFIAUTOSEARCH":
						configurationDs.Configuration[0].AutoSearch = ea.Message.Data.ToUpperInvariant() == "TRUE";
						SaveConfiguration();
						Task.Run(() => ConfigurationControl.UpdateDeviceDataAsync()).Wait();

						break;

					case "PNPREMOVE":
						InitWiFiConnection();
						break;

                    // Only for devices with WLAN support; the message data is confirmed by asking
                    // the device for WiFiIsConnected before the stored state is changed, and a
                    // confirmed loss also reapplies the WiFi settings.
                    case "CONNECTIONSTATE":
                        if (IsWifiAvailable == true)
						{
							if (ea.Message.Data.ToUpperInvariant() == "FALSE")
							{
								if (zalterixSdkHelper.GetProperty("WiFiIsConnected").ToUpperInvariant() == "FALSE")
								{
									configurationDs.Configuration[0].IsWiFiConnected = false;
									SaveConfiguration();
									Task.Run(() => ConfigurationControl.UpdateDeviceDataAsync()).Wait();
									InitWiFiConnection();
								}
							}
							else
							{
								if (zalterixSdkHelper.GetProperty("WiFiIsConnected")
									    .ToUpperInvariant() == "TRUE")
								{
									configurationDs.Configuration[0].IsWiFiConnected = true;
									SaveConfiguration();
									Task.Run(() => ConfigurationControl.UpdateDeviceDataAsync()).Wait();
								}
							}
						}
                        break;
				}
			}

			var label = ea.Message.Data;
			// The eight characters starting at index 9 are parsed as a hexadecimal number and cast
			// to ErrorNumber; a code not in the enum still yields the default hint from
			// ErrorCheck.
			if (label.StartsWith("Error:"))
			{
				var e = (ErrorNumber) uint.Parse(label.Substring(9, 8), NumberStyles.HexNumber);
				string errorHint = ErrorCheck(e);

				if (!suppressMessageBox)
				{
					spectroMessageBoxHelper.ErrorWithCaption(errorHint, SpectroLiteralsResx.ERROR);
				}
			}


			// Runs after every message, but Dispose only tears down once waitingForCalibration has
			// been cleared; otherwise it just sets disposePending again.
			if (disposePending)
            {
                Dispose();
            }
		}

        private void ShowInfoMessage(string message)
        {
            spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
        }

		/// <summary>
		/// Shows an OK/Cancel question; Cancel runs the cancel callback, and any other result runs
		/// the OK callback, each only if it is not null.
		/// </summary>
		private void ShowOkCancel(string text, string captionAbsolute, Action callbackOkAction, Action callbackCancelAction)
		{
			var dialogResult = spectroMessageBoxHelper.OkCancelQuestionWithCaption(
				text,
				captionAbsolute);

			if (SpectroMessageBoxHelperDialogResult.Cancel == dialogResult)
			{
				callbackCancelAction?.Invoke();
			}
			else
			{
				callbackOkAction?.Invoke();
			}
		}

		/// <summary>
		/// builds the reflectance array for the configured number of wavelengths
		/// from the tab-separated values delivered by the device
		/// </summary>
        private double[] ExtractReflectanceArrayFromString(string values)
        {
			// Values are taken from the tab-separated string at a stride of shift, starting at
			// index 0, and written from index fill on.
			string[] stringArray = values.Split('\t');
			int shift, fill;
			int nValues = configurationDs.Configuration[0].Wavelengths;
			double[] corrArray = new double[nValues];


			switch (configurationDs.Configuration[0].Wavelengths)
			{
				// With 16 wavelengths every second value is used: indices 0, 2, ..., 30 fill slots
				// 0..15, matching 400..700 nm in 20 nm steps.
				case 16:
					shift = 2;
					fill = 0;
					break;
				// With 36 wavelengths 31 values (indices 0..30) fill slots 2..32, which are
				// 400..700 nm when the range starts at 380 nm.
				case 36:
					shift = 1;
					fill = 2;
					break;
				default:
					shift = 1;
					fill = 0;
					break;
			}

			int i = 0;

			// For 36 wavelengths only 31 slots are read; for any other count nValues values are
			// read, so the input needs at least that many fields.
			for (int j = fill; j < fill + (nValues == 36 ? 31 : nValues); j++)
			{
				corrArray[j] = double.Parse(stringArray[i], NumberStyles.Any, CultureInfo.InvariantCulture);
				i = i + shift;
			}

			// The missing 380 and 390 nm slots copy the 400 nm value, and the 710 to 730 nm slots
			// copy the 700 nm value.
			if (nValues == 36)
			{
				corrArray[0] = corrArray[2];
				corrArray[1] = corrArray[2];

				corrArray[33] = corrArray[32];
				corrArray[34] = corrArray[32];
				corrArray[35] = corrArray[32];

			}

            return corrArray;
		}


		/// <summary>
		/// Returns an empty string on success, otherwise the text to show. The caller checks
		/// IsInitialized rather than the text, because the connection-failure path returns a hint
		/// without setting it.
		/// </summary>
		private string InitInstrument(bool suppressMessageBoxes = false)
        {
            IsInitialized = false;

            try
            {
				// The service connection and event subscription are created only once it can be
				// opened. Later calls only reconnect the device.
				if (zalterixSdkHelper.ZalterixConnection == null)
				{
					zalterixSdkHelper.ZalterixConnection = new Zalterix.ZalterixDeviceService.TDServiceConnection();
					zalterixSdkHelper.ZalterixConnection.MessageEvent += ZalterixConnectionMessageEvent;
					if (!zalterixSdkHelper.OpenTcpIpConnection("localhost", 20102))
					{
						// Unsubscribing and clearing the connection on failure lets the next call
						// start over with a fresh connection.
						zalterixSdkHelper.ZalterixConnection.MessageEvent -= ZalterixConnectionMessageEvent;
						zalterixSdkHelper.ZalterixConnection = null;
						return ErrorCheck(ErrorNumber.TcpipConnection);
					}

					zalterixSdkHelper.EnsureUsLocalSettings();
					zalterixSdkHelper.Init("Colibri by cyvavo");
				}

				zalterixSdkHelper.Connect("SpectroDens");
				int i = 0;
				// Waits up to 10 × 200 ms = 2 s for the device while pumping UI messages; a device
				// still not connected does not fail the call, and SetInstrumentParameters then
				// does nothing.
				while (!zalterixSdkHelper.Connected && i < 10)
				{
					Thread.Sleep(200);
					i++;
					Application.DoEvents();
				}
	            InitWiFiConnection();
				SetInstrumentParameters();
			}
            catch (Exception e)
            {
				// The calibration flag is cleared first so Dispose tears down at once instead of
				// deferring.
				waitingForCalibration = false;
				Dispose();

				if (!suppressMessageBoxes)
					spectroMessageBoxHelper.ErrorWithCaption(e.Message, SpectroLiteralsResx.ERROR);
				IsInitialized = false;
				return e.Message;
            }

			IsInitialized = true;
			return "";
		}

		/// <summary>
		/// Maps each known code to its localized text; any other value falls to ER_DEFAULT.
		/// </summary>
		private string ErrorCheck(ErrorNumber errorNumber)
		{
			string errorHint;

			switch (errorNumber)
			{
				case ErrorNumber.TcpipConnection: errorHint = TextRes.ER_TCPIP_CONNECTION; break;
				case ErrorNumber.DeviceNotConnected: errorHint = TextRes.ER_DEVICE_NOT_CONNECTED; break;
				case ErrorNumber.DeviceSleep: errorHint = TextRes.ER_DEVICE_SLEEP; break;
				case ErrorNumber.DeviceBusy: errorHint = TextRes.ER_DEVICE_BUSY; break;
				case ErrorNumber.TimeOut: errorHint = TextRes.ER_TIME_OUT; break;
				case ErrorNumber.UnableToboolean: errorHint = TextRes.ER_UNABLE_TOBOOLEAN; break;
				case ErrorNumber.UnableTointeger: errorHint = TextRes.ER_UNABLE_TOINTEGER; break;
				case ErrorNumber.UnableTodouble: errorHint = TextRes.ER_UNABLE_TODOUBLE; break;
				case ErrorNumber.UnableTobyte: errorHint = TextRes.ER_UNABLE_TOBYTE; break;
				case ErrorNumber.UnableToint32: errorHint = TextRes.ER_UNABLE_TOINT32; break;
				case ErrorNumber.UnableTodensity: errorHint = TextRes.ER_UNABLE_TODENSITY; break;
				case ErrorNumber.UnableTowhite: errorHint = TextRes.ER_UNABLE_TOWHITE; break;
				case ErrorNumber.UnableToPolarization: errorHint = TextRes.ER_UNABLE_TOPOLARIZATION; break;
				case ErrorNumber.UnableToIlluminate: errorHint = TextRes.ER_UNABLE_TOILLUMINATE; break;
				case ErrorNumber.UnableToObserver: errorHint = TextRes.ER_UNABLE_TOOBSERVER; break;
				case ErrorNumber.UnableToMeasurement: errorHint = TextRes.ER_UNABLE_TOMEASUREMENT; break;
				case ErrorNumber.UnableToScreen: errorHint = TextRes.ER_UNABLE_TOSCREEN; break;
				case ErrorNumber.UnableToPositivenegative: errorHint = TextRes.ER_UNABLE_TOPOSITIVENEGATIVE; break;
				case ErrorNumber.UnableToSerialnumber: errorHint = TextRes.ER_UNABLE_TOSERIALNUMBER; break;
				case ErrorNumber.UnableToTypet: errorHint = TextRes.ER_UNABLE_TOTYPET; break;
				case ErrorNumber.TimeoutDlist: errorHint = TextRes.ER_TIMEOUT_DLIST; break;
				case ErrorNumber.TransmissionError: errorHint = TextRes.ER_TRANSMISSION_ERROR; break;
				case ErrorNumber.MeasurementTo: errorHint = TextRes.ER_MEASUREMENT_TO; break;
				case ErrorNumber.MeasurementAborted: errorHint = TextRes.ER_MEASUREMENT_ABORTED; break;
				case ErrorNumber.WhiteCInvalid: errorHint = TextRes.ER_WHITE_C_INVALID; break;
				case ErrorNumber.NoPatches: errorHint = TextRes.ER_NO_PATCHES; break;
				case ErrorNumber.UnknownErrorScan: errorHint = TextRes.ER_UNKNOWN_ERROR_SCAN; break;
				case ErrorNumber.NumberOfLeading: errorHint = TextRes.ER_NUMBER_OF_LEADING; break;
				case ErrorNumber.NumberOfTrailing: errorHint = TextRes.ER_NUMBER_OF_TRAILING; break;
				case ErrorNumber.ScanOutOfrange: errorHint = TextRes.ER_SCAN_OUT_OFRANGE; break;
				case ErrorNumber.PatchOutOfrange: errorHint = TextRes.ER_PATCH_OUT_OFRANGE; break;
				case ErrorNumber.UnkImagetype: errorHint = TextRes.ER_UNK_IMAGETYPE; break;
				case ErrorNumber.ImagePathNotvailed: errorHint = TextRes.ER_IMAGE_PATH_NOTVAILED; break;
				case ErrorNumber.UsbError: errorHint = TextRes.ER_USB_ERROR; break;
				case ErrorNumber.UsbError2: errorHint = TextRes.ER_USB_ERROR_2; break;
				case ErrorNumber.UsbError3: errorHint = TextRes.ER_USB_ERROR_3; break;
				default: errorHint = TextRes.ER_DEFAULT; break;
			}
			return errorHint;
		}

        private void CreateDefaultConfiguration()
        {
            configurationDs = new VeldeVanConfigDS();
            // Builds a fresh DataSet with one configuration row, so every Configuration[0] access
            // in the driver finds a row.
            configurationDs.Configuration.AddConfigurationRow(true, "serialNumber", DateTime.MinValue, 31, false, 0, false, "", "", false, false, false);
        }

		#region implementation of ISpectroDriver

		string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

        string ISpectroDriver.SupplierName => SupplierName;

        SpectrumBO ISpectroDriver.Spectrum { get => Spectrum; set => Spectrum = value; }

		void ISpectroDriver.SaveConfiguration()
		{
			SaveConfiguration();
		}

		SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

		event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
		{
			add => MeasureStatus += value;
			remove => MeasureStatus -= value;
		}

		#endregion ISpectroDriver

		/// <summary>
		/// Returns a new dictionary on each call listing three capabilities, all with null values.
		/// </summary>
		public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
		{
			var result = new Dictionary<DeviceCapability, object>
			{
				{ DeviceCapability.SupportsSampleData, null },
				{ DeviceCapability.SupportsCalibrationData, null },
				{ DeviceCapability.SupportsGroupFolderImport, null }
			};


			return result;
		}

		/// <summary>
		/// Renaming is not supported: it always returns false with an empty device name.
		/// </summary>
		public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
		{
			newNameOnDevice = string.Empty;
			return false;
		}

		/// <summary>
		/// Only makes sure the instrument is initialised; it returns 0 whether or not that
		/// succeeds.
		/// </summary>
		public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
		{
			if (!IsInitialized)
			{
				InitInstrument();
				if (!IsInitialized)
				{
					return 0;
				}
			}

			return 0;
		}

		public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
		{
			return null;
		}

		public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
		{
			return null;
		}

		/// <summary>
		/// Reads the tab-separated "Lab" values from the device into one curve and adds it to the
		/// spectrum object; the method returns null either way.
		/// </summary>
		public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
		{
			if (!IsInitialized)
			{
				InitInstrument();
				if (!IsInitialized)
				{
					return null;
				}
			}

			try
			{
				// The values are parsed with the invariant culture, like the reflectance parser.
				string[] stringArray = zalterixSdkHelper.GetValues("Lab").Split('\t');

				double[] curve = new double[stringArray.Length];
				for (int i = 0; i < curve.Length; i++)
				{
					curve[i] = double.Parse(stringArray[i], CultureInfo.InvariantCulture);
				}
				SpectrumBo.AddSpectrum(curve, 1, true);
			}
			catch (Exception)
			{
				// Any read or parse error is shown as the device-busy hint and then rethrown to
				// the caller.
				string label = ErrorCheck(ErrorNumber.DeviceBusy);

				spectroMessageBoxHelper.ErrorWithCaption(label, SpectroLiteralsResx.ERROR);

				throw;
			}

			return null;
		}

		/// <summary>
		/// Queries the device type once and caches it only if it is one of the three known strings;
		/// otherwise the next access asks the device again. Errors are logged and give null.
		/// </summary>
		private string DeviceType
		{
			get
			{
				if (string.IsNullOrEmpty(deviceType))
				{
					try
					{
						string techconDeviceType = zalterixSdkHelper.GetProperty("DeviceType");
						//expected "SPECTRODENS_BASIC"

						if (techconDeviceType == SpectroDensAdvanced || techconDeviceType == SpectroDensBasic || techconDeviceType == SpectroDensPremium)
						{
							deviceType = techconDeviceType;
						}
					}
					catch (Exception e)
					{
						logger.LogError(e, "Exception");
					}
				}

				return deviceType;
			}
		}

		/// <summary>
		/// Cached only when the property parses as a boolean (bool.TryParse ignores case); an
		/// unparsable answer or an exception leaves it null and the device is asked again next
		/// time.
		/// </summary>
		private bool? DeviceWifiInstalled
		{
			get
			{
				if (deviceWifiInstalled == null)
				{
					try
					{
						string deviceWiFiInstalled = zalterixSdkHelper.GetProperty("DeviceWiFiInstalled"); //expected "FALSE" or "TRUE"
						if (bool.TryParse(deviceWiFiInstalled, out bool deviceWiFiInstalledValue))
						{
							deviceWifiInstalled = deviceWiFiInstalledValue;
						}
					}
					catch (Exception e)
					{
						logger.LogError(e, "Exception");
					}
				}

				return deviceWifiInstalled;
			}
		}

		/// <summary>
		/// Null while the device type or WiFi module is unknown, so it is re-evaluated later; false
		/// for every type except premium; otherwise the installed flag. Only known results are
		/// cached.
		/// </summary>
		private bool? IsWifiAvailable
		{
			get
			{
				if (isWifiAvailable == null)
				{
					if (DeviceType == null)
					{
						return isWifiAvailable;
					}

					if (DeviceType != SpectroDensPremium)
					{
						isWifiAvailable = false;
						return isWifiAvailable;
					}

					if (DeviceWifiInstalled == null)
					{
						return isWifiAvailable;
					}

					isWifiAvailable = DeviceWifiInstalled.Value;
				}

				return isWifiAvailable;
			}
		}

		/// <summary>
		/// WLAN settings are only pushed when the configuration asks for WLAN and the device is
		/// known to support it.
		/// </summary>
		private bool ConfigureWlan => ConfigurationRow.IsWlan && IsWifiAvailable == true;

		/// <summary>
		/// The configuration always holds its settings in row 0.
		/// </summary>
		private VeldeVanConfigDS.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

		/// <summary>
		/// Asks the device on every access; it does not read the stored serial number.
		/// </summary>
		public override string SerialNumber => zalterixSdkHelper.GetProperty("SerialNumber");

		public bool NeedsCalibration => false;
	}
}
