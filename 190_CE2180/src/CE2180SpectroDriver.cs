/*
 * Drives the spectrometer over a serial port. The constructor loads the settings from an XML file
 * or falls back to a one-row default set, then builds the spectrum conditions from row 0.
 * Calibrate, Measure and CheckConnection each call InitInstrument first while IsInitialized is
 * false. They then send short text commands through Transact. Measure clears responseCount and
 * meas before sending "M"; OnReceiveSpectrum appends incoming lines to meas, and on its eighth
 * call ExtractSpectrum turns them into a 31-value reflectance spectrum in SpectrumBo. Dispose and
 * receive errors clear IsInitialized, so the next call initializes the instrument again.
 */
#region Using

using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using JH.CommBase;
using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;

#endregion

namespace CE2180
{
    public partial class CE2180SpectroDriver : 
        DriverBase, 
        ISpectroDriver, 
        IDisposable, 
        IHasSpectroDriverConfiguration, 
        ISpectroDriverConnectSync,
        ISpectroDriverNeedsCalibrationSync
    {
        #region Private Properties

        private CE2180ConfigDS configurationDs;
        private ComPort port;
        /// <summary>
        /// Counts calls to OnReceiveSpectrum since Measure last reset it; it decides which lines go
        /// into meas and when parsing starts.
        /// </summary>
        private int responseCount;
        /// <summary>
        /// Comma-joined receive lines for the current measurement, written by OnReceiveSpectrum and
        /// parsed by ExtractSpectrum.
        /// </summary>
        private string meas;
        private const int TransactionTimeout = 15000;
        
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        #endregion Properties

        #region Constructor / Initialization

        public CE2180SpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            ResManager = new ResourceManager("CE2180.TextRes",Assembly.GetExecutingAssembly());
            InitDriver();
        }

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public static readonly InstrumentType MasterInstrumentType = InstrumentType.GRETAGMACBETH_CE2180;

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                // A different instance is copied into the existing set rather than replacing it,
                // so anything already holding configurationDs keeps seeing the current values.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }
                // Runs even when the same instance is assigned, so edits made through a
                // ConfigurationControl reach the spectrum conditions.
                InitSpectrumConditions();
            }
        }

        private void InitDriver()
        {
            var fileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(fileName))
            {
                configurationDs = new CE2180ConfigDS();
                configurationDs.ReadXml(fileName);
            }
            else
            {
                CreateDefaultConfiguration();
            }
            try
            {
                // Detect when loading old configuration
                if (configurationDs.Configuration[0].IsSPINNull() ||
                    configurationDs.Configuration[0].IsComPortNull())
                    CreateDefaultConfiguration();
            }
            catch (IndexOutOfRangeException) // Detect when loading previous version 
            {
                // No records found in Configuration configuration 
                CreateDefaultConfiguration();
            }
            catch (NullReferenceException) // Detect when loading previous version 
            {
                // No records found in Configuration configuration 
                CreateDefaultConfiguration();
            }
            // Cleared so the first Calibrate, Measure or CheckConnection call runs InitInstrument.
            IsInitialized = false;
            // Default value
            InitSpectrumConditions();
        }

        public ConfigurationControlBase ConfigurationControl => 
            new ConfigurationControl(configurationDs);

        #endregion Constructor / Initialization

        #region Methods

        public void Calibrate()
        {
            try
            {
                if (!IsInitialized) InitInstrument();
                if (SpectroMessageBoxHelperDialogResult.Cancel == 
                    spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE,TextRes.CAPTION_CALIBRATE_WHITE))
                    return;
                // White calibration ("C") comes before black ("B"). Cancelling the black prompt
                // leaves the white step done but no LastCalibration written.
                Transact("C");
                if (SpectroMessageBoxHelperDialogResult.Cancel == 
                    spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK,TextRes.CAPTION_CALIBRATE_BLACK))
                    return;
                Transact("B");
                spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED,TextRes.Calibrate);
                // Set only after both steps succeed, in UTC.
                configurationDs.Configuration[0].LastCalibration = DateTime.UtcNow;
            }
            catch (CommPortException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ErrorTransmittingData,TextRes.Calibrate);
            }
            catch (SpectrometerNotConnectedException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.InstrumentNotConnected,TextRes.Calibrate);
            }
            catch (SpectrometerNotReadyException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.InstrumentIsNotReady,TextRes.Calibrate);
            }
        }

        public bool InitLocalTrigger()
        {
            return true;
        }

        public bool IsLocalTrigger()
        {
            return false;
        }

        public bool Measure()
        {
            try
            {
                if (!IsInitialized) InitInstrument();
                responseCount = 0;
                meas = "";
                // CommPortException is not caught in this method, so it propagates to the caller.
                var response = Transact("M");
                // Each check shows a message and makes Measure return false. A response shorter
                // than 13 characters is treated as an error.
                if (response == null || response.Length < 13 || response[0] != '1' || response[1] != '1')
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER1, TextRes.Measure);
                    return false;
                }
                // The character at index 12 must be '0'; any other value is reported as ER2. For
                // example "11xxxxxxxxxx0" passes both checks.
                if (response[12] != '0')
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER2, TextRes.Measure);
                    return false;
                }
                return true;
            }
            catch (SpectrometerNotConnectedException e)
            {
                spectroMessageBoxHelper.ErrorWithCaption(e.Message,TextRes.Measure);
            }
            catch (SpectrometerNotReadyException e)
            {
                spectroMessageBoxHelper.ErrorWithCaption(e.Message, TextRes.Measure);
            }
            return false;
        }

        public Image InstrumentImage
        {
            get
            {
                const string resourceName = "CE2180.CE2180.jpg";

                using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // Copying into a new Bitmap lets the returned image outlive the stream that the
                // using declaration closes.
                return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
            }
        }

        public void Dispose()
        {
            IsInitialized = false;
            // IsInitialized is cleared first, so a later call runs InitInstrument again even if
            // the port was null.
            port?.Dispose();
        }

        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            string version, promNo;
            try
            {
                if (!IsInitialized) InitInstrument();
                version = Transact("v");
                promNo = Transact("R");
            }
            catch (CommPortException)
            {
                message = TextRes.ErrorTransmittingData;
                return false;
            }
            catch (Exception)
            {
                message = TextRes.FatalError;
                return false;
            }
            
            message = $"{TextRes.MESSAGE_CONNECTED}\rVersion: {version}   PROM#: {promNo}";
            // Use read instrument serial number to update config when connection succeeds
            configurationDs.Configuration[0].InstrumentSerialNo = promNo;
            return true;
        }
        
        /// <summary>
        /// Needs at least 35 comma-separated fields after trimming: four are skipped and 31 are
        /// parsed, otherwise the index throws. For example a field "85.20" becomes 0.852. Parsing
        /// uses the invariant culture, so '.' is the decimal separator whatever the system locale.
        /// </summary>
        private void ExtractSpectrum()
        {
            // Remove leading and trailing commas
            meas = meas.Trim(new [] { ',' });
            var measArray = meas.Split(new [] { ',' });
            var spectrum = new double[31];
            // Ignoring first 4 values, extract value && Divide by 100 since 
            // we need reflectances in range 0->1, while this proto returns data in %
            for (var i = 0; i < 31; i++)
            {
                spectrum[i] = double.Parse(measArray[i+4], NumberFormatInfo.InvariantInfo) / 100;
            }
            SpectrumBo.AddSpectrum(spectrum);
        }

        private void OnReceiveSpectrum(object o, EventArgs ea)
        {
            // Each call counts as one received line. Calls one to seven append their text with a
            // leading comma, which ExtractSpectrum later trims. Calls from eight onwards add
            // nothing.
            if (ea is ComPort.ReceiveEventArgs args)
            {
                var source = args.s;
                // Since we cannot know when serial input is transmitted, we will abuse on carriage 
                // retour char
                responseCount++;
                if (responseCount <= 7)
                {
                    meas += "," + source;
                }
            }
            // Once we have received the 7th CR, response is complete and we can proceed
            if (responseCount == 8) ExtractSpectrum();
        }

        private static void OnTransmissionDone(object o, EventArgs ea)
        {
        }

        private void OnReceiveException(object o, EventArgs ea)
        {
            if (ea is ComPort.ReceiveExceptionEventArgs args)
                spectroMessageBoxHelper.ErrorWithCaption(args.exception.Message, "OnReceiveException");
            // Closing the port and clearing IsInitialized makes the next operation reconnect
            // through InitInstrument.
            Dispose();
        }

        private string Transact(string cmd) => port.Transact(cmd);
        
        private void InitSpectrumConditions()
        {
            // Cleared first so exactly one conditions row exists.
            SpectrumConditionsBo.Clear();
            // The 31 points match the length of the array ExtractSpectrum builds. The SPIN flag
            // selects "SPIN" or "SPEX", and CutoffFilter selects 400 or 0.
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_D8.Code,
                configurationDs.Configuration[0].SPIN ? "SPIN" : "SPEX",
                400,    
                10, 
                31, 
                "nm", 
                "absolute", 
                SpectrumOriginType.Measured,
                MasterInstrumentType.InstrumentSupplier,
                MasterInstrumentType.InstrumentId,
                configurationDs.Configuration[0].InstrumentSerialNo,
                "",
                configurationDs.Configuration[0].Aperture,
                configurationDs.Configuration[0].CutoffFilter ? 400 : 0,
                2);
        }

        private void CreateDefaultConfiguration()
        {
            // Replaces any loaded set with a fresh one holding a single row, so Configuration[0]
            // is present afterwards.
            configurationDs = new CE2180ConfigDS();
            configurationDs.Configuration.AddConfigurationRow("COM1", true,"14",false,"",DateTime.MinValue);
        }

        public string GetDeviceCapabilities()
        {
            // The resource is read into this fixed buffer. A resource longer than the buffer makes
            // Read throw, and the catch then returns "".
            var buffer = new byte[32767];

            string xmlCapabilities;
            try
            {
                const string resourceName = "CE2180.DeviceCapabilities.xml";

                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                if (stream == null)
                    return "";
                var bytesRead = stream.Read(buffer, 0, (int)stream.Length);
                // Only the bytes read are decoded, so a shorter resource leaves no trailing NUL
                // characters.
                xmlCapabilities = Encoding.ASCII.GetString(buffer, 0, bytesRead);
                // Text before the first '<' is dropped. If there is no '<', IndexOf returns -1 and
                // Substring throws, which also ends in "".
                var startIndex = xmlCapabilities.IndexOf("<", 0, xmlCapabilities.Length, StringComparison.Ordinal);
                xmlCapabilities = xmlCapabilities.Substring(startIndex);
            }
            catch
            {
                return "";
            }
            return xmlCapabilities;
        }

        public bool NeedsCalibration => false;

        #endregion
    }
}
