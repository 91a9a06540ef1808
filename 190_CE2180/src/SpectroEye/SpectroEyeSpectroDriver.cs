/*
 * Drives a SpectroEye on a serial line. The constructor loads or creates a one-row CE2180ConfigDS
 * configuration, and the spectrum conditions describe 31 reflectance values from 400 nm in 10 nm
 * steps at 45/0. Calibrate, Measure and CheckConnection open the line through InitInstrument while
 * IsInitialized is false, then send single-letter commands through Transact. They report failures
 * by message box or, in CheckConnection, by the out message. Dispose and OnReceiveException clear
 * IsInitialized, so the next call reopens the line.
 */
#region Using

using CE2180;
using JH.CommBase;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

#endregion

namespace SpectroEye
{
    /// <summary>
    /// Driver of the GretagMacbeth SpectroEye on a serial line, built as the CE2180 driver of the same
    /// supplier: the same configuration data set (CE2180ConfigDS), the same connection check (CTS) and
    /// the same command flow, since no SpectroEye command set of its own is at hand. The SpectroEye
    /// measures 45/0, so the specular column of the configuration is not used.
    /// </summary>
    public class SpectroEyeSpectroDriver :
        DriverBase,
        ISpectroDriver,
        IDisposable,
        IHasSpectroDriverConfiguration,
        ISpectroDriverConnectSync,
        ISpectroDriverNeedsCalibrationSync
    {
        #region Private Properties

        private CE2180ConfigDS configurationDs;
        /// <summary>
        /// Null until InitInstrument runs; Transact relies on it being set, so every caller
        /// initializes first.
        /// </summary>
        private ComPort port;
        /// <summary>
        /// Counts receive events since the last Measure; the 8th line completes a spectrum.
        /// </summary>
        private int responseCount;
        /// <summary>
        /// Holds the received lines, each added with a leading comma.
        /// </summary>
        private string meas;

        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        #endregion Properties

        #region Constructor / Initialization

        public SpectroEyeSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            // The texts are the CE2180 driver's, which has the same messages.
            ResManager = new ResourceManager("CE2180.TextRes", Assembly.GetExecutingAssembly());
            // Must run last, because InitSpectrumConditions reads row 0 of the configuration that
            // InitDriver guarantees.
            InitDriver();
        }

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public static readonly InstrumentType MasterInstrumentType = InstrumentType.GRETAGMACBETH_SPECTROEYE;

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                // Cleared and merged so that the reference handed to the panel stays valid.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }
                // Runs even when the same data set is assigned, so edits made in place by the
                // panel reach the spectrum conditions.
                InitSpectrumConditions();
            }
        }

        private void InitDriver()
        {
            // Without a file the default configuration is used. A file whose first row has no COM
            // port is discarded as a whole, not patched.
            var fileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(fileName))
            {
                configurationDs = new CE2180ConfigDS();
                configurationDs.ReadXml(fileName);
            }
            if (configurationDs == null ||
                configurationDs.Configuration.Count == 0 ||
                configurationDs.Configuration[0].IsComPortNull())
            {
                CreateDefaultConfiguration();
            }
            IsInitialized = false;
            InitSpectrumConditions();
        }

        /// <summary>
        /// Each call builds a new panel on the same configurationDs instance, which is why the
        /// setter merges instead of replacing the reference.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl =>
            new ConfigurationControl(configurationDs);

        #endregion Constructor / Initialization

        #region Methods

        public void Calibrate()
        {
            try
            {
                if (!IsInitialized) InitInstrument();
                // Cancelling at either prompt returns before LastCalibration is stamped. A cancel
                // after the white step leaves only that step sent.
                if (SpectroMessageBoxHelperDialogResult.Cancel ==
                    spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE, TextRes.CAPTION_CALIBRATE_WHITE))
                    return;
                Transact("C");
                if (SpectroMessageBoxHelperDialogResult.Cancel ==
                    spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK, TextRes.CAPTION_CALIBRATE_BLACK))
                    return;
                Transact("B");
                spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.Calibrate);
                // UTC time of the completed white and black sequence.
                configurationDs.Configuration[0].LastCalibration = DateTime.UtcNow;
            }
            catch (CommPortException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.ErrorTransmittingData, TextRes.Calibrate);
            }
            catch (SpectrometerNotConnectedException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.InstrumentNotConnected, TextRes.Calibrate);
            }
            catch (SpectrometerNotReadyException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(TextRes.InstrumentIsNotReady, TextRes.Calibrate);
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
                // Reset before the spectrum lines arrive.
                responseCount = 0;
                meas = "";
                // The reply is checked by position. Characters 0 and 1 must both be '1', and
                // character 12 must be '0'. For example, "11xxxxxxxxxx0" passes, while a reply of
                // 12 characters fails the first check before index 12 is read.
                var response = Transact("M");
                if (response == null || response.Length < 13 || response[0] != '1' || response[1] != '1')
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER1, TextRes.Measure);
                    return false;
                }
                if (response[12] != '0')
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.ER2, TextRes.Measure);
                    return false;
                }
                return true;
            }
            catch (SpectrometerNotConnectedException e)
            {
                spectroMessageBoxHelper.ErrorWithCaption(e.Message, TextRes.Measure);
            }
            catch (SpectrometerNotReadyException e)
            {
                spectroMessageBoxHelper.ErrorWithCaption(e.Message, TextRes.Measure);
            }
            // Only the not-connected and not-ready exceptions are caught here; other exceptions,
            // CommPortException included, reach the caller.
            return false;
        }

        /// <summary>
        /// No picture of the instrument is shipped.
        /// </summary>
        public Image InstrumentImage => null;

        public void Dispose()
        {
            // Cleared first so that the next Calibrate, Measure or CheckConnection opens a new
            // port.
            IsInitialized = false;
            port?.Dispose();
        }

        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            string version, promNo;
            try
            {
                if (!IsInitialized) InitInstrument();
                version = Transact("v");
                // The PROM number reply is kept as the instrument serial number. The spectrum
                // conditions pick it up only when InitSpectrumConditions runs again, as in the
                // ConfigurationDS setter.
                promNo = Transact("R");
            }
            catch (CommPortException)
            {
                message = TextRes.ErrorTransmittingData;
                return false;
            }
            catch (Exception)
            {
                // Any other failure, including a missing instrument found by InitInstrument, ends
                // here with the generic fatal-error text.
                message = TextRes.FatalError;
                return false;
            }

            message = $"{TextRes.MESSAGE_CONNECTED}\rVersion: {version}   PROM#: {promNo}";
            configurationDs.Configuration[0].InstrumentSerialNo = promNo;
            return true;
        }

        /// <summary>
        /// Opens the line to the instrument and checks that it is attached and switched on (CTS),
        /// as the CE2180 driver does.
        /// </summary>
        private void InitInstrument()
        {
            port?.Dispose();
            port = new ComPort();

            // On failure the new port stays assigned and IsInitialized stays false, so the next
            // call disposes it and tries again.
            if (!port.CTS())
                throw new SpectrometerNotConnectedException(TextRes.InstrumentNotConnected);

            IsInitialized = true;
        }

        private void ExtractSpectrum()
        {
            // 4 leading fields, then 31 values in percent from 400 nm in 10 nm steps.
            meas = meas.Trim(',');
            // Needs at least 35 fields. Fewer raise an index error, and text that is not a number
            // raises a format error.
            var measArray = meas.Split(',');
            var spectrum = new double[31];
            for (var i = 0; i < 31; i++)
            {
                // Percent to fraction, for example "85.2" becomes 0.852. The 31 values cover 400
                // to 700 nm, matching the conditions row.
                spectrum[i] = double.Parse(measArray[i + 4], NumberFormatInfo.InvariantInfo) / 100;
            }
            SpectrumBo.AddSpectrum(spectrum);
        }

        private void OnReceiveSpectrum(object o, EventArgs ea)
        {
            if (ea is ComPort.ReceiveEventArgs args)
            {
                responseCount++;
                // Only the first seven lines are kept. The eighth triggers extraction without its
                // own text being added.
                if (responseCount <= 7)
                {
                    meas += "," + args.s;
                }
            }
            // Tested on every event but equal to 8 only once, so one spectrum is extracted per
            // reset done by Measure.
            if (responseCount == 8) ExtractSpectrum();
        }

        private void OnReceiveException(object o, EventArgs ea)
        {
            if (ea is ComPort.ReceiveExceptionEventArgs args)
                spectroMessageBoxHelper.ErrorWithCaption(args.exception.Message, "OnReceiveException");
            // Drops the line after any receive error so that the next command reinitializes.
            Dispose();
        }

        private string Transact(string cmd) => port.Transact(cmd);

        private void InitSpectrumConditions()
        {
            // Cleared first so that there is exactly one conditions row per driver. Start 400,
            // step 10 and count 31 must agree with ExtractSpectrum.
            SpectrumConditionsBo.Clear();
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                "Reflectance",
                GeometryType.GEOMETRY_45_0.Code,
                GeometryType.GEOMETRY_45_0.DefaultSpecularType,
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
            configurationDs = new CE2180ConfigDS();
            // COM1, aperture 4.5 mm, no cutoff filter, never calibrated; SPIN is not used (45/0).
            configurationDs.Configuration.AddConfigurationRow("COM1", false, "4.5", false, "", DateTime.MinValue);
        }

        /// <summary>
        /// The driver never asks to be calibrated, although Calibrate can still be called.
        /// </summary>
        public bool NeedsCalibration => false;

        #endregion
    }
}
