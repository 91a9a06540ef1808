/*
 * Drives a spectrophotometer on a COM port through the CmSdk wrapper. It connects and checks that
 * the instrument is compatible, then calibrates (zero, white and, if enabled, gloss). It measures
 * on demand or by polling for data the instrument's own trigger produced, and it serves finder
 * images for live view. Measured spectra are scaled, converted to the selected spectrum format and
 * added to the shared SpectrumBo and its SampleBO with gloss and environmental readings, then
 * announced and recorded in SampleHistory. One measurementLock serializes SDK exchanges across UI
 * calls, the timer thread and live-view calls. Derived classes supply the port, the selected type,
 * area and format, configuration checks and persistence hooks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using Konicaminolta;
using KonicaMinoltaCmSdk;
using Timer = System.Timers.Timer;

namespace KonicaMinoltaCm36xxBase
{
    /// <summary>
    /// Every public operation opens its own connection through Connect before talking to the SDK.
    /// CheckConnection and SerialNumber disconnect again in a finally block, while Measure,
    /// Calibrate, InitLocalTrigger and the live-view calls leave the connection open.
    /// </summary>
    public abstract class KonicaMinoltaCm36xxBase : DriverBase, Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces.ILiveViewCapableDriver
    {
        #region Protected Members -------------------------------------------

        /// <summary>
        /// Created from the object factory and tagged with the instrument id before CmSdk is built,
        /// so SDK log lines carry that id.
        /// </summary>
        protected readonly ISpectrometerLogger Logger;
        protected readonly CmSdk CmSdk;
        protected readonly ISpectroMessageBoxHelper SpectroMessageBoxHelper;
        /// <summary>
        /// Identifies the instrument model; Connect checks it against the connected instrument's
        /// info, and it selects the calibration plate id shown to the user.
        /// </summary>
        public readonly InstrumentType InstrumentType;
        /// <summary>
        /// Cached by GetInstrumentInfo on every successful info read; once set, SerialNumber
        /// returns it without touching the instrument.
        /// </summary>
        protected int? InstrumentSerialNumber;
        #endregion

        #region Constants -------------------------------------------------------

        /// <summary>
        /// Sentinel compared against raw temperature and humidity readings in AddSpectrum; a
        /// reading equal to it is not written to the sample row.
        /// </summary>
        private const double ValueForInappropriateMeasurement = -200;

        #endregion

        #region Private Members

        /// <summary>
        /// Created by InitLocalTrigger and removed by DeleteCurrentPollTimer; its Elapsed handler
        /// runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private Timer pollTimer;
        /// <summary>
        /// Timer interval in milliseconds, so trigger data is checked roughly every 400 ms after
        /// each tick finishes, since the handler stops the timer and restarts it at the end.
        /// </summary>
        private const int PollTimerInterval = 400;
        /// <summary>
        /// Set by StartLiveView and cleared by StopLiveView; DesiredFinderState reads it to decide
        /// whether the finder must stay on.
        /// </summary>
        private bool liveViewOn;

        protected enum CalibrationConfig { None = 0, Trans };

        /// <summary>
        /// Called anew at each SDK step rather than cached, so every call in one operation must
        /// return the same port.
        /// </summary>
        protected abstract int ComPort();
        protected abstract void InitSpectrumConditions();

        protected abstract void UpdateConfigurationFile();
        protected abstract void UpdateGuiCalibrationRequired();
        protected abstract bool CheckInstrumentConfiguration();

        protected abstract MeasurementType SelectedMeasurementType();
        protected abstract MeasurementArea SelectedMeasurementArea();
        /// <summary>
        /// Shared by Measure, calibration, trigger polling and live view so that no two multi-step
        /// SDK exchanges interleave on the port. Being a Monitor lock it is re-entrant, which lets
        /// ManageCalibration run CalibrateInternal while Measure or OnPollTimer already holds it.
        /// </summary>
        private readonly object measurementLock = new object();

        /// <summary>
        /// Format the raw SDK spectra are assumed to be in; ConvertSpectrum converts from it to the
        /// format the derived class selects.
        /// </summary>
        private readonly SpectrumFormat nominalSpectrumFormat = SpectrumFormat.R3601039;

        protected abstract MeasurementSpectrumFormat SelectedMeasurementSpectrumFormat();

        protected abstract bool IsGlossMeasurementEnabled();

        #endregion

        #region Construction and Initialization

        /// <summary>
        /// Protected driver constructor to allow instantiate objects 
        /// </summary>
        /// <param name="objectFactory">Factory object to get objects instances</param>
        protected KonicaMinoltaCm36xxBase(Selratia.Framework.DependencyInjection.IObjectFactory objectFactory, InstrumentType instrumentType) : base(objectFactory)
        {
            // Assigned first because the logger setup below reads InstrumentType.InstrumentId.
            this.InstrumentType = instrumentType;

            Logger = objectFactory.Create<ISpectrometerLogger>();
            Logger.SetDriverId(InstrumentType.InstrumentId);
            SpectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            CmSdk = new CmSdk(Logger);
        }

        /// <summary>
        /// Removes the poll timer before closing the port, so no later tick polls a port that has
        /// been disconnected.
        /// </summary>
        protected void DisposeBase()
        {
            DeleteCurrentPollTimer();
            Disconnect(ComPort());
        }

        /// <summary>
        /// Only in Auto area mode for non-transmittance measurements does the aperture come from
        /// the instrument. It asks for the detected mask, writes its id into the first spectrum
        /// condition and copies the conditions to SpectrumBo. In every other case, or if reading
        /// the mask fails, the existing conditions stay as they are.
        /// </summary>
        private void UpdateSpectrumConditions()
        {
            if (MeasurementArea.Auto != SelectedMeasurementArea() || SelectedMeasurementType().IsATransmittanceType())
            {
                return;
            }

            MeasurementArea measurementArea;
            if (!GetMeasurementMask(out measurementArea))
            {
                return;
            }

            SpectrumConditions.SpectrumConditions[0].Aperture = measurementArea.Id;
            CopySpectrumConditionsToSpectrum(SpectrumBo);
        }

        /// <summary>
        /// Static, so it is shared by all driver instances: the calibration interval is sent once
        /// per process. The flag is cleared only when the call succeeds, so a failure is retried on
        /// the next Connect.
        /// </summary>
        private static bool firstConnection = true;

        /// <summary>
        /// Returns false with the SDK's error text if the port cannot be opened. When the
        /// instrument does not match InstrumentType it disconnects before returning false, so no
        /// half-usable connection is left open. Note that GetInstrumentInfo here also reinitializes
        /// spectrum conditions and saves the configuration.
        /// </summary>
        private bool Connect(out string errorMessage, int comPort)
        {
            if (!CmSdk.Connect(out errorMessage, comPort))
            {
                return false;
            }

            // GetInstrumentInfo may return null; the compatibility check receives it as is and
            // fills errorMessage on a mismatch.
            if (!CmSdk.CheckInstrumentCompatibility(GetInstrumentInfo(), InstrumentType, ref errorMessage))
            {
                Disconnect(comPort);
                return false;
            }

            if (firstConnection)
            {
                // Sends the value 24 as the calibration interval for this port.
                if (CmSdk.SetCalibrationInterval(24, comPort))
                {
                    firstConnection = false;
                }
                else
                {
                    Logger.LogError("Cannot SetCalibrationInterval on {0}", comPort);
                }
            }
            return true;
        }

        private void Disconnect(int comPort)
        {
            CmSdk.Disconnect(comPort);
        }

        /// <summary>
        /// Check instrument is connected and ready for measuring
        /// </summary>
        /// <param name="suppressMessageBoxes">Suppress message boxes</param>
        /// <param name="message">Error message</param>
        /// <returns>False in case of error</returns>
        public virtual bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            try
            {
                string errorMessage;

                // A failed Connect passes its own error message through unchanged; the finally
                // block still calls Disconnect.
                if (!Connect(out errorMessage, ComPort()))
                {
                    message = errorMessage;
                    return false;
                }

                // Reads the info a second time after Connect; a null result is reported as the
                // generic cannot-connect message.
                var instrumentInfo = GetInstrumentInfo();
                if (instrumentInfo == null)
                {
                    message = SpectroLiteralsResx.CannotConnect;
                    return false;
                }

                string cmSdkVersion;

                CmSdk.GetSdkVersion(out cmSdkVersion);

                // The success message combines name, serial number, firmware version, SDK version
                // and the calibration plate id for this instrument type and port.
                message = string.Format(TextRes.CheckConnectionSuccessMessage,
                    instrumentInfo.Name,
                    instrumentInfo.SerialNum,
                    instrumentInfo.Version,
                    cmSdkVersion,
                    KonicaMinoltaCmSdk.CmSdk.CalibrationPlateId(InstrumentType, ComPort()));

            }
            catch (Exception ex)
            {
                // Any exception, including one from formatting the message, becomes a false result
                // with the generic cannot-connect message.
                Logger.LogError(ex, "Exception");
                message = SpectroLiteralsResx.CannotConnect;
                return false;
            }
            finally
            {
                // Runs on every path, so a connection check never leaves the port open.
                Disconnect(ComPort());
            }
            return true;
        }

        /// <summary>
        /// Perform a zero and a white calibration
        /// </summary>
        public virtual void Calibrate()
        {
            string errorMessage;
            // When connecting fails, the SDK error is shown in a message box and nothing else
            // happens.
            if (!Connect(out errorMessage, ComPort()))
            {
                SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                return;
            }
            // Called before calibration so the instrument is set up for the currently selected
            // measurement configuration.
            CheckInstrumentConfiguration();
            CalibrateInternal();
        }

        /// <summary>
        /// Perform a zero and a white calibration
        /// </summary>
        private void CalibrateInternal()
        {
            // The zero, white and gloss steps run under the lock so a trigger poll or live-view
            // frame cannot use the port between them.
            lock (measurementLock)
            {
                // Transmittance measurements use different prompt texts: a transmittance zero
                // plate for zero, and a white prompt that follows transmittance zero.
                var isTransCalibration = SelectedMeasurementType().IsATransmittanceType();
                var calibrationDialogMessageForZero = isTransCalibration ? TextRes.PerformZeroCalibrationUsingTransmittanceZeroCalibrationPlate : TextRes.PerformZeroCalibrationUsingZeroCalibrationBox;
                // Each step asks OK/Cancel first; Cancel or an SDK failure shows a message and
                // stops the whole sequence. Because those early returns skip the steps after the
                // lock, a partial calibration never updates or saves the configuration.
                if (!PerformZeroCalibration(calibrationDialogMessageForZero, SpectroLiteralsResx.Calibration, ComPort()))
                {
                    return;
                }

                var calibrationDialogMessageForWhite = string.Format(
                isTransCalibration ? TextRes.PerformPerformWhiteCalibrationAfterTransmittanceZeroCalibration : TextRes.PerformWhiteCalibration,
                KonicaMinoltaCmSdk.CmSdk.CalibrationPlateId(InstrumentType, ComPort()));
                if (!PerformWhiteCalibration(calibrationDialogMessageForWhite, SpectroLiteralsResx.Calibration, ComPort()))
                {
                    return;
                }
                
                // Gloss calibration runs only when the derived class enables gloss measurement; if
                // it is not enabled, white calibration is the last step.
                if (IsGlossMeasurementEnabled() && !PerformGlossCalibration(TextRes.PerformGlossCalibration, SpectroLiteralsResx.Calibration, ComPort()))
                {
                    return;
                }

                SpectroMessageBoxHelper.InformationWithCaption(
                   SpectroLiteralsResx.CalibrationComplete,
                   SpectroLiteralsResx.Information);
            }
            // Reached only after every enabled step succeeded and the completion message was
            // shown; these persistence and GUI hooks run outside the lock.
            UpdateConfigurationFile();

            SaveConfiguration();
            UpdateGuiCalibrationRequired();
            // Pumps pending window messages so the GUI reflects the new calibration state at once.
            Application.DoEvents();
        }

        /// <summary>
        /// Returns true only when the user confirms and the SDK reports success.
        /// PerformWhiteCalibration and PerformGlossCalibration below follow the same pattern with
        /// their own SDK call.
        /// </summary>
        private bool PerformZeroCalibration(string dialogMessage, string caption, int comport)
        {
            if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(dialogMessage, caption) ==
                Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums.SpectroMessageBoxHelperDialogResult.Cancel)
            {
                SpectroMessageBoxHelper.InformationWithCaption(
                    SpectroLiteralsResx.CalibrationAborted,
                    SpectroLiteralsResx.Information);
                return false;
            }
            // Lets the closed dialog repaint before the SDK call, which blocks the UI thread while
            // the instrument works.
            Application.DoEvents();
            if (!CmSdk.PerformZeroCalibration(comport))
            {
                SpectroMessageBoxHelper.ErrorWithCaption(
                SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
                return false;
            }
            return true;
        }

        private bool PerformWhiteCalibration(string dialogMessage, string caption, int comport)
        {
            if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(dialogMessage, caption) ==
                Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums.SpectroMessageBoxHelperDialogResult.Cancel)
            {
                SpectroMessageBoxHelper.InformationWithCaption(
                    SpectroLiteralsResx.CalibrationAborted,
                    SpectroLiteralsResx.Information);
                return false;
            }
            Application.DoEvents();
            if (!CmSdk.PerformWhiteCalibration(comport))
            {
                SpectroMessageBoxHelper.ErrorWithCaption(
                SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
                return false;
            }
            return true;
        }

        private bool PerformGlossCalibration(string dialogMessage, string caption, int comport)
        {
            if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(dialogMessage, caption) ==
                Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums.SpectroMessageBoxHelperDialogResult.Cancel)
            {
                SpectroMessageBoxHelper.InformationWithCaption(
                    SpectroLiteralsResx.CalibrationAborted,
                    SpectroLiteralsResx.Information);
                return false;
            }
            Application.DoEvents();
            if (!CmSdk.PerformGlossCalibration(comport))
            {
                SpectroMessageBoxHelper.ErrorWithCaption(
                SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Derived classes can override this to true, which makes ManageCalibration calibrate
        /// before every measurement, whatever the instrument reports.
        /// </summary>
        public virtual bool NeedsCalibration => false;

        /// <summary>
        /// Manage instrument calibration
        /// Calibrate it if needed
        /// </summary>
        /// <returns>False if a calibration has been done: caller is responsible to repeat its computations</returns>
        private bool ManageCalibration()
        {
            string message;
            // The message set by the SDK is not used here; only the boolean decides.
            var calibrationIsNeeded = CmSdk.InstrumentNeedsCalibration(out message, ComPort());

            if (!NeedsCalibration && !calibrationIsNeeded)
            {
                return true;
            }

            CalibrateInternal();

            return false;
        }

        /// <summary>
        /// Deletes any earlier timer first, so repeated InitLocalTrigger calls do not leave several
        /// timers or duplicate Elapsed handlers polling at once.
        /// </summary>
        private void CreatePollTimer()
        {
            DeleteCurrentPollTimer();
            pollTimer = new Timer();
            pollTimer.Interval = PollTimerInterval;
            pollTimer.Elapsed += OnPollTimer;
        }

        /// <summary>
        /// Stops the timer, detaches the handler and disposes it, then nulls the field.
        /// OnPollTimer's null-conditional calls rely on that null to stop rescheduling.
        /// </summary>
        private void DeleteCurrentPollTimer()
        {
            if (pollTimer == null)
            {
                return;
            }
            pollTimer.Stop();
            pollTimer.Elapsed -= OnPollTimer;
            pollTimer.Dispose();
            pollTimer = null;
        }

        /// <summary>
        /// Configure instrument and start external trigger mode
        /// </summary>
        /// <returns>False if an error has occurred</returns>
        public virtual bool InitLocalTrigger()
        {
            // Connect
            string errorMessage;
            if (!Connect(out errorMessage, ComPort()))
            {
                SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                return false;
            }

            GetInstrumentInfo();

            lock (measurementLock)
            {
                // Clears any data captured before this session so the first poll does not report
                // an old measurement.
                CmSdk.DeleteTriggerData(ComPort());

                if (!CheckInstrumentConfiguration())
                {
                    return false;
                }

                //Start Trigger mode
                CmSdk.SetTriggerMode(OnOff.ON, ComPort());

                CreatePollTimer();
                pollTimer.Start();
            }
            return true;
        }

        /// <summary>
        /// The timer is stopped for the whole tick so ticks never overlap. If the lock is busy (a
        /// measurement, calibration or live-view frame), the tick restarts the timer and skips this
        /// round instead of blocking the thread-pool thread.
        /// </summary>
        private void OnPollTimer(object sender, ElapsedEventArgs e)
        {
            pollTimer?.Stop();
            if (!Monitor.TryEnter(measurementLock))
            {
                pollTimer?.Start();
                return;
            }

            var comport = ComPort();
            try
            {
                
                // A failed query and a NoData answer are treated the same way: return and poll
                // again, with the finally block restarting the timer and releasing the lock.
                IsThereData isTrigerData = default;
                if (!CmSdk.IsThereTriggerData(ref isTrigerData, comport) || isTrigerData == IsThereData.NoData)
                {
                    return;
                }

                string errorMessage;
                Dictionary<MeasDataType, List<double>> measurementData;
                // The read result is stored before the trigger data is deleted, so the same
                // trigger is not read again on the next tick even if this read failed.
                var readSuccess = ReadMeasuredData(out errorMessage, out measurementData, comport);

                CmSdk.DeleteTriggerData(comport);

                if (!readSuccess)
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return;
                }

                try
                {
                    // Trigger mode is switched off while a possible calibration runs and the
                    // spectrum is added, so the instrument takes no new trigger shots meanwhile.
                    // The inner finally switches it back on even if that work throws.
                    CmSdk.SetTriggerMode(OnOff.OFF, comport);
                    // When a calibration was needed, the data just read is discarded and only the
                    // calibration runs.
                    if (ManageCalibration())
                    {
                        AddSpectrum(measurementData);
                    }
                }
                catch(Exception ex)
                {
                    Logger.LogError(ex, "Exception");
                }
                finally
                {
                    CmSdk.SetTriggerMode(OnOff.ON, comport);
                }
            }
            catch(Exception ex)
            {
                Logger.LogError(ex, "Exception");
            }
            finally
            {
                // Restarts polling before the lock is released; the restart is skipped if
                // DeleteCurrentPollTimer nulled the field during this tick.
                pollTimer?.Start();
                Monitor.Exit(measurementLock);
            }
        }

        /// <summary>
        /// Always reports that measurements are started from the instrument itself, which
        /// InitLocalTrigger and the poll timer support.
        /// </summary>
        public bool IsLocalTrigger()
        {
            return true;
        }

        /// <summary>
        /// Limits for live-view refresh, in milliseconds, and image size in pixels, as reported to
        /// the live-view caller.
        /// </summary>
        public int MaxLiveViewAcquisitionRefreshPeriodInMs => 200;

        public int LiveViewImageWidth => 480;

        public int LiveViewImageHeight => 480;

        /// <summary>
        /// liveViewOn is set before connecting, so DesiredFinderState already reports ON even if
        /// this call then fails.
        /// </summary>
        public bool StartLiveView(out string errorMessage)
        {
            lock (measurementLock)
            {
                liveViewOn = true;
                var comport = ComPort();

                if (!Connect(out errorMessage, comport))
                {
                    return false;
                }
                return CmSdk.SetFinderEnable(out errorMessage, OnOff.ON, comport);
            }
        }

        /// <summary>
        /// Rather than forcing the finder off, this applies DesiredFinderState: in Auto area mode
        /// for reflectance the finder stays on because the aperture is read from the detected mask.
        /// </summary>
        public bool StopLiveView(out string errorMessage)
        {
            lock (measurementLock)
            {
                liveViewOn = false;
                var comport = ComPort();
                if (!Connect(out errorMessage, comport))
                {
                    return false;
                }
                return CmSdk.SetFinderEnable(out errorMessage, DesiredFinderState(), comport);
            }
        }

        /// <summary>
        /// Waits at most 100 ms for the lock. If a measurement or poll holds it, the frame is
        /// skipped by returning null with an empty error message, so callers can tell a busy skip
        /// from an SDK error.
        /// </summary>
        public string AcquireNewLiveViewImage(out string errorMessage)
        {
            var comport = ComPort();
            const int timeout = 100;

            if (!Monitor.TryEnter(measurementLock, TimeSpan.FromMilliseconds(timeout)))
            {
                errorMessage = string.Empty;
                return null;
            }
            var imageInfo = new ImageInfo();
            bool getImageResult;
            try
            {
                if (!Connect(out errorMessage, comport))
                {
                    return null;
                }
                // Only the SDK call runs under the lock; the bitmap conversion below runs after
                // the lock is released so it does not delay measurements or polling.
                getImageResult = CmSdk.GetFinderImage(out errorMessage, imageInfo, comport);
            }
            finally
            {
                Monitor.Exit(measurementLock);
            }

            if (!getImageResult)
            {
                return null;
            }

            // The frame is assumed to be 4 bytes per pixel: for 480 x 480 that is 921,600 bytes
            // copied into a 32-bit ARGB bitmap.
            var bitmap = new Bitmap(imageInfo.width, imageInfo.height);
            var imageData = new byte[imageInfo.height * imageInfo.width * 4];

            Buffer.BlockCopy(imageInfo.data.ToArray(), 0, imageData, 0, imageData.Length);

            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            var bmpData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            var scan0 = bmpData.Scan0;

            // Copies the buffer straight to Scan0. The bitmap rows are exactly width*4 bytes for
            // this format, so no row padding has to be handled.
            Marshal.Copy(imageData, 0, scan0, imageData.Length);

            bitmap.UnlockBits(bmpData);

            using (var stream = new MemoryStream())
            {
                // Re-encodes as JPEG and returns it as a Base64 string, the form the live-view
                // caller consumes.
                bitmap.Save(stream, ImageFormat.Jpeg);
                var resized = Convert.ToBase64String(stream.ToArray());

                return resized;
            }
        }

        #endregion

        #region Overriden members

        /// <summary>
        /// Do a measurement
        /// </summary>
        /// <returns>False if the measurement fails</returns>
        public virtual bool Measure()
        {
            // Holds the lock for the whole sequence: connect, configuration check, calibration
            // check, measurement, reading spectra and optional environmental data, and adding the
            // spectrum. Every failure shows its error, except the configuration and calibration
            // checks, and returns false.
            lock (measurementLock)
            {
                Logger.LogDebug("Measuring");

                string errorMessage;
                var comport = ComPort();
                //Connect 
                if (!Connect(out errorMessage, comport))
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return false;
                }

                if (!CheckInstrumentConfiguration())
                {
                    return false;
                }

                // A calibration that just ran, even a successful one, ends this call with false;
                // the user has to measure again.
                if (!ManageCalibration())
                {
                    return false;
                }

                // Mesurement
                if (CmSdk.PerformMeasurement(out errorMessage, comport))
                {
                    Dictionary<MeasDataType, List<double>> measurementData;

                    if (!ReadMeasuredData(out errorMessage, out measurementData, comport))
                    {
                        SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                        return false;
                    }

                    var measurementEnvironmentalData = new Dictionary<MeasDataType, EnvironmentalData>();
                    // Derived classes that override SupportsEnvironmentalData read a second data
                    // set; otherwise an empty dictionary is passed on, and AddSpectrum writes no
                    // environmental values.
                    if (SupportsEnvironmentalData)
                    {
                        Dictionary<MeasDataType, EnvironmentalData> measurementEnvironmentalDataTemp;
                        if (!ReadMeasuredData(out errorMessage, out measurementEnvironmentalDataTemp, comport))
                        {
                            SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                            return false;
                        }
                        measurementEnvironmentalData = measurementEnvironmentalDataTemp;
                    }

                    
                    if (!AddSpectrum(measurementData, measurementEnvironmentalData))
                    {
                        return false;
                    }
                }
                else
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return false;
                }
            }
            return true;
        }

        protected virtual bool SupportsEnvironmentalData => false;

        /// <summary>
        /// Returns spectra keyed by data type, on success always with an empty or SDK-supplied
        /// error message. In transmittance mode it reads one TRANSMITTANCE data form and files the
        /// spectrum under SCI, and the gloss value extracted alongside is dropped. On failure
        /// measurementData is null.
        /// </summary>
        private bool ReadMeasuredData(out string errorMessage, out Dictionary<MeasDataType, List<double>> measurementData, int comport)
        {
            if (SelectedMeasurementType().IsATransmittanceType())
            {
                // GetMeasurementData does not work in case of transmittance measurement
                var dataForms = new[]{new KeyValuePair<DataForm, SpecData>(new DataForm() {IrradiationDirection = IrradiationDirection.UNDEFINED, DataType = DataType.TRANSMITTANCE}, null)}.ToDictionary(p => p.Key, p => p.Value);
                if (KonicaMinoltaCmSdk.CmSdk.TryToReadLatestData(out errorMessage, dataForms, comport))
                {
                    double[] spectrumTrans;
                    double? gloss;
                    KonicaMinoltaCmSdk.CmSdk.ExtractSpectrumAndGlossForDataType(dataForms, DataType.TRANSMITTANCE, out spectrumTrans, out gloss);
                    if (spectrumTrans != null)
                    {
                        measurementData = new Dictionary<MeasDataType, List<double>>(){{MeasDataType.SCI, spectrumTrans.ToList()}};
                        errorMessage = string.Empty;
                        return true;
                    }

                    // The read itself succeeded but held no transmittance spectrum, so the SDK's
                    // no-data text replaces the error message.
                    errorMessage = KonicaMinoltaCmSdk.CmSdk.GetNoDataErrorMessage();
                }
                measurementData = null;
                return false;
            }
            return CmSdk.ReadAllLatestData(out errorMessage, out measurementData, comport);
        }

        /// <summary>
        /// Overload with the same name that reads temperature and humidity data; which overload
        /// runs depends on the type of the out dictionary.
        /// </summary>
        private bool ReadMeasuredData(out string errorMessage, out Dictionary<MeasDataType, EnvironmentalData> measurementData, int comport)
        {
            return CmSdk.ReadAllLatestData(out errorMessage, out measurementData, comport);
        }

        /// <summary>
        /// The first listed type present wins, in argument order. For example, with SCI and
        /// TRANSMITTSNCE both present, SCI is converted and TRANSMITTSNCE is ignored. Returns null
        /// when none is present.
        /// </summary>
        private double[] GetCorrespondingSpectrum(IReadOnlyDictionary<MeasDataType, List<double>> measurementData, params MeasDataType[] measDataTypes)
        {
            foreach (var measDataType in measDataTypes)
            {
                if (measurementData.ContainsKey(measDataType))
                {
                    return ConvertSpectrum(measurementData[measDataType]);
                }
            }
            return null;
        }
        private const double ValueIndicatingNonePresence = 0;

        /// <summary>
        /// Builds the stored result from one set of read data. The spectrum at index 1 is the main
        /// one: SCI when present, else SCE. SCE goes to index 2 only when both exist. Each spectrum
        /// is added to the accumulating SpectrumBo and to a fresh currentMeasurement that holds
        /// only this reading and is stored as the sample's over-white spectrum.
        /// </summary>
        private bool AddSpectrum(IReadOnlyDictionary<MeasDataType, List<double>> measurementData,
            Dictionary<MeasDataType, EnvironmentalData> measurementEnvironmentalData = null)
        {
            if (measurementData == null)
            {
                return false;
            }

            // Runs first so an auto-detected aperture is already in the spectrum conditions copied
            // below.
            UpdateSpectrumConditions();


            // The transmittance keys act as fallbacks, so transmittance data is placed in the same
            // SCI and SCE slots.
            var sciSpectrum = GetCorrespondingSpectrum(measurementData, MeasDataType.SCI, MeasDataType.TRANSMITTSNCE);
            var sceSpectrum = GetCorrespondingSpectrum(measurementData, MeasDataType.SCE, MeasDataType.TRANSMITTSNCL);

            var hasSciSpectrum = (sciSpectrum != null);
            var hasSceSpectrum = (sceSpectrum != null);
            if (!hasSciSpectrum && !hasSceSpectrum)
            {
                Logger.LogError("no sci or sce spectrum found");
                return false;
            }

            var currentMeasurement = new SpectrumBO();
            CopySpectrumConditionsToSpectrum(SpectrumBo);
            CopySpectrumConditionsToSpectrum(currentMeasurement);

            SpectrumDS.SpectrumRow mainSpectrumRow;
            if (hasSciSpectrum && hasSceSpectrum)
            {
                // set sci spectrum as main spectrum
                mainSpectrumRow = SpectrumBo.AddSpectrum(sciSpectrum, 1);
                currentMeasurement.AddSpectrum(sciSpectrum, 1);
                // set sce spectrum as spectrum compatible with sci spectrum
                SpectrumBo.AddSpectrum(sceSpectrum, 2);
                currentMeasurement.AddSpectrum(sceSpectrum, 2);
            }
            else if (hasSciSpectrum)
            {
                mainSpectrumRow = SpectrumBo.AddSpectrum(sciSpectrum, 1);
                currentMeasurement.AddSpectrum(sciSpectrum, 1);
            }
            else
            {
                mainSpectrumRow = SpectrumBo.AddSpectrum(sceSpectrum, 1);
                currentMeasurement.AddSpectrum(sceSpectrum, 1);
            }

            // Creates the sample container on first use; later measurements add rows to the same
            // SampleBO.
            SpectrumBo.SampleBO ??= new SampleBO();

            var sampleRow = SpectrumBo.SampleBO.AddEmptyRealSampleRow();
            if (mainSpectrumRow != null)
            {
                // Links the new sample row to the main spectrum row by giving it the same OID.
                sampleRow.Sample_OID = mainSpectrumRow.Spectrum_OID;
            }

            var sampleSpectrumRow = SpectrumBo.SampleBO.SetOverWhiteSpectrum(currentMeasurement, sampleRow);

            if (measurementData.ContainsKey(MeasDataType.GLOSS))
            {
                // Only the first value of the gloss list is stored.
                var gloss = measurementData[MeasDataType.GLOSS][0];
                SpectrumBo.SampleBO.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(sampleSpectrumRow, gloss);
            }
            if (measurementEnvironmentalData != null)
            {
                // Humidity and temperature
                var env = measurementEnvironmentalData.FirstOrDefault(envData => envData.Key == MeasDataType.SENSOR).Value;
                if (env != null)
                {
                    if (env.temperature != ValueForInappropriateMeasurement)
                        sampleSpectrumRow.UnitTemperature = env.temperature * .1;

                    if (env.humidity != ValueForInappropriateMeasurement)
                        sampleSpectrumRow.Humidity = env.humidity;
                }

                // Surface temperature
                var envSurfaceTemp = measurementEnvironmentalData.FirstOrDefault(envData => envData.Key != MeasDataType.SENSOR).Value;
                if (envSurfaceTemp != null && envSurfaceTemp.temperature != ValueForInappropriateMeasurement)
                {
                    sampleSpectrumRow.SurfaceTemperature = envSurfaceTemp.temperature * .1;
                }
            }


            // Listeners are notified only after the sample rows are complete; the updated
            // SpectrumBo is then recorded in SampleHistory, which DownloadSamples reads for
            // PrecisionPathMatching.
            SpectrumBo.SetVisibilityAndFireChangedEvent();
            FireMeasureStatus(Selratia.Spectrometer.Abstractions.OnTheWayOut.Events.MeasureStatusEventArgs.MeasurementStatus.DataArrived);

            SampleHistory.Instance.Add(SpectrumBo);
            return true;
        }


        /// <summary>
        /// Reports five capabilities; only PrecisionPathMatching carries a value, 1000, and the
        /// others carry null.
        /// </summary>
        public IDictionary<Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability, object> GetDeviceCapabilities()
        {
            var capabilities = new Dictionary<Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability, object>();
            capabilities.Add(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.Local, null);
            capabilities.Add(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.ExternalTrigger, null);
            capabilities.Add(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.Browsing, null);
            capabilities.Add(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.Matching, null);
            capabilities.Add(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.PrecisionPathMatching, 1000);
            return capabilities;
        }
        public Selratia.BusinessObject.FolderBO GetSamplesFolder(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability sampleType, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            return null;
        }

        public Selratia.BusinessObject.FolderBO GetTargetFolders(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability sampleType, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            return null;
        }

        public Selratia.BusinessObject.SampleBO DownloadSamples(Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability deviceCapability, Guid folderId,
            bool clearAfterDownload, string name, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            Selratia.BusinessObject.SampleBO sampleBo;

            // For PrecisionPathMatching the samples gathered in SampleHistory by AddSpectrum are
            // returned. For any other capability a new empty SampleBO is returned. Lab values and
            // color previews are computed before the sample is returned.
            if (deviceCapability == Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability.PrecisionPathMatching)
            {
                sampleBo = SampleHistory.Instance.SampleBo;
            }
            else
            {
                sampleBo = new Selratia.BusinessObject.SampleBO();
            }

            sampleBo.CalculateLabAndColorPreview(false);
            return sampleBo;
        }

        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        public int UploadSamples(Selratia.BusinessObject.SampleBO sampleBo, Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants.DeviceCapability deviceCapability, bool clearBeforeDownload, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            return 0;
        }

        #endregion Overriden members

        #region Methods -------------------------------------------------------

        /// <summary>
        /// Turns the finder on before asking for the detected mask, and leaves it on. On failure it
        /// shows the SDK error and returns false with a null area. The MeasArea is mapped to this
        /// instrument type's MeasurementArea, with a default applied by FromMeasAreaOrDefault.
        /// </summary>
        private bool GetMeasurementMask(out MeasurementArea measurementArea)
        {
            var comport = ComPort();
            string errorMessage;
            MeasArea area;
            if (!CmSdk.SetFinderEnable(out errorMessage, OnOff.ON, comport) || !CmSdk.GetDetectedMask(out errorMessage, out area, comport))
            {
                SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                measurementArea = null;
                return false;
            }
            measurementArea = MeasurementArea.FromMeasAreaOrDefault(area, InstrumentType);
            return true;
        }

        /// <summary>
        /// Each successful read caches the serial number, reinitializes spectrum conditions and
        /// saves the configuration, so even calls made only for a check, such as in Connect or
        /// InitLocalTrigger, have these side effects. A null SDK result skips all three.
        /// </summary>
        private InstrumentInfo GetInstrumentInfo()
        {
            var instrumentInfo = CmSdk.GetInstrumentInfo(ComPort());
            if (instrumentInfo == null)
            {
                return null;
            }

            InstrumentSerialNumber = instrumentInfo.SerialNum;
            InitSpectrumConditions();
            SaveConfiguration();

            return instrumentInfo;
        }

        public override string SerialNumber
        {
            get
            {
                // A cached serial number is returned without opening the port.
                if (InstrumentSerialNumber != null)
                {
                    return InstrumentSerialNumber.ToString();
                }
                try
                {
                    string errorMessage;

                    // Returns null when the port cannot be opened, but an empty string when
                    // connected yet no info could be read; the finally block disconnects in both
                    // cases.
                    if (!Connect(out errorMessage, ComPort()))
                    {
                        return null;
                    }

                    return GetInstrumentInfo()?.SerialNum.ToString() ?? string.Empty;
                }
                finally
                {
                    Disconnect(ComPort());
                }
            }
        }

        private double[] ConvertSpectrum(IEnumerable<double> spectrum)
        {
            // Values are divided by 100 before format conversion; for example 85.0 becomes 0.85.
            // They are then converted from nominalSpectrumFormat to the format the derived class
            // selects.
            return Selratia.Computation.SpectrumCalc.SpectrumHelper.ConvertSpectrumFormat(spectrum.Select(x => x / 100).ToList(), nominalSpectrumFormat, SelectedMeasurementSpectrumFormat().SpectrumFormat);
        }
        
        /// <summary>
        /// For transmittance, only live view keeps the finder on. For other types it also stays on
        /// in Auto area mode, because GetMeasurementMask needs it to detect the aperture.
        /// </summary>
        protected OnOff DesiredFinderState()
        {
            if (SelectedMeasurementType().IsATransmittanceType())
            {
                return liveViewOn ? OnOff.ON : OnOff.OFF;
            }
            return SelectedMeasurementArea() == MeasurementArea.Auto || liveViewOn ? OnOff.ON : OnOff.OFF;
        }

        /// <summary>
        /// Null, empty or whitespace-only messages are skipped, so the collected error text has no
        /// blank lines.
        /// </summary>
        protected static void AppendLineIfNotEmpty(StringBuilder errorMessages, string? errorMessageToAppend)
        {
            if (string.IsNullOrWhiteSpace(errorMessageToAppend))
            {
                return;
            }
            errorMessages.AppendLine(errorMessageToAppend);
        }
        #endregion
    }
}
