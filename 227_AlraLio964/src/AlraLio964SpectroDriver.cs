/*
 * Drives a spectrometer through the base class's command channel and keeps its settings in a typed
 * configuration dataset. The constructor loads the settings from a file, or builds defaults, and
 * derives one spectrum-conditions row from them. The instrument is initialized lazily: connection
 * checks, serial-number reads, measuring and calibrating each call InitInstrument first whenever
 * IsInitialized is false. Most public operations turn communication exceptions into message boxes
 * or a false result. Explicit interface members forward to members of the base class.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;

using Selratia.Biz.Datasets;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

using JH.CommBase;

using WeltaFen;

namespace AlraLio964
{
    /// <summary>
    ///     Driver for spectrometer.
    /// </summary>
    public class AlraLio964SpectroDriver :
                    DriverSP6x9xx,
                    ISpectroDriver,
                    IDisposable,
                    IHasSpectroDriverConfiguration,
                    ISpectroDriverConnectSync,
                    ISpectroDriverNeedsCalibrationSync
        {
        /// <summary>
        /// Master instrument type.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.X_RITE_962_964_939;

        /// <summary>
        /// Overridden DriverMasterInstrumentType property.
        /// </summary>
        protected override InstrumentType DriverMasterInstrumentType
            {
            // The same static value is also passed to the base constructor, so both report one
            // instrument type.
            get { return MasterInstrumentType; }
            }

        #region "Constructors"

        /// <summary>
        /// Constructor
        /// </summary>
        public AlraLio964SpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory, MasterInstrumentType)
            {
            // InitDriver must run here because SetSpectrumConditions and every configuration
            // accessor index row 0 of configurationDs, which is null until InitDriver sets it.
            InitDriver();
            }

        #endregion

        #region "Public members"

        /// <summary>
        /// Gets the Instrument image.
        /// </summary>
        public Image InstrumentImage
            {
            get
                {
                // If the resource name is not found the stream is null, and the getter returns
                // null instead of throwing.
                using (Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"AlraLio964.XR964.jpg"))
                    {
                    // The image is copied into a new Bitmap because an image from Image.FromStream
                    // needs its stream to stay open, and the using block closes it. Each get
                    // returns a new bitmap.
                    return imageStream == null ? null : new Bitmap(Image.FromStream(imageStream));
                    }
                }
            }

        /// <summary>
        /// InitDriver method.
        /// </summary>
        private void InitDriver()
            {
            // Load configurationDS
            string filePath = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            // A missing file is not an error. The driver falls back to defaults, and they are
            // written only if SaveConfiguration is called later.
            if (File.Exists(filePath))
                {
                configurationDs = new AlraLio964ConfigDS();
                // ReadXml can load a file that has no Configuration row or that lacks required
                // values. The check below handles both cases.
                configurationDs.ReadXml(filePath);
                }
            else
                {
                CreateDefaultConfiguration();
                }
            try
                {
                // Defaults replace the whole loaded dataset, not only the null fields, when SPIN,
                // LocalTrigger or ComPort is null.
                if (configurationDs.Configuration[0].IsSPINNull() || configurationDs.Configuration[0].IsLocalTriggerNull() || configurationDs.Configuration[0].IsComPortNull())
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
            // The spectrum conditions depend on the aperture, so they must be rebuilt after the
            // configuration is settled.
            SetSpectrumConditions();
            // Construction never opens the port. The first operation that needs the instrument
            // triggers InitInstrument.
            IsInitialized = false;
            }

        /// <summary>
        /// CheckConnection method.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
            {
            string result;
            // Only initialization failures are caught and returned as false with a message. The
            // Transact calls below are outside the try, so their exceptions reach the caller.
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
            catch (SpectrometerNotConnectedException exc)
                {
                message = exc.Message;
                return false;
                }
            result = Transact("SV");
            // Lines are joined with "\r". The message contains the "MESSAGE_CONNECTED" text, the
            // "SV" reply and then the serial number.
            message = GetLiteral("MESSAGE_CONNECTED") + "\r" + result;
            result = Transact("00SN");
            // The serial number is cached in the configuration row, so SerialNumber can return it
            // later without asking the instrument again.
            configurationDs.Configuration[0].InstrumentSerialNo = result;
            message = message + "\rSerial#: " + result;

            // The base Dispose runs after a successful check. A check that fails during
            // initialization returns before reaching this call.
            Dispose();

            return true;
            }

        /// <summary>
        /// SerialNumber property.
        /// </summary>
        public override string SerialNumber
            {
            get
                {
                // The instrument is asked only when the cached value is null, empty or whitespace.
                // Otherwise the stored value is returned with no communication.
                if (string.IsNullOrWhiteSpace(configurationDs.Configuration[0].InstrumentSerialNo))
                    {
                    if (!IsInitialized)
                        {
                        InitInstrument();
                        }
                    // The reply is stored even when it is blank. In that case the next read asks
                    // the instrument again.
                    configurationDs.Configuration[0].InstrumentSerialNo = Transact("00SN");
                    }

                if (!string.IsNullOrWhiteSpace(configurationDs.Configuration[0].InstrumentSerialNo))
                    {
                    return configurationDs.Configuration[0].InstrumentSerialNo;
                    }
                // The empty string is returned only when the instrument also gave a blank reply.
                // Communication exceptions from InitInstrument or Transact are not caught here.
                Logger.LogDebug("Driver964::SerialNumber: No SerialNumber defined: return empty string");
                return string.Empty;
                }
            }

        /// <summary>
        /// InitLocalTrigger method.
        /// </summary>
        public bool InitLocalTrigger()
            {
            // This method only makes sure the instrument is initialized. It returns true at once
            // if it already was, and it sends no trigger-specific command.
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
                SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.ErrorTransmittingData, SpectroLiteralsResx.InitializingInstrument);
                }
            catch (SpectrometerNotConnectedException exc)
                {
                SpectroMessageBoxHelper.ErrorWithCaption(exc.Message, SpectroLiteralsResx.InitializingInstrument);
                }
            catch (SpectrometerNotReadyException)
                {
                SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.InstrumentNotReady, SpectroLiteralsResx.InitializingInstrument);
                }
            // This is reached only after one of the three handled exceptions, each of which has
            // already shown an error box.
            return false;
            }

        /// <summary>
        /// ConfigurationDS property.
        /// </summary>
        public DataSet ConfigurationDS
            {
            get
                {
                return configurationDs;
                }
            set
                {
                // The value is merged into the existing instance rather than replacing the
                // reference. Holders of the old dataset, such as a ConfigurationControl built
                // earlier, therefore see the new values. Assigning the same instance skips the
                // copy.
                if (configurationDs != value)
                    {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                    }
                // This runs even when the same instance is assigned, so edits made in place to the
                // aperture also reach the spectrum conditions.
                SetSpectrumConditions();
                }
            }

        /// <summary>
        /// DriverDisplayName property.
        /// </summary>
        public override string DriverDisplayName
            {
            get
                {
                return DisplayName;
                }
            }

        /// <summary>
        /// DisplayName property static.
        /// </summary>
        public static string DisplayName
            {
            get
                {
                return "AlraLio 962 / 964 / 939";
                }
            }

        /// <summary>
        /// IsLocalTrigger method.
        /// </summary>
        public bool IsLocalTrigger()
            {
            // The null guard covers only the dataset itself. Row 0 is assumed to exist, which
            // InitDriver guarantees.
            return configurationDs != null && configurationDs.Configuration[0].LocalTrigger;
            }

        /// <summary>
        /// ConfigurationControl
        /// </summary>
        public ConfigurationControlBase ConfigurationControl
            {
            get
                {
                // Each get builds a new control bound to the live dataset, so its edits change
                // this driver's configuration directly.
                return new ConfigurationControl(configurationDs);
                }
            }

        /// <summary>
        /// Measures the sample.
        /// </summary>
        public bool Measure()
            {
            try
                {
                if (!IsInitialized)
                    {
                    InitInstrument();
                    }

                // ResponseCount is reset before the command so that counting of replies starts
                // from zero for this measurement.
                ResponseCount = 0;
                // SendCommand is used instead of Transact, so no reply is read here. A return of
                // true means the command was sent, not that a measurement exists.
                SendCommand("RM");
                return true;
                }
            catch (CommPortException)
                {
                SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.ErrorTransmittingData, SpectroLiteralsResx.Measure);
                }
            catch (SpectrometerNotConnectedException exc)
                {
                SpectroMessageBoxHelper.ErrorWithCaption(exc.Message, SpectroLiteralsResx.Measure);
                }
            // false is returned only after one of the two handled exceptions, each reported in a
            // message box.
            return false;
            }

        /// <summary>
        /// Calibrate method.
        /// </summary>
        public void Calibrate()
            {
            try
                {
                if (!IsInitialized)
                    {
                    InitInstrument();
                    }

                // Each step stops the whole sequence if ErrorCheck rejects the reply. An abandoned
                // calibration shows no completion message.
                string response = Transact("0021CF");
                if (!ErrorCheck(response))
                    {
                    return;
                    }

                string caption = GetLiteral("CAPTION_CALIBRATE_WHITE");
                string text = GetLiteral("MESSAGE_CALIBRATE_WHITE");
                // Cancelling at the white prompt stops the sequence after the first command. "CR"
                // is never sent in that case.
                if (SpectroMessageBoxHelperDialogResult.Cancel == SpectroMessageBoxHelper.OkCancelQuestionWithCaption(text, caption))
                    {
                    return;
                    }

                // The white reading is taken only after the user confirms with OK.
                response = Transact("CR");
                if (!ErrorCheck(response))
                    {
                    return;
                    }

                string caption2 = GetLiteral("CAPTION_CALIBRATE_BLACK");
                string text2 = GetLiteral("MESSAGE_CALIBRATE_BLACK");
                // Cancelling at the black prompt leaves the white step done but the sequence
                // incomplete.
                if (SpectroMessageBoxHelperDialogResult.Cancel == SpectroMessageBoxHelper.OkCancelQuestionWithCaption(text2, caption2))
                    {
                    return;
                    }

                response = Transact("00CR");
                if (!ErrorCheck(response))
                    {
                    return;
                    }

                // The extra command is sent only when local trigger is configured. The result of
                // its ErrorCheck is ignored, so the completion message appears even if that check
                // fails.
                if (configurationDs.Configuration[0].LocalTrigger)
                    {
                    response = Transact("0121CF");
                    ErrorCheck(response);
                    }

                SpectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationComplete, SpectroLiteralsResx.Calibrate);
                }
            catch (CommPortException)
                {
                SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.ErrorTransmittingData, SpectroLiteralsResx.Calibrate);
                }
            catch (SpectrometerNotConnectedException)
                {
                SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.InstrumentNotConnected, SpectroLiteralsResx.Calibrate);
                }
            catch (SpectrometerNotReadyException)
                {
                SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.InstrumentNotReady, SpectroLiteralsResx.Calibrate);
                }
            }

        /// <summary>
        /// SetSpectrumConditions method.
        /// </summary>
        private void SetSpectrumConditions()
            {
            string aperture = "";
            // Strings are compared with ==, which is an exact, case-sensitive value match against
            // the Xr964Constants values. Any other aperture text leaves aperture as "". For
            // example, "8mm" gives "8".
            if (configurationDs.Configuration[0].Aperture == Xr964Constants.ApertureLarge)
                {
                aperture = "16";
                }
            else if (configurationDs.Configuration[0].Aperture == Xr964Constants.ApertureMedium)
                {
                aperture = "8";
                }
            else if (configurationDs.Configuration[0].Aperture == Xr964Constants.ApertureSmall)
                {
                aperture = "4";
                }

            // Clearing first keeps exactly one conditions row, so repeated calls from InitDriver
            // and the ConfigurationDS setter never pile up rows.
            SpectrumConditionsBo.Clear();
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                                                                             SequentialGuidCreator.NewGuid(),
                                                                             "Reflectance",
                                                                             GeometryType.GEOMETRY_45_0.Code,
                                                                             "SPEX",
                                                                             400,
                                                                             10,
                                                                             31,
                                                                             "nm",
                                                                             "absolute",
                                                                             (string)SpectrumOriginType.Measured,
                                                                             SupplierName,
                                                                             InstrumentDriverId,
                                                                             "",
                                                                             "",
                                                                             aperture,
                                                                             0,
                                                                             2);
            }

        /// <summary>
        /// CreateDefaultConfiguration method.
        /// </summary>
        protected void CreateDefaultConfiguration()
            {
            // The dataset object is replaced rather than emptied. Any earlier reference to the old
            // dataset stops tracking this driver.
            configurationDs = new AlraLio964ConfigDS();
            // The default aperture is ApertureMedium, which SetSpectrumConditions turns into "8".
            configurationDs.Configuration.AddConfigurationRow("COM1", false, true, Xr964Constants.ApertureMedium, "");
            }

        #region "Nested type: Xr964Constants"

        /// <summary>
        /// Nested type Xr964Constants.
        /// </summary>
        public class Xr964Constants
            {
            /// <summary>
            /// Constructor
            /// </summary>
            public Xr964Constants()
                {
                }

            /// <summary>
            /// These exact strings are stored in the configuration and matched by
            /// SetSpectrumConditions. Changing one without changing the other sends the aperture as
            /// "".
            /// </summary>
            public static readonly string ApertureLarge = "16mm";
            public static readonly string ApertureMedium = "8mm";
            public static readonly string ApertureSmall = "4mm";
            }

        #endregion

        /// <summary>
        /// Holds the single source of settings. After construction it is never null and holds at
        /// least one Configuration row, and only row 0 is read.
        /// </summary>
        private AlraLio964ConfigDS configurationDs;

        /// <summary>
        /// NeedsCalibration property
        /// </summary>
        public bool NeedsCalibration
            {
            // Always false, so callers are never told that calibration is due.
            get { return false; }
            }

        #endregion

        #region "Explicit ISpectroDriver interface implementation"

        /// <summary>
        /// Each explicit member below forwards to the base class member of the same name, adding no
        /// behaviour of its own.
        /// </summary>
        string ISpectroDriver.InstrumentDriverId
            {
            get
                {
                return InstrumentDriverId;
                }
            }

        string ISpectroDriver.SupplierName
            {
            get
                {
                return SupplierName;
                }
            }

        Selratia.BusinessObject.SpectrumBO ISpectroDriver.Spectrum
            {
            get
                {
                return Spectrum;
                }
            set
                {
                Spectrum = value;
                }
            }

        /// <summary>
        /// Persisting the settings is left entirely to the base class.
        /// </summary>
        void ISpectroDriver.SaveConfiguration()
            {
            SaveConfiguration();
            }

        SpectrumConditionsDS ISpectroDriver.SpectrumConditions
            {
            get
                {
                return SpectrumConditions;
                }
            }

        /// <summary>
        /// Handlers are added to and removed from the base class event, so subscribers through the
        /// interface get the same notifications.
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

        /// <summary>
        /// The explicit implementation calls the base class Dispose. The IDisposable call and
        /// CheckConnection's call therefore end up in the same method.
        /// </summary>
        void IDisposable.Dispose()
            {
            Dispose();
            }

        #endregion
        }
    }
