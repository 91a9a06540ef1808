/*
 * Implements the shared driver logic for a spectrometer reached through an ExtendedXdsSpectro
 * wrapper, with concrete subclasses supplying the configured settings through abstract Current*
 * hooks. Most public operations first check IsUsageAllowed, then call InitInstrument, which
 * connects over USB and pushes the configured settings to the device in a fixed order, stopping at
 * the first failure. Measurements come either from Measure or from a 100 ms poll timer that reads
 * data when the device reports it ready, and both paths store spectra through AddSpectrum into
 * SpectrumBo and SampleHistory. Calibration runs named steps with user prompts and can end with a
 * green tile check that compares a fresh measurement with a stored or device reference by DeltaE.
 * Most device calls are wrapped in XdsSpectroLock, and measurementLock keeps the poll timer from
 * running during an explicit measurement.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using GalsaTia;

namespace AlraLioCi7xxxBase
{
    public abstract class AlraLioCi7xxxBase : DriverBase
    {
        /// <summary>
        /// Lock object around XdsSpectro, also open to subclasses since it is protected. A C# lock
        /// is reentrant on one thread, and the helpers rely on that: InitInstrument and each Set*
        /// method lock again while the caller already holds it.
        /// </summary>
        protected readonly object XdsSpectroLock = new object();
        protected readonly ExtendedXdsSpectro XdsSpectro;
        /// <summary>
        /// Serialises whole measurements. Measure and CreateCustomGreenTileReference hold it while
        /// measuring, and OnPollTimer only tries to take it, so a poll tick is skipped rather than
        /// queued. Where both locks are taken, this one is taken first.
        /// </summary>
        private readonly object measurementLock = new object();
        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly InstrumentType instrumentType;
        /// <summary>
        /// Poll period in milliseconds, the unit of Timer.Interval; GetColibriUvCutoff also uses
        /// this value of 100 as the base of its offset.
        /// </summary>
        private const int PollTimerInterval = 100;
        /// <summary>
        /// Starts as an unused timer, so the first CreatePollTimer has one to dispose. It is null
        /// after DeleteCurrentPollTimer, hence the null-conditional calls in OnPollTimer.
        /// </summary>
        private System.Timers.Timer pollTimer = new System.Timers.Timer();

        /// <summary>
        /// The Current* hooks return the configured settings that InitInstrument writes to the
        /// device before each operation. InitSpectrumConditions runs before a measurement, and
        /// UpdateSpectrumConditions runs before its spectra are stored.
        /// </summary>
        protected abstract void InitSpectrumConditions();

        protected abstract void UpdateSpectrumConditions();

        protected abstract void SetCalibrationStatus(bool calibrated);

        protected abstract void ConfigurationDsAcceptChanges();

        protected abstract MeasurementMode CurrentMeasurementMode();

        protected abstract Wavelength CurrentWavelength();

        protected abstract UvFilter CurrentUvFilter();

        protected abstract AperturePlate CurrentAperturePlate();

        protected abstract LensPosition CurrentLensPosition();

        protected abstract FlashesPerMeasurementMode CurrentFlashesPerMeasurementMode();

        protected abstract bool CurrentGreenTileVerificationActive();

        protected abstract double CurrentGreenTileVerificationMaxDeltaE();

        /// <summary>
        /// Custom green reference spectra are kept as strings per measurement mode and aperture
        /// plate. A null or empty string means there is no custom reference, and
        /// GetReferenceGreenDataCorrespondingTo then falls back to the device reference.
        /// </summary>
        protected abstract string GetReferenceGreenDataFromConfigurationDs(MeasurementMode measurementMode,
            AperturePlate aperturePlate);

        protected abstract void SetReferenceGreenDataToConfigurationDs(MeasurementMode measurementMode,
            AperturePlate aperturePlate, double[] spectrum);

        protected abstract void ClearGreenTileReferencesOfConfigurationDs();

        protected abstract NetProfilerMode CurrentNetProfilerMode();

        public abstract bool IsUsageAllowed();

        /// <summary>
        /// dllName goes to the wrapper; TryConnect loads the library when IsDllLoaded is false. The
        /// logger is tagged with the instrument id so its entries are attributed to this driver.
        /// </summary>
        protected AlraLioCi7xxxBase(IObjectFactory objectFactory, InstrumentType instrumentType, string dllName)
            : base(objectFactory)
        {
            this.instrumentType = instrumentType;

            this.ResManager = TextRes.ResourceManager;

            this.logger = objectFactory.Create<ISpectrometerLogger>();
            this.logger.SetDriverId(instrumentType.InstrumentId);

            this.spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();

            lock (this.XdsSpectroLock)
            {
                this.XdsSpectro = new ExtendedXdsSpectro(objectFactory, instrumentType, dllName);
            }
        }

        /// <summary>
        /// Teardown for subclasses to call. The poll timer is removed before the wrapper is
        /// disposed so that no new tick starts against a disposed wrapper.
        /// </summary>
        protected void DisposeBase()
        {
            this.DeleteCurrentPollTimer();

            lock (this.XdsSpectroLock)
            {
                this.XdsSpectro.Dispose();
            }
        }

        /// <summary>
        /// Shows the wrapper's full error text in an error box; used after a failed device Measure
        /// or an empty CalMode.
        /// </summary>
        private void PrintError()
        {
            lock (this.XdsSpectroLock)
            {
                string errorMsg;
                this.XdsSpectro.GetFullErrorMessage(out errorMsg);
                this.spectroMessageBoxHelper.ErrorWithCaption(errorMsg,
                    SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// Returns false with a licence or connection message, or true with a multi-line report.
        /// The report is the formatted success text (serial number, calibration standard,
        /// calibration status, flashes per measurement) followed by one "name: value" line per
        /// available setting. suppressMessageBoxes only silences the licence box and the first
        /// connect box; InitInstrument reconnects with boxes suppressed and reports its failures
        /// through message.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            if (IsUsageNotAllowed(suppressMessageBoxes))
            {
                message = TextRes.LicenseNotAvailable;

                return false;
            }

            lock (this.XdsSpectroLock)
            {
                if (!TryConnect(suppressMessageBoxes))
                {
                    message = SpectroLiteralsResx.CannotConnect;
                    return false;
                }

                if (!InitInstrument(out message))
                {
                    return false;
                }

                var msg = TextRes.CheckConnectionSuccessMessage;
                var sb =
                    new StringBuilder(string.Format(msg, this.XdsSpectro.SerialNum,
                        this.XdsSpectro.CalibrationStandard,
                        this.XdsSpectro.CalibrationStatus, this.XdsSpectro.GetFlashesPerMeasurement()));

                foreach (var setting in this.XdsSpectro.AvailableSettings)
                {
                    sb.Append(setting).Append(": ")
                        .Append(this.XdsSpectro.GetOption(setting)).Append(Environment.NewLine);
                }

                message = sb.ToString();
            }

            return true;
        }

        /// <summary>
        /// Loads the device library if needed, sets USB as the connection method and connects. If
        /// the library is still not loaded after LoadDll, it returns false without a box. A failed
        /// connect shows an error only when boxes are not suppressed.
        /// </summary>
        private bool TryConnect(bool suppressMessageBoxes = false)
        {
            lock (this.XdsSpectroLock)
            {
                if (!this.XdsSpectro.IsDllLoaded)
                {
                    this.XdsSpectro.LoadDll();
                }

                if (!this.XdsSpectro.IsDllLoaded)
                {
                    return false;
                }

                SetConnectionMethod();

                var success = this.XdsSpectro.TryConnect();

                if (!success && !suppressMessageBoxes)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CannotConnect,
                        SpectroLiteralsResx.ERROR);
                }

                return success;
            }
        }

        /// <summary>
        /// Value written to the wrapper's Connection_Method option before every connect attempt.
        /// </summary>
        private static string ConnectionMethod
        {
            get { return "USB"; }
        }


        private void SetConnectionMethod()
        {
            lock (this.XdsSpectroLock)
            {
                this.XdsSpectro.SetOption("Connection_Method", ConnectionMethod);
            }
        }

        /// <summary>
        /// Always reports local triggering; spectra taken on the instrument are collected by the
        /// poll timer started in InitLocalTrigger.
        /// </summary>
        public bool IsLocalTrigger()
        {
            return true;
        }

        /// <summary>
        /// Prepares the device and starts polling. Each successful call replaces the previous poll
        /// timer with a new one, so repeated calls do not leave two timers firing. If init fails,
        /// the error box is shown and any existing timer is left as it was.
        /// </summary>
        public bool InitLocalTrigger()
        {
            if (IsUsageNotAllowed(false))
            {
                return false;
            }

            lock (this.XdsSpectroLock)
            {
                string errorMsg;
                if (!InitInstrument(out errorMsg))
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(errorMsg,
                        SpectroLiteralsResx.ERROR);
                    return false;
                }

                InitSpectrumConditions();

                CreatePollTimer();

                this.pollTimer.Start();

                return true;
            }
        }

        /// <summary>
        /// Builds a stopped timer that the caller starts. System.Timers.Timer raises Elapsed on a
        /// thread-pool thread, which is why OnPollTimer does its own locking.
        /// </summary>
        private void CreatePollTimer()
        {
            DeleteCurrentPollTimer();

            this.pollTimer = new System.Timers.Timer();
            this.pollTimer.Interval = PollTimerInterval;
            this.pollTimer.Elapsed += OnPollTimer;
        }

        /// <summary>
        /// Unsubscribes and disposes the timer, then clears the field; repeated calls return early
        /// on null.
        /// </summary>
        private void DeleteCurrentPollTimer()
        {
            if (this.pollTimer == null)
            {
                return;
            }

            this.pollTimer.Stop();
            this.pollTimer.Elapsed -= OnPollTimer;

            this.pollTimer.Dispose();

            this.pollTimer = null;
        }

        /// <summary>
        /// If measurementLock is held by an explicit measurement or another tick, this tick does
        /// nothing. Otherwise the timer is stopped while the device is checked, so ticks do not
        /// pile up during a slow AddSpectrum, and the finally block restarts it. AddSpectrum runs
        /// here with measurementLock held but not XdsSpectroLock; its GetMeasurements call takes
        /// that lock itself.
        /// </summary>
        private void OnPollTimer(object sender, ElapsedEventArgs e)
        {
            if (Monitor.TryEnter(this.measurementLock))
            {
                try
                {
                    this.pollTimer?.Stop();

                    var isDataReady = false;
                    lock (this.XdsSpectroLock)
                    {
                        isDataReady = this.XdsSpectro.IsDataReady;
                    }

                    if (isDataReady)
                    {
                        AddSpectrum();
                    }
                }
                finally
                {
                    this.pollTimer?.Start();

                    Monitor.Exit(this.measurementLock);
                }
            }
        }

        /// <summary>
        /// Returns an empty dictionary, with no message box, when usage is not allowed.
        /// Capabilities are the keys; only StartApplicationSampleName carries a value, 1000, and
        /// the others map to null.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            IDictionary<DeviceCapability, object> capabilities = new Dictionary<DeviceCapability, object>();

            if (IsUsageNotAllowed(true))
            {
                return capabilities;
            }

            capabilities.Add(DeviceCapability.Calibrating, null);
            capabilities.Add(DeviceCapability.SpectrumTransferToLmx, null);
            capabilities.Add(DeviceCapability.IlluminantChange, null);
            capabilities.Add(DeviceCapability.LocalTriggering, null);
            capabilities.Add(DeviceCapability.StartApplicationSampleName, 1000);

            return capabilities;
        }

        /// <summary>
        /// The folder, rename and upload members return null, false with an empty name, or 0
        /// without contacting the device.
        /// </summary>
        public FolderBO GetSamplesFolder(DeviceCapability sampleType,
            CancellationToken cancellationToken = new CancellationToken())
        {
            return null;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType,
            CancellationToken cancellationToken = new CancellationToken())
        {
            return null;
        }

        /// <summary>
        /// Only StartApplicationSampleName returns stored data: the SampleBo held by the
        /// SampleHistory singleton, to which AddSpectrum adds each measured SpectrumBo. Any other
        /// capability gets a new empty SampleBO. folderId, clearAfterDownload, name and the token
        /// are unused. Lab values and colour preview are computed on the returned object in both
        /// cases.
        /// </summary>
        public SampleBO DownloadSamples(DeviceCapability deviceCapability, Guid folderId, bool clearAfterDownload,
            string name,
            CancellationToken cancellationToken = new CancellationToken())
        {
            SampleBO sampleBo;
            if (deviceCapability == DeviceCapability.StartApplicationSampleName)
            {
                sampleBo = SampleHistory.Instance.SampleBo;
            }
            else
            {
                sampleBo = new SampleBO();
            }

            sampleBo.CalculateLabAndColorPreview(false);

            return sampleBo;
        }

        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
            CancellationToken cancellationToken = new CancellationToken())
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        public int UploadSamples(SampleBO sampleBo, DeviceCapability deviceCapability, bool clearBeforeDownload,
            CancellationToken cancellationToken = new CancellationToken())
        {
            return 0;
        }

        /// <summary>
        /// Connects, then applies the extended wavelength range, 10 nm resolution, mode, UV filter,
        /// aperture, lens, flashes and net profiler mode in that order. The first failing step
        /// returns false with its message and skips the rest; for example, a failed aperture leaves
        /// lens and flashes unchanged. A device needing calibration only clears the stored status
        /// here; within this class, a successful calibration is recorded only by Calibrate.
        /// </summary>
        private bool InitInstrument(out string message)
        {
            lock (this.XdsSpectroLock)
            {
                if (!TryConnect(true))
                {
                    message = SpectroLiteralsResx.CannotConnect;
                    return false;
                }

                if (!UseExtendedWlRangeIfPossible(out message))
                {
                    return false;
                }

                if (!SetWavelengthResolutionTo10Nm(out message))
                {
                    return false;
                }

                if (!SetMeasurementMode(CurrentMeasurementMode(), out message))
                {
                    return false;
                }

                if (!SetUvFilter(CurrentUvFilter(), out message))
                {
                    return false;
                }

                if (!SetAperture(CurrentAperturePlate(), out message))
                {
                    return false;
                }

                if (!SetLensPosition(CurrentLensPosition(), out message))
                {
                    return false;
                }

                if (!SetFlashesPerMeasurementMode(CurrentFlashesPerMeasurementMode(), out message))
                {
                    return false;
                }

                if (!SetNetProfilerMode(CurrentNetProfilerMode(), out message))
                {
                    return false;
                }

                if (this.XdsSpectro.NeedsCalibration())
                {
                    SetCalibrationStatus(false);
                }

                message = string.Empty;
                return true;
            }
        }

        /// <summary>
        /// Takes measurementLock before XdsSpectroLock, the same order as
        /// CreateCustomGreenTileReference, so the poll timer cannot read data at the same time. The
        /// instrument is reinitialised on every call, and measuring is refused while either the
        /// device or the NeedsCalibration property asks for calibration. A failed device measure
        /// shows the wrapper error; otherwise the result is whatever AddSpectrum returns.
        /// </summary>
        public bool Measure()
        {
            if (IsUsageNotAllowed(false))
            {
                return false;
            }

            lock (this.measurementLock)
            {
                lock (this.XdsSpectroLock)
                {
                    string errorMsg;
                    if (!InitInstrument(out errorMsg))
                    {
                        this.spectroMessageBoxHelper.ErrorWithCaption(errorMsg,
                            SpectroLiteralsResx.ERROR);
                        return false;
                    }

                    if (DoesDeviceNeedCalibration() || NeedsCalibration)
                    {
                        this.spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationRequired,
                            SpectroLiteralsResx.ERROR);
                        return false;
                    }

                    InitSpectrumConditions();

                    if (this.XdsSpectro.Measure())
                    {
                        return AddSpectrum();
                    }

                    PrintError();
                    return false;
                }
            }
        }

        /// <summary>
        /// SciSce must yield exactly two readings and every other mode exactly one. A null result
        /// or any other count returns false, storing nothing and firing no event. For SciSce the
        /// Sci spectrum becomes sequence 1 and the Sce spectrum sequence 2, and only the last
        /// addition passes fireEvent true. A mode outside the listed ones throws
        /// ArgumentOutOfRangeException after UpdateSpectrumConditions has already run.
        /// </summary>
        private bool AddSpectrum()
        {
            var measurementMode = CurrentMeasurementMode();
            var measurements = GetMeasurements();

            var expectedMeasurementsCount = measurementMode == MeasurementMode.SciSce ? 2 : 1;
            if (measurements == null || expectedMeasurementsCount != measurements.Count)
            {
                return false;
            }

            UpdateSpectrumConditions();

            if (measurementMode == MeasurementMode.Sci ||
                measurementMode == MeasurementMode.Sce ||
                measurementMode == MeasurementMode.Total ||
                measurementMode == MeasurementMode.Direct ||
                measurementMode == MeasurementMode.Haze)
            {
                AddSpectrum(GetConvertedSpectrumFormat(measurements[measurementMode]), 1, true);
            }
            else if (measurementMode == MeasurementMode.SciSce)
            {
                AddSpectrum(GetConvertedSpectrumFormat(measurements[MeasurementMode.Sci]), 1, false);
                AddSpectrum(GetConvertedSpectrumFormat(measurements[MeasurementMode.Sce]), 2, true);
            }
            else
            {
                throw new ArgumentOutOfRangeException("measurementMode", measurementMode,
                    SpectroLiteralsResx.ERROR);
            }

            // The measurement is recorded in history and announced only after all of its spectra
            // have been added.
            SampleHistory.Instance.Add(this.SpectrumBo);
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.FinishedMeasurement);
            return true;
        }

        /// <summary>
        /// Adds one converted spectrum. When the device reports a temperature or a humidity, it
        /// also creates a sample row linked by Spectrum_OID and stores those values on the newest
        /// Sample_Spectrum row. With neither value, no sample data is touched. Both exits call
        /// EndLoadData to match BeginLoadData.
        /// </summary>
        private void AddSpectrum(double[] y, int sequenceNumber, bool fireEvent)
        {
            var row = this.SpectrumBo.AddSpectrum(y, sequenceNumber, fireEvent);
            this.SpectrumBo.Spectrum.BeginLoadData();

            var temperature = this.XdsSpectro.MeasGetTemperature();
            var humidity = this.XdsSpectro.MeasGetHumidity();

            if (!temperature.HasValue && !humidity.HasValue)
            {
                this.SpectrumBo.Spectrum.EndLoadData();
                return;
            }

            if (this.SpectrumBo.SampleBO == null)
            {
                this.SpectrumBo.SampleBO = new SampleBO();
            }

            // The sample row takes the spectrum row's OID when one was returned and is named with
            // the current UTC time in invariant culture. SetOverWhiteSpectrum receives Count - 1,
            // the index of this new row.
            var sampleRow = this.SpectrumBo.SampleBO.AddEmptyRealSampleRow();
            if (row != null)
            {
                sampleRow.Sample_OID = row.Spectrum_OID;
            }

            sampleRow.Name = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);

            this.SpectrumBo.SampleBO.SetOverWhiteSpectrum(this.SpectrumBo,
                this.SpectrumBo.SampleBO.Sample.Count - 1);

            // The last Sample_Spectrum row is taken as the one SetOverWhiteSpectrum produced for
            // the new sample.
            SampleDS.Sample_SpectrumRow sampleSpectrumRow =
                this.SpectrumBo.SampleBO.Sample_Spectrum[this.SpectrumBo.SampleBO.Sample_Spectrum.Count - 1];

            if (temperature.HasValue)
            {
                sampleSpectrumRow.SurfaceTemperature = temperature.Value;
            }

            if (humidity.HasValue)
            {
                sampleSpectrumRow.Humidity = humidity.Value;
            }

            this.SpectrumBo.Spectrum.EndLoadData();
        }

        /// <summary>
        /// Converts from the device's native spectrum format to the format of the configured
        /// wavelength, so stored spectra follow the configuration rather than the device default.
        /// </summary>
        private double[] GetConvertedSpectrumFormat(double[] spectrumToConvert)
        {
            return SpectrumHelper.ConvertSpectrumFormat(spectrumToConvert, this.XdsSpectro.DeviceDefaultSpectrumFormat(),
                CurrentWavelength().SpectrumFormat);
        }

        /// <summary>
        /// Readings for the configured mode are keyed by single modes, so SciSce yields separate
        /// Sci and Sce entries, as AddSpectrum expects.
        /// </summary>
        private Dictionary<MeasurementMode, double[]> GetMeasurements()
        {
            lock (this.XdsSpectroLock)
            {
                return this.XdsSpectro.GetMeasurements(CurrentMeasurementMode());
            }
        }

        /// <summary>
        /// Extra calibration requirement that subclasses can add by overriding. Measure,
        /// CalibrateUv and CreateCustomGreenTileReference OR it with the device's own
        /// NeedsCalibration.
        /// </summary>
        public virtual bool NeedsCalibration
        {
            get { return false; }
        }

        private bool DoesDeviceNeedCalibration()
        {
            lock (this.XdsSpectroLock)
            {
                return this.XdsSpectro.NeedsCalibration();
            }
        }

        /// <summary>
        /// Full calibration using the wrapper's own step list. The outcome, success or failure, is
        /// written through SetCalibrationStatus, then accepted and saved. An exception from
        /// CalibrateInternal, such as a CalMode other than Software, skips the save.
        /// </summary>
        public void Calibrate()
        {
            if (IsUsageNotAllowed(false))
            {
                return;
            }

            lock (this.XdsSpectroLock)
            {
                string errorMsg;
                if (!InitInstrument(out errorMsg))
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(errorMsg,
                        SpectroLiteralsResx.ERROR);
                    return;
                }

                bool calibrated = CalibrateInternal(this.XdsSpectro.CalibrationSteps);
                SetCalibrationStatus(calibrated);
                ConfigurationDsAcceptChanges();
                SaveConfiguration();
            }
        }

        /// <summary>
        /// Runs the UV1, White and Black steps, plus Green when green tile verification applies. It
        /// needs a calibrated device, a UV filter other than Included, and an aperture that the
        /// device reports as TwentyFive. Unlike Calibrate, it does no licence check and does not
        /// store or save the result.
        /// </summary>
        public void CalibrateUv()
        {
            lock (this.XdsSpectroLock)
            {
                string errorMsg;
                if (!InitInstrument(out errorMsg))
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(errorMsg,
                        SpectroLiteralsResx.ERROR);
                    return;
                }

                if (DoesDeviceNeedCalibration() || NeedsCalibration)
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.PleaseCalibrateInstrument,
                        SpectroLiteralsResx.ERROR);
                    return;
                }

                if (CurrentUvFilter().Equals(UvFilter.Included))
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.NoUvFilterSetUvCalibrationNotPossible,
                        SpectroLiteralsResx.ERROR);
                    return;
                }

                // The aperture is read back from the device, not from configuration. An unknown
                // code gives null and only a log entry.
                var aperturePlate = AperturePlate.FromXdsCode(GetDeviceAperture());
                if (aperturePlate == null)
                {
                    this.logger.LogError("cannot get device aperture");
                    return;
                }

                if (!aperturePlate.Equals(AperturePlate.TwentyFive))
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(string.Format(TextRes.WrongApertureUvCalibrationNotPossible, aperturePlate),
                        SpectroLiteralsResx.ERROR);
                    return;
                }

                var calibrationSteps = new List<string>() {"UV1", "White", "Black"};

                CalibrateInternal(calibrationSteps);
            }
        }

        /// <summary>
        /// CalMode must be exactly Software: an empty value shows the wrapper error and returns
        /// false, and any other value throws NotSupportedException. Green is appended to the passed
        /// collection, so the collection must accept Add. Because Green is added last, it is the
        /// final step run.
        /// </summary>
        private bool CalibrateInternal(ICollection<string> calibrationSteps)
        {
            var calMode = this.XdsSpectro.CalMode;

            if (string.IsNullOrEmpty(calMode))
            {
                PrintError();
                return false;
            }

            if (!calMode.Equals("Software"))
            {
                throw new NotSupportedException(TextRes.CalibrationModeMustBeSoftware);
            }

            if (CurrentGreenTileVerificationActive() && CurrentMeasurementMode().IsAReflectanceMode)
            {
                calibrationSteps.Add("Green");
            }

            bool success;
            string message;

            // A non-empty message is shown as information on success and as an error otherwise.
            success = DoSynchronousCalibration(calibrationSteps, out message);

            if (!string.IsNullOrEmpty(message))
            {
                if (success)
                {
                    this.spectroMessageBoxHelper.InformationWithCaption(message, SpectroLiteralsResx.Information);
                }
                else
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
                }
            }

            return success;
        }

        /// <summary>
        /// Runs the steps in order and shows the matching prompt (white, black or UV text) before
        /// each device step. The first failing step stops with CalibrationFailed and logs the
        /// wrapper's last error. Green hands over to PerformGreenTileValidation and returns its
        /// result at once, so no later step would run. An unknown step name throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private bool DoSynchronousCalibration(IEnumerable<string> steps, out string message)
        {
            foreach (var step in steps)
            {
                string calibrationWhiteMsg;
                switch (step)
                {
                    case "Green":
                        return PerformGreenTileValidation(out message);
                    case "White":
                        calibrationWhiteMsg = TextRes.WhiteCalibrationMessage;
                        break;
                    case "Black":
                        calibrationWhiteMsg = TextRes.BlackCalibrationMessage;
                        break;
                    case "UV1":
                    case "UV2":
                        calibrationWhiteMsg = TextRes.UVCalibrationMessage;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("step", step, null);
                }

                this.spectroMessageBoxHelper.InformationWithCaption(calibrationWhiteMsg,
                    SpectroLiteralsResx.Calibration);

                if (!this.XdsSpectro.CalibrateStep(step))
                {
                    message = TextRes.CalibrationFailed;
                    this.logger.LogError(this.XdsSpectro.LastErrorString);
                    return false;
                }
            }

            message = TextRes.CalibrationSuccessful;
            return true;
        }

        /// <summary>
        /// Returns an empty string when usage is not allowed or the connect fails; connect errors
        /// are not shown.
        /// </summary>
        protected string SerialNumberBase()
        {
            if (IsUsageNotAllowed(false))
            {
                return string.Empty;
            }

            lock (this.XdsSpectroLock)
            {
                return TryConnect(true) ? this.XdsSpectro.SerialNum : string.Empty;
            }
        }

        /// <summary>
        /// Turns a device refusal into a localised message; message stays empty on success.
        /// SetWavelengthResolutionTo10Nm follows the same pattern.
        /// </summary>
        private bool UseExtendedWlRangeIfPossible(out string message)
        {
            message = string.Empty;

            lock (this.XdsSpectroLock)
            {
                if (this.XdsSpectro.UseExtendedWlRangeIfPossible())
                {
                    return true;
                }

                message = TextRes.CannotUseExtendedWlRange;
                return false;
            }
        }

        private bool SetWavelengthResolutionTo10Nm(out string message)
        {
            message = string.Empty;

            lock (this.XdsSpectroLock)
            {
                if (this.XdsSpectro.SetWavelengthResolutionTo10Nm())
                {
                    return true;
                }

                message = TextRes.CannotSetWavelengthResolutionTo10Nm;
                return false;
            }
        }

        /// <summary>
        /// The option name for measurement mode depends on the instrument type; the raw option
        /// value is returned for MeasurementMode.FromXdsCode to map.
        /// </summary>
        private string GetDeviceMeasurementMode()
        {
            lock (this.XdsSpectroLock)
            {
                return this.XdsSpectro.GetOption(MeasurementMode.CorrespondingXdsOptionName(this.instrumentType));
            }
        }

        /// <summary>
        /// Writes the mode's XdsCode to the option name for this instrument type through
        /// SetOptionIfNotAlreadySet; a false result becomes a message naming the requested mode.
        /// SetUvFilter and SetAperture follow the same pattern.
        /// </summary>
        private bool SetMeasurementMode(MeasurementMode measurementMode, out string message)
        {
            var value = measurementMode.XdsCode;
            var option = MeasurementMode.CorrespondingXdsOptionName(this.instrumentType);
            message = string.Empty;
            lock (this.XdsSpectroLock)
            {
                if (this.XdsSpectro.SetOptionIfNotAlreadySet(option, value))
                {
                    return true;
                }

                message = string.Format(TextRes.CannotSetMeasurementModeTo_0, measurementMode);
                return false;
            }
        }

        private bool SetUvFilter(UvFilter uvFilter, out string message)
        {
            var value = uvFilter.XdsCode;
            var option = UvFilter.CorrespondingXdsOptionName(this.instrumentType);
            message = string.Empty;
            lock (this.XdsSpectroLock)
            {
                if (this.XdsSpectro.SetOptionIfNotAlreadySet(option, value))
                {
                    return true;
                }

                message = string.Format(TextRes.CannotSetUvFilterTo_0, uvFilter);
                return false;
            }
        }

        /// <summary>
        /// Any filter other than Included returns its own Cutoff and ignores uvAmount. With
        /// Included, a uvAmount of 999 returns 0. Otherwise uvAmount is divided by 10 with integer
        /// division, subtracted from PollTimerInterval (100), and clamped to 0..99. Examples: 250
        /// gives 100 - 25 = 75; 0 gives 100, clamped to 99; 1200 gives -20, clamped to 0.
        /// </summary>
        protected static int GetColibriUvCutoff(UvFilter uvFilter, int uvAmount)
        {
            if (uvFilter != UvFilter.Included)
            {
                return uvFilter.Cutoff;
            }

            if (uvAmount == 999)
            {
                return 0;
            }

            var colibriUvCutoff = uvAmount / 10;
            var offset = PollTimerInterval - colibriUvCutoff;
            if (offset > 99)
            {
                offset = 99;
            }

            if (offset < 0)
            {
                offset = 0;
            }

            return offset;
        }

        /// <summary>
        /// Raw aperture option read from the device; callers map it with AperturePlate.FromXdsCode
        /// and treat null as unknown.
        /// </summary>
        protected string GetDeviceAperture()
        {
            lock (this.XdsSpectroLock)
            {
                return this.XdsSpectro.GetOption(AperturePlate.CorrespondingXdsOptionName(this.instrumentType));
            }
        }

        private bool SetAperture(AperturePlate aperturePlate, out string message)
        {
            var value = aperturePlate.XdsCode;
            var option = AperturePlate.CorrespondingXdsOptionName(this.instrumentType);
            message = string.Empty;
            lock (this.XdsSpectroLock)
            {
                if (this.XdsSpectro.SetOptionIfNotAlreadySet(option, value))
                {
                    return true;
                }

                message = string.Format(TextRes.CannotSetApertureTo_0, aperturePlate);
                return false;
            }
        }

        /// <summary>
        /// The lens position uses its own wrapper getter and setter rather than a named option. The
        /// current value is compared case-insensitively first, so a matching position is not
        /// written again. The message is built after the lock is released, and only when the set
        /// fails.
        /// </summary>
        private bool SetLensPosition(LensPosition lensPosition, out string message)
        {
            var value = lensPosition.XdsCode;
            message = string.Empty;

            lock (this.XdsSpectroLock)
            {
                if (this.XdsSpectro.GetLensPosition().Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }

                if (this.XdsSpectro.SetLensPosition(value))
                {
                    return true;
                }
            }

            message = string.Format(TextRes.CannotSetLensPositionTo_0, lensPosition);

            return false;
        }


        /// <summary>
        /// Same read-compare-write pattern as the lens: the device's flash count is compared with
        /// the mode's XdsCode and written only when they differ.
        /// </summary>
        private bool SetFlashesPerMeasurementMode(FlashesPerMeasurementMode flashesPerMeasurementMode,
            out string message)
        {
            var targetedFlashesPerMeasurement = flashesPerMeasurementMode.XdsCode;
            message = string.Empty;
            lock (this.XdsSpectroLock)
            {
                var actualFlashesPerMeasurement = this.XdsSpectro.GetFlashesPerMeasurement();
                if (actualFlashesPerMeasurement == targetedFlashesPerMeasurement)
                {
                    return true;
                }

                if (this.XdsSpectro.SetFlashesPerMeasurement(targetedFlashesPerMeasurement))
                {
                    return true;
                }
            }

            message = string.Format(TextRes.CannotSetFlashesPerMeasurementModeTo_0,
                flashesPerMeasurementMode);
            return false;
        }


        /// <summary>
        /// Joins the values with single spaces using invariant culture, so the decimal separator is
        /// '.'. For example, {0.5, 1.25, 3} gives "0.5 1.25 3", and an empty array gives an empty
        /// string.
        /// </summary>
        protected static string JoinSpectrumToStringInvariantCulture(double[] spectrum)
        {
            var value = string.Empty;

            if (spectrum.Length == 1)
            {
                return spectrum[0].ToString(CultureInfo.InvariantCulture);
            }

            if (spectrum.Length > 1)
            {
                for (var i = 0; i < spectrum.Length - 1; i++)
                {
                    value += spectrum[i].ToString(CultureInfo.InvariantCulture) + " ";
                }

                value += spectrum[spectrum.Length - 1].ToString(CultureInfo.InvariantCulture);
            }

            return value;
        }

        /// <summary>
        /// Measures the green tile and stores the device spectra as custom references for the
        /// device's current aperture and each returned mode. Before measuring, it requires a
        /// reflectance mode, UV filter Included, a successful InitInstrument, a known aperture, and
        /// a lens diameter equal to the aperture unless the lens is Auto. It also requires a
        /// calibrated device and user confirmation. There is no licence check.
        /// </summary>
        public void CreateCustomGreenTileReference()
        {
            if (!CurrentMeasurementMode().IsAReflectanceMode)
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.PleaseSetInstrumentInReflectanceMode,
                    SpectroLiteralsResx.ERROR);
                return;
            }

            if (!CurrentUvFilter().Equals(UvFilter.Included))
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.PleaseSetInstrumentToUvFilterOff,
                    SpectroLiteralsResx.ERROR);
                return;
            }

            string errorMsg;
            if (!InitInstrument(out errorMsg))
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(errorMsg,
                    SpectroLiteralsResx.ERROR);
                return;
            }

            var aperturePlate = AperturePlate.FromXdsCode(GetDeviceAperture());
            if (aperturePlate == null)
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CANNOT_PERFORM_MEASUREMENT,
                    SpectroLiteralsResx.ERROR);
                this.logger.LogError("cannot get device aperture");
                return;
            }

            if (CurrentLensPosition() != LensPosition.Auto)
            {
                if (!aperturePlate.Diameter.Equals(CurrentLensPosition().Diameter))
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(
                        TextRes.PleaseSetLensPositionAndApertureToTheSameValue,
                        SpectroLiteralsResx.ERROR);
                    return;
                }
            }

            if (DoesDeviceNeedCalibration() || NeedsCalibration)
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.PleaseCalibrateInstrument,
                    SpectroLiteralsResx.ERROR);
                return;
            }

            if (this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                    TextRes.PositionInstrumentGreenCalibrationTileAndClickOk,
                    TextRes.CustomGreenTileReference) == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                this.spectroMessageBoxHelper.InformationWithCaption(TextRes.OperationAborted,
                    SpectroLiteralsResx.Information);
                return;
            }

            // Same lock order as Measure. Unlike Measure, the spectra are neither converted nor
            // passed to AddSpectrum; they stay in the device default format, which is why each
            // length is checked against that format's ValuesCount.
            lock (this.measurementLock)
            {
                lock (this.XdsSpectroLock)
                {
                    if (!this.XdsSpectro.Measure())
                    {
                        PrintError();
                        this.logger.LogError(" cannot perform measurement");
                        return;
                    }

                    Dictionary<MeasurementMode, double[]> measures = GetMeasurements();
                    if (measures == null)
                    {
                        this.spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CANNOT_PERFORM_MEASUREMENT,
                            SpectroLiteralsResx.ERROR);
                        this.logger.LogError(" measures is null");
                        return;
                    }

                    if (!measures.Any())
                    {
                        this.spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CANNOT_PERFORM_MEASUREMENT,
                            SpectroLiteralsResx.ERROR);
                        this.logger.LogError(" measures count is wrong {0} (measurement mode={1})", measures.Count,
                            CurrentMeasurementMode());
                        return;
                    }

                    // Each mode is stored and confirmed separately, so if a later spectrum has the
                    // wrong length, the earlier ones remain stored.
                    foreach (var measure in measures)
                    {
                        var measurementMode = measure.Key;
                        var spectrum = measure.Value;

                        var expectedLength = this.XdsSpectro.DeviceDefaultSpectrumFormat().ValuesCount;
                        var actualLength = spectrum.Length;
                        if (actualLength != expectedLength)
                        {
                            this.spectroMessageBoxHelper.ErrorWithCaption(
                                SpectroLiteralsResx.CANNOT_PERFORM_MEASUREMENT,
                                SpectroLiteralsResx.ERROR);
                            this.logger.LogError(" wrong spectrum format (length {0}) for measurement mode ({1}) (expected length({2})",
                                actualLength, measurementMode, expectedLength);
                            return;
                        }

                        SetReferenceGreenDataToConfigurationDs(measurementMode, aperturePlate, spectrum);
                        this.spectroMessageBoxHelper.InformationWithCaption(
                            string.Format(TextRes.CustomGreenTileReferenceSuccessfullyCreatedForMeasurementMode0AndAperture1,
                                measurementMode, aperturePlate), SpectroLiteralsResx.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Cancelling leaves the references in place. Otherwise the configuration's custom
        /// references are cleared, and validation then falls back to device references.
        /// </summary>
        public void ClearAllCustomGreenTileReferences()
        {
            if (this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                    TextRes.RemoveCustomGreenTileReferences,
                    TextRes.CustomGreenTileReference) == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                return;
            }

            ClearGreenTileReferencesOfConfigurationDs();
            this.spectroMessageBoxHelper.InformationWithCaption(
                TextRes.CustomGreenTileReferencesRemovedSuccessfully, SpectroLiteralsResx.Information);
        }

        /// <summary>
        /// Green calibration step, run while the caller holds XdsSpectroLock. It measures the tile,
        /// loads references for the device's current mode and aperture, and requires both sets to
        /// be non-empty and of equal size. Every mode is evaluated even after one fails, so the
        /// message has one "mode:\t&lt;label&gt; = 1.23" line per mode. Success means no DeltaE
        /// exceeds CurrentGreenTileVerificationMaxDeltaE, so a value equal to the limit still
        /// passes.
        /// </summary>
        private bool PerformGreenTileValidation(out string message)
        {
            if (this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                    TextRes.PositionInstrumentGreenCalibrationTileAndClickOk,
                    SpectroLiteralsResx.Calibration) == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                message = TextRes.OperationAborted;
                return false;
            }

            if (!this.XdsSpectro.Measure())
            {
                this.XdsSpectro.GetFullErrorMessage(out message);
                this.logger.LogError(" cannot perform measurement");
                return false;
            }

            Dictionary<MeasurementMode, double[]> measures =
                GetMeasurements();
            Dictionary<MeasurementMode, double[]> referenceGreenData =
                GetReferenceGreenDataCorrespondingToCurrentConfiguration();

            if (measures == null || !measures.Any())
            {
                this.logger.LogError(" measures null or empty");
                message = TextRes.CalibrationFailed;
                return false;
            }

            if (referenceGreenData == null || !referenceGreenData.Any())
            {
                this.logger.LogError(" referenceGreenData null or empty");
                message = TextRes.CalibrationFailed;
                return false;
            }

            if (measures.Count != referenceGreenData.Count)
            {
                this.logger.LogError(" wrong spectra size: measures {0} != referenceGreenData {1}",
                    measures.Count, referenceGreenData.Count);
                message = TextRes.CalibrationFailed;
                return false;
            }

            var success = true;

            var sb = new StringBuilder();

            foreach (var measure in measures)
            {
                var measurementMode = measure.Key;
                var referenceSpectrum = referenceGreenData[measurementMode];

                // A null entry comes from GetReferenceGreenDataCorrespondingTo when the device
                // returned no reference data.
                if (referenceSpectrum == null)
                {
                    this.logger.LogError(" reference spectrum is null for {0}", measurementMode);
                    message = TextRes.CalibrationFailed;
                    return false;
                }

                var measuredSpectrum = measure.Value;
                var deltaE = ComputeDeltaE(referenceSpectrum, measuredSpectrum);

                if (deltaE > CurrentGreenTileVerificationMaxDeltaE())
                {
                    success = false;
                }

                sb.AppendLine(measurementMode + ":\t" +
                              SpectroLiteralsResx.Delta_dE + " = " + deltaE.ToString("0.00"));
            }

            message = success
                ? TextRes.GreenTileVerificationSuccessful + Environment.NewLine + sb
                : TextRes.GreenTileVerificationFailed + Environment.NewLine + sb;

            return success;
        }

        /// <summary>
        /// Reads the aperture and mode back from the device. SciSce is split into Sci and Sce
        /// entries to match the keys of GetMeasurements. Values may be null, which
        /// PerformGreenTileValidation reports later. An unknown aperture shows an error box, while
        /// an unknown mode is only logged.
        /// </summary>
        private Dictionary<MeasurementMode, double[]> GetReferenceGreenDataCorrespondingToCurrentConfiguration()
        {
            var aperturePlate = AperturePlate.FromXdsCode(GetDeviceAperture());
            if (aperturePlate == null)
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CANNOT_PERFORM_MEASUREMENT,
                    SpectroLiteralsResx.ERROR);
                this.logger.LogError(" cannot get aperture");
                return null;
            }

            var currentMode = MeasurementMode.FromXdsCode(GetDeviceMeasurementMode());
            if (currentMode == null)
            {
                this.logger.LogError(" cannot get measurementMode");
                return null;
            }

            var referenceData = new Dictionary<MeasurementMode, double[]>();

            if (currentMode == MeasurementMode.SciSce)
            {
                referenceData[MeasurementMode.Sci] =
                    GetReferenceGreenDataCorrespondingTo(MeasurementMode.Sci, aperturePlate);
                referenceData[MeasurementMode.Sce] =
                    GetReferenceGreenDataCorrespondingTo(MeasurementMode.Sce, aperturePlate);
            }
            else
            {
                referenceData[currentMode] =
                    GetReferenceGreenDataCorrespondingTo(currentMode, aperturePlate);
            }

            return referenceData;
        }

        /// <summary>
        /// A custom reference from the configuration is parsed and returned unscaled. Otherwise the
        /// device reference for the TwentyFive aperture is used, whatever aperture was passed, and
        /// each value is divided by 100; for example, 45 becomes 0.45. SciSce is rejected because
        /// references are kept per single mode.
        /// </summary>
        private double[] GetReferenceGreenDataCorrespondingTo(MeasurementMode measurementMode,
            AperturePlate aperturePlate)
        {
            if (measurementMode == MeasurementMode.SciSce)
            {
                throw new ArgumentException("invalid argument", "MeasurementMode");
            }

            var data = GetReferenceGreenDataFromConfigurationDs(measurementMode, aperturePlate);
            if (!string.IsNullOrEmpty(data))
            {
                this.logger.LogDebug(
                    "found user referenceGreenTile spectrum for measurement mode {0} and aperture plate {1}",
                    measurementMode, aperturePlate);
                return this.XdsSpectro.ListOfDoubleValues(data);
            }

            var aperturePlateToUse = AperturePlate.TwentyFive;
            this.logger.LogDebug(
                "get referenceGreenTile from device for measurement mode {0} and aperture plate {1} use it",
                measurementMode, aperturePlateToUse);
            Dictionary<MeasurementMode, double[]> referenceGreenData =
                this.XdsSpectro.GetCurrentReferenceGreenData(aperturePlateToUse.Id, measurementMode);
            if (referenceGreenData == null)
            {
                return null;
            }

            return referenceGreenData[measurementMode].Select(x => x / 100).ToArray();
        }

        /// <summary>
        /// Converts both spectra from the device default format to R3801036 and compares them in
        /// CIELAB under D65 and the 10 degree observer, returning DeltaE from DeltaLabCH. When the
        /// current UV filter has a valid cutoff, CutSpectrum is first applied to the reference
        /// spectrum only; the measured spectrum is passed as is.
        /// </summary>
        private double ComputeDeltaE(double[] referenceSpectrum, double[] measuredSpectrum)
        {
            var newSpectrumFormat = SpectrumFormat.R3801036;
            var spectrumFormat = this.XdsSpectro.DeviceDefaultSpectrumFormat();

            if (CurrentUvFilter().HasValidWavelengthCutoffValue())
            {
                SpectrumHelper.CutSpectrum(referenceSpectrum, spectrumFormat, CurrentUvFilter().Cutoff);
            }

            var illuminant = StdIlluminant.D65;
            var observer = StdObserver.TenDegree;

            IColorCoordLabCh colorCoordinateLabCh1 = ColorCoordinateCalculator.LabChFromSpectrum(
                SpectrumHelper.ConvertSpectrumFormat(referenceSpectrum, spectrumFormat, newSpectrumFormat),
                illuminant,
                observer, BandpassCorrectedState.ReflectanceFactor);

            IColorCoordLabCh colorCoordinateLabCh2 = ColorCoordinateCalculator.LabChFromSpectrum(
                SpectrumHelper.ConvertSpectrumFormat(measuredSpectrum, spectrumFormat, newSpectrumFormat),
                illuminant,
                observer, BandpassCorrectedState.ReflectanceFactor);

            IDeltaELabCHResult deltaLabChResult =
                ColorDifferenceCalculator.DeltaLabCH(colorCoordinateLabCh1, colorCoordinateLabCh2);

            this.logger.LogDebug("Computed colorDifference = {0}, MaxDeltaE = {1}", deltaLabChResult.DeltaE,
                CurrentGreenTileVerificationMaxDeltaE());

            return deltaLabChResult.DeltaE;
        }

        /// <summary>
        /// Disabled returns success without touching the device, so the option is written only for
        /// other modes. Unlike the other options, this option name does not depend on the
        /// instrument type.
        /// </summary>
        private bool SetNetProfilerMode(NetProfilerMode netProfilerMode, out string message)
        {
            message = string.Empty;

            if (netProfilerMode.Equals(NetProfilerMode.Disabled))
            {
                return true;
            }

            var value = netProfilerMode.XdsCode;
            var option = NetProfilerMode.CorrespondingXdsOptionName();

            lock (this.XdsSpectroLock)
            {
                if (this.XdsSpectro.SetOptionIfNotAlreadySet(option, value))
                {
                    return true;
                }

                message = string.Format(TextRes.CannotSetNetProfilerModeTo_0, netProfilerMode);
                return false;
            }
        }


        /// <summary>
        /// Inverse of IsUsageAllowed. When usage is denied, it shows the licence error unless
        /// suppressed and returns true so that callers stop at once.
        /// </summary>
        private bool IsUsageNotAllowed(bool suppressMessageBoxes = false)
        {
            if (IsUsageAllowed())
            {
                return false;
            }

            if (!suppressMessageBoxes)
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.LicenseNotAvailable,
                    SpectroLiteralsResx.ERROR);
            }

            return true;
        }
    }
}
