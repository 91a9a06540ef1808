/*
 * Drives a USB HID spectrometer through an M3ApDevice and feeds its readings into the shared
 * spectrum object and the sample history. At construction it loads or creates the configuration,
 * and CheckConnection later records the instrument's serial number in it. Readings come either
 * from Measure on demand or from a poll timer that ticks every 200 ms after InitLocalTrigger.
 * Calibrate runs a black step and then a white step, each confirmed by the user, and stores the
 * calibration time in the configuration. Standards and samples move between SampleBO rows and the
 * device: spectra are resampled to R4001031 and multiplied by 100 on upload, and divided by 100 on
 * download.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Biz.Datasets;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Synchronization;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Legacy;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using TelbeTro;
using TelbeTro.Tuples;
using Selratia.Framework.Usb;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Computation.SpectrumCalc;
using System.Linq;
using Selratia.Framework.Extensions;

using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;

namespace SelreRelMsezCfezBase
{
    /// <summary>
    /// Abstract base for MsezCfez drivers. Subclasses supply how the configuration DataSet is
    /// stored, its settings control, and where the serial number and calibration time are kept.
    /// This class holds the fixed instrument description given to the constructor and does all the
    /// traffic with the device.
    /// </summary>
    public abstract class MsezCfezDriverBase : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        private readonly InstrumentType instrumentType;
        private readonly ISpectrometerLogger logger;
        private readonly UsbHidDeviceId deviceId;
        private readonly string imageFileName;
        private readonly string aperture;
        private readonly SpectrumFormat spectrumFormat;
        private readonly GeometryType geometryType;
        private readonly M3ApInstrumentType m3ApInstrumentType;
        private readonly M3ApInstrumentFlavor m3ApInstrumentFlavor;
        /// <summary>
        /// Runtime type of the concrete subclass, captured at the end of the constructor and passed
        /// to Device.GetImage when InstrumentImage is first read.
        /// </summary>
        private readonly Type classType;
        protected readonly ISpectroMessageBoxHelper SpectroMessageBoxHelper;
        /// <summary>
        /// Serial number returned by the last successful CheckConnection. It is empty before any
        /// check and is set back to empty when a check fails.
        /// </summary>
        private string serialNumber=string.Empty;
        private Image instrumentImage;
        private readonly SpectrumOriginType spectrumOriginType;
        /// <summary>
        /// Serializes device access between InitLocalTrigger and poll ticks. The tick handler only
        /// tries to take it, so a tick that finds it held is dropped rather than queued.
        /// </summary>
        private readonly LockObject measurementLock = new LockObject();
        private readonly int cutoff;
        private readonly string originInfo;
        private readonly SpecularType specularType;
        private readonly SpectrumType spectrumType;
        private readonly string xUnit;
        private readonly string yUnit;
        /// <summary>
        /// Upload limits. maxNumberOfStandardsOnDevice also sets how many standard slots
        /// DownloadStandards probes, and maxNumberOfSamplesOnDevice is reported as the
        /// download-samples capability.
        /// </summary>
        private readonly int maxNumberOfStandardsOnDevice;
        private readonly int maxNumberOfSamplesOnDevice;
        /// <summary>
        /// Active poll timer while local triggering runs, and null otherwise. OnPollTimer compares
        /// its sender against this field to tell the current timer from one that has already been
        /// stopped.
        /// </summary>
        private System.Timers.Timer pollTimer;

        private const int PollTimerInterval = 200;
        
        protected MsezCfezDriverBase(IObjectFactory objectFactory, InstrumentType instrumentType, UsbHidDeviceId deviceId, string aperture, SpectrumFormat spectrumFormat, GeometryType geometryType, SpectrumOriginType spectrumOriginType, int cutoff, string originInfo, SpecularType specularType, SpectrumType spectrumType, string xUnit, string yUnit, int maxNumberOfStandardsOnDevice, int maxNumberOfSamplesOnDevice, string imageFileName, M3ApInstrumentType m3ApInstrumentType, M3ApInstrumentFlavor m3ApInstrumentFlavor)
            : base(objectFactory)
        {
            // The message box helper and the logger both come from the factory, and the logger is
            // tagged with the instrument id before anything else uses it.
            SpectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(instrumentType.InstrumentId);
            this.instrumentType = instrumentType;
            this.deviceId = deviceId;
            this.aperture = aperture;
            this.spectrumFormat = spectrumFormat;
            this.geometryType = geometryType;
            this.spectrumOriginType = spectrumOriginType;
            this.cutoff = cutoff;
            this.originInfo = originInfo;
            this.specularType = specularType;
            this.spectrumType = spectrumType;
            this.xUnit = xUnit;
            this.yUnit = yUnit;
            this.maxNumberOfStandardsOnDevice = maxNumberOfStandardsOnDevice;
            this.maxNumberOfSamplesOnDevice = maxNumberOfSamplesOnDevice;
            this.imageFileName = imageFileName;
            this.m3ApInstrumentType = m3ApInstrumentType;
            this.m3ApInstrumentFlavor = m3ApInstrumentFlavor;
            // InitDriver calls the abstract configuration methods from this base constructor,
            // before the subclass constructor body runs, so those overrides cannot rely on fields
            // that body sets.
            InitDriver();
            classType = GetType();
        }

        /// <summary>
        /// Finalizer runs the same cleanup as Dispose: it stops the poll timer and disposes the
        /// device.
        /// </summary>
        ~MsezCfezDriverBase()
        {
            Dispose();
        }

        private M3ApDevice pDevice;

        /// <summary>
        /// Creates the M3ApDevice on first access and reuses it afterwards. Dispose sets the
        /// backing field to null, so the next access after a dispose builds a new device.
        /// </summary>
        private M3ApDevice Device
        {
            get
            {
                if (pDevice != null)
                {
                    return pDevice;
                }

                // Built only from constructor fields, so a recreated device gets the same settings
                // as the first one.
                pDevice = new M3ApDevice(logger, instrumentType, spectrumFormat, deviceId, m3ApInstrumentType, m3ApInstrumentFlavor);
                return pDevice;
            }
        }

        /// <summary>
        /// Configuration hooks for subclasses. InitDriver uses the file, default and row-check
        /// methods. CheckConnection writes the serial number, Calibrate writes the calibration
        /// time, and NeedsCalibration reads the interval and the last calibration time.
        /// </summary>
        protected abstract void CreateAndSetDefaultConfiguration();
        protected abstract DataSet GetOrCreateConfig();
        protected abstract void SetConfig(DataSet ds);
        protected abstract bool IsConfigurationRowNotCorrectlyInitialized();
        protected abstract void ReadAndSetConfigFromFile(string configFileName);
        protected abstract string GetInstrumentSerialNumberFromConfig();
        protected abstract DateTime GetLastCalibrationDateTimeInUtc();
        protected abstract int GetCalibrationIntervalFromConfig();
        protected abstract ConfigurationControlBase GetNewConfigurationControl();
        protected abstract void WriteSerialNumberToConfig(string serialNumber);
        protected abstract void WriteLastCalibrationDateInUtcToConfig(DateTime lastCalibrationDateInUtc);

        #region ISpectroDriverV2 Members

        /// <summary>
        /// Every read goes to the subclass, which may create the configuration on demand, and the
        /// setter passes the DataSet to SetConfig.
        /// </summary>
        public DataSet ConfigurationDS
        {
            get => GetOrCreateConfig();
            set => SetConfig(value);
        }

        /// <summary>
        /// Each read builds a fresh control through the subclass.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => GetNewConfigurationControl();

        /// <summary>
        /// Loads this driver's configuration file if it exists and otherwise creates a default one.
        /// It then falls back to the default again if the subclass reports a badly initialized row
        /// or if that check throws, so a partial or corrupt file ends in default settings.
        /// </summary>
        private void InitDriver()
        {
            // Check if configuration file exists
            var configFileFullName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(configFileFullName))
            {
                ReadAndSetConfigFromFile(configFileFullName);
            }
            else
            {
                CreateAndSetDefaultConfiguration();
            }

            // The check runs after either branch, and an exception from it is handled the same way
            // as a bad row.
            try
            {
                if (IsConfigurationRowNotCorrectlyInitialized())
                {
                    CreateAndSetDefaultConfiguration();
                }
            }
            catch (Exception)
            {
                CreateAndSetDefaultConfiguration();
            }

            // The driver starts out not initialized, and Dispose resets this flag as well. The
            // conditions row is then built from the serial number stored in the configuration.
            IsInitialized = false;
            InitSpectrumConditions();
        }

        /// <summary>
        /// Rebuilds the conditions table with a single row that carries the configured serial
        /// number. CheckConnection calls this after writing a new serial, so the row matches the
        /// connected instrument.
        /// </summary>
        protected void InitSpectrumConditions()
        {
            SpectrumConditionsBo.Clear();
            AddNewSpectrumConditionsRow(GetInstrumentSerialNumberFromConfig(), SpectrumConditionsBo);
        }

        /// <summary>
        /// Adds a conditions row made from the constructor's fixed instrument description and a new
        /// sequential GUID. Both overloads fill in identical values and differ only in which typed
        /// DataSet table receives the row.
        /// </summary>
        private SpectrumConditionsDS.SpectrumConditionsRow AddNewSpectrumConditionsRow(string instrumentSerialNumber, SpectrumConditionsBO spectrumConditionsBo)
        {
            return spectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                                SequentialGuidCreator.NewGuid(),
                                spectrumType.Type,
                                geometryType.Code,
                                specularType.SpecularTypeCode,
                                spectrumFormat.FirstValue,
                                spectrumFormat.Step,
                                spectrumFormat.ValuesCount,
                                xUnit,
                                yUnit,
                                spectrumOriginType,
                                instrumentType.InstrumentSupplier,
                                instrumentType.InstrumentId,
                                instrumentSerialNumber,
                                originInfo,
                                aperture,
                                cutoff,
                                2);
        }

        /// <summary>
        /// Same row values as the overload above, but added to a SpectrumBO's own conditions table.
        /// The download methods use it so that each downloaded spectrum carries its own conditions
        /// row.
        /// </summary>
        private SpectrumDS.SpectrumConditionsRow AddNewSpectrumConditionsRow(string instrumentSerialNumber, SpectrumBO spectrumBo)
        {
            return spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(
                                SequentialGuidCreator.NewGuid(),
                                spectrumType.Type,
                                geometryType.Code,
                                specularType.SpecularTypeCode,
                                spectrumFormat.FirstValue,
                                spectrumFormat.Step,
                                spectrumFormat.ValuesCount,
                                xUnit,
                                yUnit,
                                spectrumOriginType,
                                instrumentType.InstrumentSupplier,
                                instrumentType.InstrumentId,
                                instrumentSerialNumber,
                                originInfo,
                                aperture,
                                cutoff,
                                2);
        }

        /// <summary>
        /// Starts polling mode. It checks the connection and shows the failure text here if the
        /// check fails, then clears the measurements held on the device so old readings are not
        /// picked up. Finally it starts a fresh timer and switches the device to its remote
        /// display. Returns false only when the connection check fails.
        /// </summary>
        public bool InitLocalTrigger()
        {
            if (!CheckConnection(out var message, true))
            {
                SpectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
                return false;
            }

            // Clearing under the lock keeps it from overlapping a poll tick that is reading the
            // device.
            lock (measurementLock)
            {
                Device.ClearLocalMeasurements();
            }

            // Any earlier timer is released and disposed by StopLocalTrigger, as a stop does. Calling
            // this method twice therefore never leaves two timers feeding the same handler.
            StopLocalTrigger();

            // The timer starts disabled and is enabled only after its handler is attached. Its
            // Elapsed event is raised on a thread pool thread, not on the UI thread.
            pollTimer = new System.Timers.Timer();

            pollTimer.Interval = 200;
            pollTimer.Elapsed += OnPollTimer;
            pollTimer.Enabled = true;

            Device.SetRemoteDisplay();

            return true;
        }

        /// <summary>
        /// Runs on every tick. While reading, it disables the timer that raised the tick and
        /// re-enables it in finally, so a slow device read does not pile up ticks. A null reading
        /// or null spectral data means there is nothing new, and nothing is added.
        /// </summary>
        private void OnPollTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (Monitor.TryEnter(measurementLock))
            {
                try
                {
                    // Pauses the timer only if it is still the current one. A tick from a timer
                    // already detached by StopLocalTrigger does not touch it.
                    if (ReferenceEquals(pollTimer, sender))
                    {
                        ((System.Timers.Timer)sender).Enabled = false;
                    }
                    var spectrum = Device.ReadLatestData()?.SpectralData;
                    if (spectrum == null)
                    {
                        return;
                    }
                    AddSpectrum(spectrum);
                }
                finally
                {
                    // After StopLocalTrigger, pollTimer is null or points to a newer timer, so a
                    // stopped timer is not switched back on here.
                    if (ReferenceEquals(pollTimer, sender))
                    {
                        ((System.Timers.Timer)sender).Enabled = true;
                    }
                    Monitor.Exit(measurementLock);
                }
                
            }
        }

        /// <summary>
        /// Clears the field before disabling, detaching and disposing the timer, so a tick already
        /// in progress no longer matches pollTimer and leaves this timer off. Does nothing when no
        /// timer exists.
        /// </summary>
        public override void StopLocalTrigger()
        {
            var timer = pollTimer;
            pollTimer = null;
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Elapsed -= OnPollTimer;
                timer.Dispose();
            }
        }

        /// <summary>
        /// Returns true in every case.
        /// </summary>
        public bool IsLocalTrigger()
        {
            return true;
        }

        /// <summary>
        /// Takes one measurement on demand. It shows an error and returns false if the USB device
        /// is not connected or the device reports failure. On success the spectrum takes the same
        /// AddSpectrum path as a polled reading.
        /// </summary>
        public bool Measure()
        {
            if (!Device.IsUsbDeviceConnected())
            {
                SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.NOT_CONNECTED, SpectroLiteralsResx.ERROR);
                return false;
            }

            var (isSuccess, measurement) = Device.Measure();
            if (!isSuccess)
            {
                // The failure text is the measurement's error description, or "<?>" when the
                // measurement or its errors are null.
                var message = measurement?.Errors?.Description() ?? "<?>";
                SpectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);

                return false;
            }

            var spectrum = measurement.SpectralData;
            AddSpectrum(spectrum);

            return true;
        }

        /// <summary>
        /// Shared path for manual and polled readings. It copies the driver's conditions into
        /// SpectrumBo, adds the values, and records SpectrumBo in the sample history, with begin
        /// and end status events around these steps. When called from a poll tick, these events are
        /// raised on the timer's thread.
        /// </summary>
        private void AddSpectrum(double[] spectrum)
        {
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BeginAddSpectrumToSampleHistory);
            CopySpectrumConditionsToSpectrum(SpectrumBo);
            SpectrumBo.AddSpectrum(spectrum);
            SampleHistory.Instance.Add(SpectrumBo);
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EndAddSpectrumToSampleHistory);
        }

        /// <summary>
        /// True once more than the configured number of hours has passed since the last
        /// calibration. Example: a last calibration at 08:00 UTC with an interval of 8 gives false
        /// at exactly 16:00 UTC, because the comparison is strict, and true after that.
        /// </summary>
        public bool NeedsCalibration
        {
            get
            {
                var calibrationInterval = GetCalibrationIntervalFromConfig();
                var now = DateTime.UtcNow;
                var result = GetLastCalibrationDateTimeInUtc().AddHours(calibrationInterval) < now;
                return result;
            }
        }
        /// <summary>
        /// Two-step calibration after a connection check: the user confirms a black (zero) step and
        /// then a white step, and cancelling either one shows an abort message and stops. The
        /// calibration time is written only after both steps succeed, so a failed or aborted run
        /// leaves NeedsCalibration unchanged.
        /// </summary>
        public void Calibrate()
        {
            if (!Device.IsUsbDeviceConnected())
            {
                SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.NOT_CONNECTED, SpectroLiteralsResx.ERROR);
                return;
            }
            if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.PerformZeroCalibration, TextRes.Calibration) == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                SpectroMessageBoxHelper.InformationWithCaption(TextRes.CalibrationAborted, SpectroLiteralsResx.Information);
                return;
            }

            // Lets the UI process pending messages after the dialog closes, before the blocking
            // device call.
            Application.DoEvents();
            var errorStatus = Device.CalibrateOverBlack();
            // A null status counts as a failure, just like a status that has errors.
            if (errorStatus == null || errorStatus.HasErrors)
            {
                var message = errorStatus?.Description() ?? "<?>";
                SpectroMessageBoxHelper.InformationWithCaption(message, TextRes.CalibrationFailed);
                return;
            }

            if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.PerformWhiteCalibration, TextRes.Calibration) == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                SpectroMessageBoxHelper.InformationWithCaption(TextRes.CalibrationAborted, SpectroLiteralsResx.Information);
                return;
            }

            Application.DoEvents();

            var status = Device.CalibrateOverWhite();
            if (status == null || status.HasErrors)
            {
                // A failed white step is reported as an error, with the device's description
                // appended when there is one.
                SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed + " " + status?.Description(), SpectroLiteralsResx.ERROR);
                return;
            }

            SpectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationComplete, SpectroLiteralsResx.Information);

            WriteLastCalibrationDateInUtcToConfig(DateTime.UtcNow);
        }

        public override string SerialNumber => serialNumber;

        /// <summary>
        /// Asks the device for its connection state. On success the returned value becomes the
        /// serial number and is formatted into the success message. On failure the value itself is
        /// the message and the serial number is cleared.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            var (isSuccess, value) = Device.CheckConnection();

            message = string.Format(TextRes.CheckConnectionSuccessMessage, value);
            var result = isSuccess;
            if (result)
            {
                message = string.Format(TextRes.CheckConnectionSuccessMessage, value);
                serialNumber = value;
            }
            else
            {
                message = value;
                serialNumber = string.Empty;
            }

            // In both cases the serial is written to the configuration and the conditions row is
            // rebuilt, so spectra taken afterwards carry the current serial.
            WriteSerialNumberToConfig(serialNumber);
            InitSpectrumConditions();

            return result;
        }

        /// <summary>
        /// Loaded through the device using the subclass type and the image file name, then cached.
        /// A null result is not cached, so the next read tries again.
        /// </summary>
        public Image InstrumentImage => instrumentImage ?? (instrumentImage = Device.GetImage(classType, imageFileName));

        /// <summary>
        /// Stops polling first and then disposes the device. Both fields end up null, so repeated
        /// calls do no more work and a later Device access builds a new device.
        /// </summary>
        public void Dispose()
        {
            IsInitialized = false;

            StopLocalTrigger();

            pDevice?.Dispose();
            pDevice = null;
        }

        #endregion

        #region ISpectroDriver Members

        /// <summary>
        /// These explicit interface members forward to the DriverBase members of the same names.
        /// </summary>
        string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

        string ISpectroDriver.SupplierName => SupplierName;

        SpectrumBO ISpectroDriver.Spectrum
        {
            get { return Spectrum; }
            set { Spectrum = value; }
        }

        void ISpectroDriver.SaveConfiguration()
        {
            SaveConfiguration();
        }

        Selratia.Biz.Datasets.SpectrumConditionsDS ISpectroDriver.SpectrumConditions => SpectrumConditions;

        event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
        {
            add { MeasureStatus += value; }
            remove { MeasureStatus -= value; }
        }

        #endregion

        #region Device Capabilities

        /// <summary>
        /// Lists the supported features. Where a capability has a parameter, it is the value: 1000
        /// for history, and the subclass's maximum sample count for sample downloads.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            var result = new Dictionary<DeviceCapability, object>();
            result.Add(DeviceCapability.SupportMeasureReflectance, null);
            result.Add(DeviceCapability.SupportHistory, null);
            result.Add(DeviceCapability.SupportMultipleSampleAfterOneMeasurement, null);
            result.Add(DeviceCapability.SupportDownload, null);
            result.Add(DeviceCapability.SupportDownloadHistory, 1000);
            result.Add(DeviceCapability.SupportDownloadSamples, maxNumberOfSamplesOnDevice);
            return result;
        }

        /// <summary>
        /// The device has no folder structure, so this returns null.
        /// </summary>
        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken)
        {
            return null;
        }

        /// <summary>
        /// Dispatches to the reader for the requested kind and throws ArgumentOutOfRangeException
        /// for any other capability. A null result becomes an empty SampleBO, so callers always get
        /// an object, and Lab values and colour previews are computed before returning.
        /// </summary>
        public SampleBO DownloadSamples(DeviceCapability deviceCapability, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken)
        {
            SampleBO sampleBo;
            switch (deviceCapability)
            {
                case DeviceCapability.SupportDownloadStandards:
                    sampleBo = DownloadStandards(name);
                    break;
                case DeviceCapability.SupportDownloadSamples:
                    sampleBo = DownloadSamples(name);
                    break;
                case DeviceCapability.SupportDownloadHistory:
                    sampleBo = DownloadHistory();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(deviceCapability), deviceCapability, @"Unknown DeviceCapability");
            }
            if (sampleBo == null)
            {
                sampleBo = new SampleBO();
            }
            sampleBo.CalculateLabAndColorPreview(false);
            return sampleBo;
        }

        /// <summary>
        /// History comes from the in-memory SampleHistory that AddSpectrum fills, not from the
        /// device.
        /// </summary>
        private SampleBO DownloadHistory()
        {
            return SampleHistory.Instance.SampleBo;
        }

        /// <summary>
        /// Routes to the writer for the requested kind and returns the number of rows written. A
        /// history upload writes nothing and returns 0.
        /// </summary>
        public int UploadSamples(SampleBO sampleBo, DeviceCapability deviceCapability, bool clearBeforeDownload, CancellationToken cancellationToken)
        {
            var count = 0;
            switch (deviceCapability)
            {
                case DeviceCapability.SupportUploadStandards:
                    return UploadStandards(sampleBo, ref count);
                case DeviceCapability.SupportUploadSamples:
                    return UploadSamples(sampleBo, ref count);
                case DeviceCapability.SupportUploadHistory:
                    return count;
                default:
                    throw new ArgumentOutOfRangeException(nameof(deviceCapability), deviceCapability, @"Unknown DeviceCapability");
            }
        }

        /// <summary>
        /// Writes each sample row as a standard into device slots 0, 1, 2… in row order. It shows a
        /// message and returns 0 when the device is disconnected or when there are more rows than
        /// maxNumberOfStandardsOnDevice. Any exception is logged, an upload-failed message is
        /// shown, and 0 is returned, even if some standards were already written.
        /// </summary>
        private int UploadStandards(SampleBO sampleBo, ref int count)
        {
            var result = 0;

            try
            {
                if (!Device.IsUsbDeviceConnected())
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(TextRes.CannotConnect, SpectroLiteralsResx.ERROR);
                    return result;
                }

                if (sampleBo.Sample.Count > maxNumberOfStandardsOnDevice)
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(TextRes.NotEnoughSpace, SpectroLiteralsResx.ERROR);
                    return result;
                }

                var standardIndex = 0;
                foreach (var row in sampleBo.Sample)
                {
                    var sample = new SampleImpl(sampleBo, row);

                    // Picks the sample's measurement that is compatible with this instrument type
                    // and uses its default over-white spectrum.
                    var instrumentSlot = SlotImpl.CreateSlotForInstrumentType(instrumentType);
                    ISpectrumMeas spectrumMeas = sample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(null, instrumentSlot);

                    // The spectrum is resampled to R4001031 and each value is multiplied by 100,
                    // so a reflectance of 0.5 is sent as 50.
                    var poorSpectrumYData400Nm = SpectrumHelper.ConvertSpectrumFormat(spectrumMeas.DefaultOverWhiteSpectrum.YData, spectrumMeas.DefaultOverWhiteSpectrum.SpectrumConditions.SpectrumFormat, Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat.R4001031);

                    var spectralData = new List<float>();

                    foreach (var item in poorSpectrumYData400Nm)
                    {
                        spectralData.Add((float)item * 100);
                    }

                    var shades = new List<MiniScanEzDataView>();

                    // The colour value arrays are zero. The shades list passed here is filled by
                    // the loop below before SetTargetData is called.
                    var productSetup = new M3ApProductSetup(standardIndex,
                                                            sample.Name,
                                                            M3ApStandardType.Physical,
                                                            1,
                                                            false,
                                                            spectralData.ToArray(),
                                                            new float[] { 0f, 0f, 0f },
                                                            new float[] { 0f, 0f, 0f },
                                                            new float[] { 0f, 0f, 0f },
                                                            new float[] { 0f, 0f, 0f },
                                                            0f,
                                                            0f,
                                                            shades);


                    // i counts limits, not views. Every view built from the same limit shares its
                    // index, and the index still advances when a limit adds no view.
                    var i = 0;
                    foreach (var limit in sample.Limits)
                    {
                        var illuminantObserver = limit.IlluminantObserver;
                        // Converts the limit's illuminant name and observer number into the
                        // standard pair that selects the device's illuminant/observer code for
                        // each view.
                        StdIlluminant illuminant = StdIlluminant.FromString(illuminantObserver.Illuminant);
                        StdObserver observer = StdObserver.FromInt(illuminantObserver.Observer);
                        StdIlluminantObserver ill = StdIlluminantObserver.TryFromIllAndObs(illuminant, observer);
                       
                        foreach (var tolAtttrib in LimitAttribute.GetGroupsWithAttributes(limit))
                        {
                            foreach (var attribName in tolAtttrib.ValueFields)
                            {
                                // Only attribute names with a non-zero number add a view. For
                                // example, "uL" maps to -1 and adds one, while an unlisted name
                                // maps to 0 and is skipped.
                                var toleranceNumber = GetToleranceNumberForAttribute(attribName);
                                if (toleranceNumber != 0)
                                {
                                    _ = (double)((DataRow)limit.Sample_LimitsRow)[attribName];
                                    var colorIndex = M3ApColorIndex.None;
                                    var firstMaximum = 1;
                                    var secondMaximum = 1;

                                    shades.Add(new MiniScanEzDataView(
                                        (byte)i,
                                        false,
                                        M3ApDisplayType.SpectralData,
                                        M3ApIllumObs.FromIlluminantObserver(ill.Id),
                                        M3ApColorScale.None,
                                        colorIndex,
                                        M3ApShadeBlocks.Default(),
                                        firstMaximum,
                                        secondMaximum));
                                }
                            }
                        }
                        i++;
                    }

                    // The slot index equals the row's position, counted from 0.
                    Device.SetTargetData(productSetup, standardIndex);

                    standardIndex++;

                    count += 1;
                }
            }
            catch (Exception e)
            {
                logger.LogError(e,@"Exception");

                SpectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed, SpectroLiteralsResx.ERROR);
                return 0;
            }

            return count;
        }

        /// <summary>
        /// Writes samples as datalog records under the product setup currently selected on the
        /// instrument. If reading the instrument status or that setup's data fails, it returns 0
        /// with only a debug log. Each record carries the setup name, the spectrum in percent, the
        /// sample's L, a and b, and D65/10° as illuminant and observer. Exceptions are logged,
        /// shown as an upload failure, and return 0.
        /// </summary>
        private int UploadSamples(SampleBO sampleBo, ref int count)
        {
            var result = 0;

            try
            {
                if (!Device.IsUsbDeviceConnected())
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(TextRes.CannotConnect, SpectroLiteralsResx.ERROR);
                    return result;
                }

                if (sampleBo.Sample.Count > maxNumberOfSamplesOnDevice)
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(TextRes.NotEnoughSpace, SpectroLiteralsResx.ERROR);
                    return result;
                }

                // Get first available index on instrument to store sample
                if (!Device.GetInstrumentStatus(out var mInstrumentStatus))
                {
                    logger.LogDebug("Could not ask device for instrument status.");
                    return result;
                }
                // The index starts at the current setup number, rises by one per row, and is cast
                // to a byte in each record. For example, setup 3 with two rows gives 3 and then 4.
                var sampleIndex = mInstrumentStatus.CurrentProductSetupNumber;

                if (!Device.GetTargetData(sampleIndex, out var productSetup))
                {
                    logger.LogDebug("Could not receive product setup with number '{0}'.", sampleIndex);
                    return result;
                }

                foreach (var row in sampleBo.Sample)
                {
                    var sample = new SampleImpl(sampleBo, row);
                    // The modification date is treated as UTC and converted to local time for the
                    // record's timestamp.
                    var timestamp = TimeZoneInfo.ConvertTime(sample.ModificationDate, TimeZoneInfo.Utc, TimeZoneInfo.Local);

                    var instrumentSlot = SlotImpl.CreateSlotForInstrumentType(instrumentType);
                    ISpectrumMeas spectrumMeas = sample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(null, instrumentSlot);
                    var poorSpectrumYData400Nm = SpectrumHelper.ConvertSpectrumFormat(spectrumMeas.DefaultOverWhiteSpectrum.YData, spectrumMeas.DefaultOverWhiteSpectrum.SpectrumConditions.SpectrumFormat, Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat.R4001031);

                    var spectralData = new List<float>();

                    foreach (var item in poorSpectrumYData400Nm)
                    {
                        spectralData.Add((float)item * 100);
                    }

                    var productSetup2 = new M3ApDatalogRecord(productSetup.SetupName,
                                                            sample.Name,
                                                            (byte)sampleIndex,
                                                            M3ApStandardType.Physical,
                                                            M3ApDisplayType.Absolute,
                                                            1,
                                                            1,
                                                            false,
                                                            timestamp,
                                                            M3ApIllumObs.FromIlluminantObserver(StdIlluminantObserver.D65TenDegree.Id),
                                                            M3ApColorScale.CieLab,
                                                            M3ApColorIndex.None,
                                                            spectralData.ToArray(),
                                                            new float[] { (float)sample.L, (float)sample.a, (float)sample.b },
                                                            new float[] { 0, 0, 0 },
                                                            new float[] { 0, 0, 0 },
                                                            new float[] { 0, 0, 0 },
                                                            0f,
                                                            0f,
                                                            0f,
                                                            0f);

                    Device.SetSampleData(productSetup2);

                    sampleIndex++;

                    count += 1;

                }
            }
            catch (Exception e)
            {
                logger.LogError(e,@"Exception");

                SpectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed, SpectroLiteralsResx.ERROR);
                return 0;
            }

            return count;
        }


        /// <summary>
        /// The device has no target folders, so this returns null.
        /// </summary>
        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default(CancellationToken))
        {
            return null;
        }

        /// <summary>
        /// Reads every datalog record counted in the instrument status into a new SampleBO, and
        /// name is only logged. Disconnection or a failed status read returns the empty SampleBO,
        /// while other exceptions are logged and rethrown.
        /// </summary>
        private SampleBO DownloadSamples(string name)
        {
            logger.LogDebug("Download samples: " + name);

            var sampleBo = new SampleBO();

            try
            {
                if (!Device.IsUsbDeviceConnected())
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(TextRes.CannotConnect, SpectroLiteralsResx.ERROR);
                    return sampleBo;
                }

                // Get number of measurements in device.
                if (!Device.GetInstrumentStatus(out var mInstrumentStatus))
                {
                    logger.LogDebug("Could not retrieve instrument status from device.");
                    return sampleBo;
                }
                // With a count of 0 the loop does not run and the result is empty.
                var numberOfMeasurements = mInstrumentStatus.NumberOfRecordsInDatalog;
                var sampleCount = 0;
                M3ApDatalogRecord measurement=null;

                // Records that cannot be read, or that have no spectral data, are skipped, so rows
                // stay consecutive. For example, if record 1 of records 0 to 2 fails, records 0
                // and 2 become rows 0 and 1.
                for (var i = 0; i < numberOfMeasurements; i++)
                {
                    if (!Device.GetSampleData(i, out measurement))
                    {
                        continue;
                    }

                    if (measurement?.SpectralData == null)
                    {
                        logger.LogDebug("No spectral data found for sample '{0}'.", i);
                        continue;
                    }

                    sampleCount++;

                    var spectrumBo = new SpectrumBO();
                    // Each downloaded spectrum gets its own conditions row for this instrument,
                    // with the serial number taken from the configuration.
                    var row = AddNewSpectrumConditionsRow(GetInstrumentSerialNumberFromConfig(), spectrumBo);

                    // Retrieve values from instrument and convert from percent
                    var tmp = measurement.SpectralData;
                    var valuesArray = new double[tmp.Length];
                    for (var j = 0; j < valuesArray.Length; j++)
                    {
                        // Device values are in percent, so 50 becomes 0.5.
                        valuesArray[j] = tmp[j] / 100.0;
                    }

                    spectrumBo.AddSpectrum(valuesArray, 1, row);

                    var dataLogTimeStamp = measurement.MeasurementDateTime;

                    // The record's sample id becomes the row's name, and its measurement time
                    // becomes both the creation and the modification date.
                    sampleBo.SetOverWhiteSpectrum(spectrumBo, sampleCount - 1);
                    sampleBo.Sample[sampleCount - 1].Name = measurement.SampleId;
                    sampleBo.Sample[sampleCount - 1].CreationDate = dataLogTimeStamp;
                    sampleBo.Sample[sampleCount - 1].ModificationDate = dataLogTimeStamp;
                }
            }
            catch (Exception e)
            {
                logger.LogDebug(e,@"Exception");
                throw;
            }

            return sampleBo;
        }

        /// <summary>
        /// Probes every standard slot from 0 to maxNumberOfStandardsOnDevice - 1, skips slots the
        /// device cannot return, and packs the readable ones into consecutive rows. Disconnection
        /// returns an empty SampleBO, while exceptions are logged and rethrown.
        /// </summary>
        private SampleBO DownloadStandards(string name)
        {
            logger.LogDebug("Download standards: " + name);

            var sampleBo = new SampleBO();

            try
            {
                if (!Device.IsUsbDeviceConnected())
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(TextRes.CannotConnect, SpectroLiteralsResx.ERROR);
                    return sampleBo;
                }

                var arrayIndex = 0;
                for (var i = 0; i < maxNumberOfStandardsOnDevice; i++)
                {
                    if (!Device.GetTargetData(i, out var productSetup))
                    {
                        logger.LogDebug("Could not receive product setup for number '{0}'.", i);
                        continue;
                    }

                    var valuesArray = new double[productSetup.SpectralData.Length];


                    for (var j = 0; j < valuesArray.Length; j++)
                    {
                        // Percent values from the device are converted back to fractions.
                        valuesArray[j] = productSetup.SpectralData[j] / 100.0;
                    }

                    arrayIndex++;
                    var spectrumBo = new SpectrumBO();
                    var row = AddNewSpectrumConditionsRow(GetInstrumentSerialNumberFromConfig(), spectrumBo);

                    spectrumBo.AddSpectrum(valuesArray, 1, row);

                    sampleBo.SetOverWhiteSpectrum(spectrumBo, arrayIndex - 1);
                    sampleBo.Sample[arrayIndex - 1].Name = productSetup.SetupName;
                    // No time is taken from the slot, so both dates are set to the moment of
                    // download.
                    sampleBo.Sample[arrayIndex - 1].CreationDate = DateTime.UtcNow;
                    sampleBo.Sample[arrayIndex - 1].ModificationDate = DateTime.UtcNow;

                    new SampleImpl(sampleBo, sampleBo.Sample[arrayIndex - 1]);
                }
            }
            catch (Exception e)
            {
                logger.LogDebug(e,@"Exception");

                throw;
            }

            return sampleBo;
        }
        /// <summary>
        /// The device has no group folders, so renaming always returns false with an empty name.
        /// </summary>
        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default(CancellationToken))
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        #endregion

        /// <summary>
        /// Maps a limit field name to a negative tolerance code. Lower and upper bound fields of
        /// the same quantity, such as lL and uL, share one code. Zero means the field has no code,
        /// and UploadStandards then adds no view for it.
        /// </summary>
        private int GetToleranceNumberForAttribute(string attribute)
        {
            switch (attribute)
            {
                case "lL":
                case "uL":
                    return -1;


                case "la":
                case "ua":
                    return -2;

                case "lb":
                case "ub":
                    return -3;

                case "lC":
                case "uC":
                    return -4;

                case "lh":
                case "uh":
                    return -5;

                case "lX":
                case "uX":
                    return -9;

                case "lY":
                case "uY":
                    return -10;

                case "lZ":
                case "uZ":
                    return -11;

                case @"dCMC":
                    return -23;

                case @"dE_94":
                    return -24;

                case @"dE_2000":
                    return -25;

                case @"dE_CIELab":
                    return -22;

                case @"dE_Hunter":
                    return -26;

                default:
                    return 0;
            }
        }



        /// <summary>
        /// Removes all standards on the device after a connection check and the user's
        /// confirmation. Cancelling or any exception returns false, and exceptions are only logged,
        /// not shown.
        /// </summary>
        public bool DeleteStandards()
        {
            try
            {
                if (!Device.IsUsbDeviceConnected())
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(TextRes.CannotConnect, SpectroLiteralsResx.ERROR);
                    return false;
                }

                if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(SpectroLiteralsResx.DeleteAllStandardsQuestion, TextRes.Calibration) == SpectroMessageBoxHelperDialogResult.Cancel)
                {
                    return false;
                }

                return Device.DeleteStandards();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Exception");
                return false;
            }
        }

        /// <summary>
        /// Same flow as DeleteStandards, but for the samples stored on the device. The confirmation
        /// dialog uses the Calibration caption here as well.
        /// </summary>
        public bool DeleteSamples()
        {
            try
            {
                if (!Device.IsUsbDeviceConnected())
                {
                    SpectroMessageBoxHelper.ErrorWithCaption(TextRes.CannotConnect, SpectroLiteralsResx.ERROR);
                    return false;
                }

                if (SpectroMessageBoxHelper.OkCancelQuestionWithCaption(SpectroLiteralsResx.DeleteAllSamplesQuestion, TextRes.Calibration) == SpectroMessageBoxHelperDialogResult.Cancel)
                {
                    return false;
                }

                return Device.DeleteSamples();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Exception");
                return false;
            }
        }
    }
}
