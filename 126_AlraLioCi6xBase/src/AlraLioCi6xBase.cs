/*
 * Drives a spectrophotometer through a shared XdsSpectro wrapper. Derived classes supply the usage
 * check, connection method, instrument setup, calibration routine, specular mode and project name,
 * and this base does the connecting, measuring, polling for device-triggered readings, calibrating
 * and moving standards and samples between the device and SampleBO objects. Calls into the wrapper
 * are made under XdsSpectroLock, and measurementLock stops a manual Measure from overlapping a
 * poll-driven read. Readings go from GetReflectionData into SpectrumBo and SampleHistory, and a
 * data-ready event follows. Downloads and uploads use the device's text commands through Execute.
 * InitLocalTrigger starts polling, and DisposeBase stops it and releases the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Computation.SpectrumCalc;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using GalsaTia;
using Timer = System.Timers.Timer;

namespace AlraLioCi6xBase
{
    public abstract class AlraLioCi6xBase : DriverBase
    {
        /// <summary>
        /// Created from the object factory and tagged with the instrument id, so every entry it
        /// writes names this driver.
        /// </summary>
        private readonly ISpectrometerLogger logger;
        
        /// <summary>
        /// A verbatim literal, so this is the six characters backslash-u0020 and not a real space.
        /// Spaces in project names are replaced by this text before names are sent to the device,
        /// and GetFolders turns it back into spaces.
        /// </summary>
        private const string Space = @"\u0020";

        private readonly InstrumentType instrumentType;
        protected readonly XdsSpectro XdsSpectro;

        /// <summary>
        /// Guards the wrapper. C# locks are reentrant, so methods already holding it can call
        /// TryConnect, PrintError or DoesDeviceNeedCalibration, which take it again on the same
        /// thread.
        /// </summary>
        protected readonly object XdsSpectroLock = new object();
        
        /// <summary>
        /// Held by Measure for a whole measurement. OnPollTimer only tries it, so a poll tick that
        /// finds it taken is skipped rather than queued.
        /// </summary>
        private readonly object measurementLock = new object();

        private const int PollTimerInterval = 100; //ms
        /// <summary>
        /// Replaced by CreatePollTimer and set to null by DeleteCurrentPollTimer, which is why
        /// callers use null checks before touching it.
        /// </summary>
        private Timer pollTimer = new Timer();


        /// <summary>
        /// Target format when a stored over-white spectrum has to be converted before upload.
        /// </summary>
        protected readonly SpectrumFormat DefaultSpectrumFormat = SpectrumFormat.R4001031;
        protected readonly ISpectroMessageBoxHelper SpectroMessageBoxHelper;


        /// <summary>
        /// Sets up the logger and message helper first, then builds the wrapper for this instrument
        /// type and library name under the wrapper lock.
        /// </summary>
        protected AlraLioCi6xBase(IObjectFactory objectFactory, InstrumentType instrumentType, string dllName)
            : base(objectFactory)
        {
            ResManager = TextRes.ResourceManager;
            
            this.instrumentType = instrumentType;
            this.logger = objectFactory.Create<ISpectrometerLogger>();
            this.logger.SetDriverId(instrumentType.InstrumentId);

            SpectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            lock (XdsSpectroLock)
            {
                XdsSpectro = new XdsSpectro(objectFactory, instrumentType, dllName);
            }
        }

        /// <summary>
        /// Stops and unhooks the timer before disposing the wrapper, so no new poll starts against
        /// a disposed instance.
        /// </summary>
        protected void DisposeBase()
        {
            DeleteCurrentPollTimer();
            lock (XdsSpectroLock)
            {
                XdsSpectro.Dispose();
            }
        }

        /// <summary>
        /// An aperture of 8 yields "8mm".
        /// </summary>
        protected static string GetApertureString(MeasurementArea measurementArea)
        {
            return measurementArea.Aperture + "mm";
        }

        /// <summary>
        /// Reads the measurement-area option from the device, writes its aperture into the first
        /// conditions row, fills in the serial number only when none is stored yet, and then copies
        /// the conditions into SpectrumBo. If the code returned by the device is not recognised, it
        /// logs, shows an information box and returns before copying, so SpectrumBo keeps its
        /// earlier conditions.
        /// </summary>
        private void UpdateSpectrumConditions()
        {
            string xdsCode;
            lock (XdsSpectroLock)
            {
                xdsCode = XdsSpectro.GetOption(MeasurementArea.CorrespondingXdsOptionName(instrumentType));
            }
            var measurementArea = MeasurementArea.FromXdsCode(xdsCode);
            if (measurementArea == null)
            {
                this.logger.LogError(" measurementArea is null for xdsCode {0}", xdsCode);
                this.SpectroMessageBoxHelper.InformationWithCaption(TextRes.CannotGetApertureSizeFromDevice, SpectroLiteralsResx.Information);
                return;
            }
            SpectrumConditions.SpectrumConditions[0].Aperture = GetApertureString(measurementArea);

            // A null or empty serial is read from the device once. After that the stored value is
            // reused and the device is not asked again.
            if (SpectrumConditionsRow.IsInstrumentSerialNumberNull() || string.IsNullOrEmpty(SpectrumConditionsRow.InstrumentSerialNumber))
            {
                lock (XdsSpectroLock)
                {
                    SpectrumConditionsRow.InstrumentSerialNumber = XdsSpectro.SerialNum;
                }
            }

            CopySpectrumConditionsToSpectrum(SpectrumBo);
        }

        #region BasicDevice methods

        /// <summary>
        /// Returns false with a reason when usage is refused, the connection fails or instrument
        /// setup fails. Otherwise it returns a multi-line report with serial number, calibration
        /// data and every available setting with its current value.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            if (UsageNotAllowed(suppressMessageBoxes))
            {
                message = TextRes.LicenseNotAvailable;
                return false;
            }

            // Held across connect, setup and all reads, so no other caller can use the wrapper
            // while the report is being built.
            lock (XdsSpectroLock)
            {
                if (!TryConnect(suppressMessageBoxes))
                {
                    message = TextRes.CANNOT_CONNECT;
                    return false;
                }

                if (!InitInstrument(out message))
                {
                    return false;
                }

                StringBuilder sb = new StringBuilder("Serial number: ").Append(XdsSpectro.SerialNum).Append(Environment.NewLine)
                                                                       .Append("Calibration standard: ").Append(XdsSpectro.CalibrationStandard).Append(Environment.NewLine)
                                                                       .Append("Calibration status: ").Append(XdsSpectro.CalibrationStatus).Append(Environment.NewLine);
                var settings = XdsSpectro.AvailableSettings;
                foreach (string setting in settings)
                {
                    sb.Append(setting).Append(@": ").Append(XdsSpectro.GetOption(setting)).Append(Environment.NewLine);
                }

                message = sb.ToString();
            }

            return true;
        }
        
        /// <summary>
        /// Loads the native library on demand. The second check catches a LoadDll that did not
        /// succeed. The connection method is set before each attempt, so the value ConnectionMethod
        /// returns at that moment is the one used.
        /// </summary>
        protected bool TryConnect(bool suppressMessageBoxes = false)
        {
            lock (XdsSpectroLock)
            {
                if (!XdsSpectro.IsDllLoaded)
                {
                    XdsSpectro.LoadDll();
                }
                if (!XdsSpectro.IsDllLoaded)
                {
                    return false;
                }
                SetConnectionMethod();

                bool response = XdsSpectro.TryConnect();
                if (!response && !suppressMessageBoxes)
                {
                    this.SpectroMessageBoxHelper.ErrorWithCaption(TextRes.CANNOT_CONNECT, SpectroLiteralsResx.ERROR);
                }
                return response;
            }
        }

        public string[] GetConnectionMethods()
        {
            if (UsageNotAllowed())
            {
                return null;
            }

            lock (XdsSpectroLock)
            {
                // An empty or null reply shows the device's last error and returns null.
                string result = XdsSpectro.GetSettingOptions("Connection_Method");
                if (!string.IsNullOrEmpty(result))
                {
                    return result.Split(';'); //USB;RS232;Network
                }

                PrintError();
                return null;
            }
        }

        private void SetConnectionMethod()
        {
            lock (XdsSpectroLock)
            {
                XdsSpectro.SetOption("Connection_Method", ConnectionMethod());
            }
        }

        /// <summary>
        /// Receives the device's calibration steps and returns the text shown to the user
        /// afterwards.
        /// </summary>
        protected abstract string AutoCalibration(IList<string> steps);

        /// <summary>
        /// Prepares the instrument. It returns false with a message, and callers show that message
        /// or pass it on.
        /// </summary>
        protected abstract bool InitInstrument(out string message);

        /// <summary>
        /// Value written to the device's connection-method option before every connection attempt.
        /// </summary>
        protected abstract string ConnectionMethod();

        #endregion
        
        #region SamplingBasedDevice methods

        /// <summary>
        /// Readings are always started at the instrument, so the host learns of them through
        /// polling.
        /// </summary>
        public bool IsLocalTrigger() => true;

        /// <summary>
        /// Returns false before any timer is created when setup fails, which leaves an existing
        /// timer as it was. On success it replaces any timer and starts polling every 100 ms.
        /// </summary>
        public bool InitLocalTrigger()
        {
            if (UsageNotAllowed()) return false;

            lock (XdsSpectroLock)
            {
                if (!InitInstrument(out var errorMessage))
                {
                    this.SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return false;
                }
                InitSpectrumConditions();
                
                CreatePollTimer();
                pollTimer.Start();
                return true;
            }
        }

        /// <summary>
        /// Deleting the previous timer first keeps OnPollTimer from being subscribed to two live
        /// timers at once.
        /// </summary>
        private void CreatePollTimer()
        {
            DeleteCurrentPollTimer();
            pollTimer = new Timer();
            pollTimer.Interval = PollTimerInterval;
            pollTimer.Elapsed += OnPollTimer;
        }

        private void DeleteCurrentPollTimer()
        {
            if (pollTimer == null) return;
            pollTimer.Stop();
            pollTimer.Elapsed -= OnPollTimer;
            pollTimer.Dispose();
            pollTimer = null;
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread. TryEnter makes the tick give up at once if Measure
        /// or another tick holds the lock. The timer is stopped while reading, so ticks do not
        /// stack up behind a slow read, and it is restarted in finally even if AddSpectrum throws.
        /// Both this path and Measure take measurementLock before XdsSpectroLock.
        /// </summary>
        private void OnPollTimer(object sender, ElapsedEventArgs e)
        {
            if (Monitor.TryEnter(measurementLock))
            {
                try
                {
                    // Null-conditional, because DeleteCurrentPollTimer may have set the field to
                    // null while a tick was already running.
                    pollTimer?.Stop();
                    bool isDataReady;
                    lock (XdsSpectroLock)
                    {
                        isDataReady = XdsSpectro.IsDataReady;
                    }

                    if (isDataReady)
                    {
                        AddSpectrum();
                    }
                }
                finally
                {
                    pollTimer?.Start();
                    Monitor.Exit(measurementLock);
                }
            }
        }

        /// <summary>
        /// Steps run in order: setup, calibration check, conditions, device measurement, then
        /// reading the result. Any failure shows an error box and returns false, and nothing is
        /// added to SpectrumBo.
        /// </summary>
        public bool Measure()
        {
            if (UsageNotAllowed()) return false;

            lock (measurementLock) // do not allow polling during measurement
            {
                lock (XdsSpectroLock)
                {
                    if (!InitInstrument(out var errorMessage))
                    {
                        this.SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                        return false;
                    }
                    if (DoesDeviceNeedCalibration())
                    {
                        this.SpectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationRequired, SpectroLiteralsResx.ERROR);
                        return false;
                    }
                    InitSpectrumConditions();
                    if (XdsSpectro.Measure())
                    {
                        return AddSpectrum();
                    }
                    PrintError();
                    return false;
                }
            }
        }

        /// <summary>
        /// Expects the two sets in key order, SCI at position 0 and SCE at position 1, and adds
        /// them according to the derived class's specular mode. SciSce adds both, as spectrum
        /// indexes 1 and 2, and passes true only with the second. Any other mode throws. Each
        /// success is recorded in SampleHistory and signalled with a data-ready event.
        /// </summary>
        private bool AddSpectrum()
        {
            var measuredSpectra = GetReflectionData();
            // Any count other than two, for example a device that reports only one set, returns
            // false without an event.
            if (measuredSpectra == null || measuredSpectra.Count != 2)
            {
                return false;
            }

            // Runs before the spectra are added, so the aperture and serial number stored with
            // them match the current device state.
            UpdateSpectrumConditions();
            if (CurrentSpecularComponent() == SpecularComponent.Sci)
            {
                SpectrumBo.AddSpectrum(measuredSpectra[0]);
            }
            else if (CurrentSpecularComponent() == SpecularComponent.Sce)
            {
                SpectrumBo.AddSpectrum(measuredSpectra[1]);
            }
            else if (CurrentSpecularComponent() == SpecularComponent.SciSce)
            {
                SpectrumBo.AddSpectrum(measuredSpectra[0], 1, false); // SCI
                SpectrumBo.AddSpectrum(measuredSpectra[1], 2, true); // SCE
            }
            else
            {
                // The whole AddSpectrum call is skipped for an unsupported mode, so no history
                // entry or event follows.
                throw new ArgumentOutOfRangeException(nameof(CurrentSpecularComponent), CurrentSpecularComponent(), SpectroLiteralsResx.ERROR);
            }
            SampleHistory.Instance.Add(SpectrumBo);
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EM_DATA_READY);
            return true;
        }

        /// <summary>
        /// Called before each measurement and after setup in InitLocalTrigger, so each new spectrum
        /// starts from freshly set conditions.
        /// </summary>
        protected abstract void InitSpectrumConditions();

        /// <summary>
        /// When true, every public entry point returns early with an empty or failing result. The
        /// flag asks it to show no message boxes.
        /// </summary>
        protected abstract bool UsageNotAllowed(bool suppressMessageBoxes = false);

        private bool DoesDeviceNeedCalibration()
        {
            lock (XdsSpectroLock)
            {
                return XdsSpectro.NeedsCalibration();
            }
        }

        #endregion

        /// <summary>
        /// Stops with the device's error when the calibration mode is empty. Otherwise the device's
        /// step list goes to AutoCalibration, and the text it returns is always shown as an
        /// information box, whether or not calibration worked.
        /// </summary>
        public void Calibrate() 
        {
            if (UsageNotAllowed()) return;

            lock (XdsSpectroLock)
            {
                if (!InitInstrument(out var errorMessage))
                {
                    this.SpectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return;
                }
                if (string.IsNullOrEmpty(XdsSpectro.CalMode))
                {
                    PrintError();
                    return;
                }

                IList<string> steps = XdsSpectro.CalibrationSteps;
                errorMessage = AutoCalibration(steps);
                this.SpectroMessageBoxHelper.InformationWithCaption(errorMessage, SpectroLiteralsResx.Information);
            }
        }

        /// <summary>
        /// Refused usage gives an empty dictionary with no message. Feature flags carry a null
        /// value, and the transfer capabilities carry 1000.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            IDictionary<DeviceCapability, object> capabilities = new Dictionary<DeviceCapability, object>();
            if (UsageNotAllowed(true))
            {
                return capabilities;
            }
            capabilities.Add(DeviceCapability.SETTINGS, null);
            capabilities.Add(DeviceCapability.LOCAL_MENU, null);
            capabilities.Add(DeviceCapability.AUTO_CALIBRATION, null);
            capabilities.Add(DeviceCapability.STDREF_DATA_CAPACITY, null);

            capabilities.Add(DeviceCapability.UPLOADSTDREF, 1000);
            capabilities.Add(DeviceCapability.DOWNLOADSTDREF, 1000);
            capabilities.Add(DeviceCapability.DOWNLOADSMPL, 1000);
            capabilities.Add(DeviceCapability.DOWNLOADMEASSMPL, 1000);
            return capabilities;
        }

        /// <summary>
        /// Standards and samples both browse the device's project list. Measured samples have no
        /// folder on the device, so they get null, as do all other capabilities.
        /// </summary>
        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            if (UsageNotAllowed()) return null;

            switch (sampleType)
            {
                case DeviceCapability.DOWNLOADSTDREF:
                    return Folders;
                case DeviceCapability.DOWNLOADSMPL:
                    return Folders;
                case DeviceCapability.DOWNLOADMEASSMPL:
                    return null;
            }
            return null;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        /// <summary>
        /// folderId and clearAfterDownload are not used. Measured samples come from SampleHistory,
        /// and unknown capabilities give an empty SampleBO. Lab values and the colour preview are
        /// computed on whichever object is returned.
        /// </summary>
        public SampleBO DownloadSamples(DeviceCapability deviceCapability, Guid folderId, bool clearAfterDownload,
            string name, CancellationToken cancellationToken = default)
        {
            SampleBO sampleBo;
            switch (deviceCapability)
            {
                case DeviceCapability.DOWNLOADSTDREF:
                    sampleBo = DownloadSamples(deviceCapability, name);
                    break;
                case DeviceCapability.DOWNLOADSMPL:
                    sampleBo = DownloadSamples(deviceCapability, name);
                    break;
                case DeviceCapability.DOWNLOADMEASSMPL:
                    sampleBo = SampleHistory.Instance.SampleBo;
                    break;
                default:
                    sampleBo= new SampleBO();
                    break;
            }

            sampleBo.CalculateLabAndColorPreview(false);
            return sampleBo;
        }

        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        /// <summary>
        /// Turns each downloaded entry into a standard sample row named from the device. Its
        /// creation and modification dates come from the first spectrum's timestamp, or the current
        /// time if that entry is null or missing. The spectra go into a new SpectrumBO whose
        /// conditions copy the current row.
        /// </summary>
        private SampleBO DownloadSamples(DeviceCapability deviceCapability, string name)
        {
            // measured samples
            if (deviceCapability == DeviceCapability.DOWNLOADMEASSMPL)
            {
                return SampleHistory.Instance.SampleBo;
            }

            // Null means the connection failed, and the caller gets an empty SampleBO.
            Dictionary<int, Tuple<string, List<DownloadedMeasurementData>>> deviceSamples = DownloadSamplesFromDevice(deviceCapability, name);
            if (deviceSamples == null)
            {
                return new SampleBO();
            }

            var sampleBoReturn = new SampleBO();
            foreach (var keyValuePair in deviceSamples)
            {
                var sampleRow = sampleBoReturn.AddEmptyStandardSampleRow();
                sampleRow.Name = keyValuePair.Value.Item1;
                DateTime creationDate = keyValuePair.Value.Item2.FirstOrDefault()?.CreationDateTime ?? DateTime.Now;
                sampleRow.CreationDate = creationDate;
                sampleRow.ModificationDate = creationDate;

                var spectrumBo= new SpectrumBO();
                SpectrumDS.SpectrumConditionsRow spectrumConditionsRow = spectrumBo.SpectrumConditions.AddSpectrumConditionsRow(SpectrumConditionsRow.SpectrumConditions_OID,
                    SpectrumConditionsRow.Mode,SpectrumConditionsRow.Geometry,SpectrumConditionsRow.Specular,SpectrumConditionsRow.FirstValue,
                    SpectrumConditionsRow.Step,SpectrumConditionsRow.ValuesCount,SpectrumConditionsRow.XUnit,SpectrumConditionsRow.YUnit,
                    SpectrumConditionsRow.Origin,SpectrumConditionsRow.InstrumentSupplier,SpectrumConditionsRow.InstrumentType,
                    SpectrumConditionsRow.InstrumentSerialNumber,SpectrumConditionsRow.OriginInfo,SpectrumConditionsRow.Aperture,
                    SpectrumConditionsRow.CutOff, 2);

                // The index advances past null entries too, so a spectrum's list position fixes
                // its index. In SciSce mode, SCI is 1 and SCE is 2 even if SCI failed to download.
                int index = 1;
                foreach (var spectrumTuple in keyValuePair.Value.Item2)
                {
                    if (spectrumTuple != null)
                    {
                        spectrumBo.AddSpectrum(spectrumTuple.Spectrum, index, spectrumConditionsRow);
                    }
                    index++;
                }
                sampleBoReturn.SetOverWhiteSpectrum(spectrumBo, sampleRow);
            }

            return sampleBoReturn;
        }

        /// <summary>
        /// Works in two passes. The first fetches every name and stores it under a 1-based key. The
        /// second fetches the spectra for each stored key. The result is null only when the
        /// connection fails.
        /// </summary>
        private Dictionary<int, Tuple<string, List<DownloadedMeasurementData>>> DownloadSamplesFromDevice(DeviceCapability deviceCapability, string projectName)
        {
            lock (XdsSpectroLock)
            {
                if (!TryConnect())
                {
                    return null;
                }

                string samplesCountCmd = deviceCapability == DeviceCapability.DOWNLOADSTDREF ? "PROJECT GET NUMSTANDARDS" : "PROJECT GET SAMPLE COUNT";
                string sampleNameCmd = deviceCapability == DeviceCapability.DOWNLOADSTDREF ? "PROJECT GET STANDARDNAME " : "PROJECT GET SAMPLE NAME ";

                // A null project name produces the bare select command with nothing after it.
                XdsSpectro.Execute("PROJECT SELECT " + projectName?.Replace(" ", Space));

                // The parse result is not checked. A reply that is not a number leaves num at 0,
                // so the loops run zero times and an empty dictionary is returned.
                int.TryParse(XdsSpectro.Execute(samplesCountCmd), NumberStyles.Any, CultureInfo.InvariantCulture, out int num);
                // Example: a count of 3 asks for sample names 1, 2, 3 or standard names 0, 1, 2.
                // Either way the entries are stored under keys 1, 2, 3.
                int count = num;
                var deviceSamples = new Dictionary<int, Tuple<string, List<DownloadedMeasurementData>>>(num);

                for (int sampleIndex = 0; sampleIndex < count; sampleIndex++)
                {
                    try
                    {
                        string sampleName;
                        if (deviceCapability == DeviceCapability.DOWNLOADSMPL)     // sample index starts at 1 - 读取单个样本名称,从1开始
                        {
                            sampleName = XdsSpectro.Execute(sampleNameCmd + (sampleIndex + 1));
                            // That exact reply is replaced with the sample's 1-based number, so
                            // the row still gets a readable name.
                            if (sampleName == "<00>")
                            {
                                sampleName = (sampleIndex + 1).ToString();
                            }
                        }
                        else     // standard index starts at 0 - 读取单个样本名称,从0开始
                        {
                            sampleName = XdsSpectro.Execute(sampleNameCmd + sampleIndex);
                        }

                        deviceSamples[sampleIndex + 1] = new Tuple<string, List<DownloadedMeasurementData>>(sampleName, new List<DownloadedMeasurementData>());
                    }
                    catch (Exception)
                    {
                        this.logger.LogDebug("Failed to download Sample No: " + sampleIndex);
                    }
                }

                // SPIN is added unless the mode is SCE only, and SPEX unless it is SCI only.
                // SciSce therefore gives [SPIN, SPEX], the order DownloadSamples relies on for
                // indexes 1 and 2.
                foreach (KeyValuePair<int, Tuple<string, List<DownloadedMeasurementData>>> keyValuePair in deviceSamples)
                {
                    // add SCI spectrum
                    if (CurrentSpecularComponent() != SpecularComponent.Sce)
                    {
                        keyValuePair.Value.Item2.Add(GetSpectrum("SPIN", keyValuePair.Key, deviceCapability));
                    }
                    // add SCE spectrum
                    if (CurrentSpecularComponent() != SpecularComponent.Sci)
                    {
                        keyValuePair.Value.Item2.Add(GetSpectrum("SPEX", keyValuePair.Key, deviceCapability));
                    }
                }

                // Only reached when no exception escapes the loop above.
                XdsSpectro.Disconnect();
                return deviceSamples;
            }
        }

        /// <summary>
        /// Standards are selected by the 1-based key and then read at slot 0. Samples pass the key
        /// straight into the read command. An empty spectrum or timestamp reply is logged and gives
        /// null. A timestamp that does not parse makes DateTime.Parse throw.
        /// </summary>
        private DownloadedMeasurementData GetSpectrum(string spectralSet,int index,DeviceCapability deviceCapability)
        {
            string spectrumStr;
            string spectrumTimeStampStr;
            if (deviceCapability == DeviceCapability.DOWNLOADSTDREF)     // sample index starts at 1
            {
                XdsSpectro.Execute("STANDARD SELECT " + index);
                spectrumStr = XdsSpectro.Execute("STANDARD GET REFL 0 " + spectralSet);
                spectrumTimeStampStr = XdsSpectro.Execute("STANDARD GET TIMESTAMP " + index);
            }
            else if (deviceCapability == DeviceCapability.DOWNLOADSMPL)     // samples index at front application has one more
            {
                spectrumStr = XdsSpectro.Execute("PROJECT GET SAMPLE REFL " + index + " " + spectralSet);
                spectrumTimeStampStr = XdsSpectro.Execute("PROJECT GET SAMPLE TIMESTAMP " + index + " " + spectralSet);
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(deviceCapability), deviceCapability, null);
            }

            if (string.IsNullOrEmpty(spectrumStr))
            {
                this.logger.LogError("cannot get spectrum for index={0} spectralSet={1} (deviceCapability={2})", index, spectralSet, deviceCapability);
                return null;
            }
            if (string.IsNullOrEmpty(spectrumTimeStampStr))
            {
                this.logger.LogError("cannot get time for index={0} spectralSet={1} (deviceCapability={2})", index, spectralSet, deviceCapability);
                return null;
            }

            var yData = GetYData(spectrumStr);
            return new DownloadedMeasurementData(DateTime.Parse(spectrumTimeStampStr, CultureInfo.InvariantCulture), yData);
        }

        /// <summary>
        /// Splits on single spaces and scales percent to fraction. "85.5 90" becomes [0.855, 0.9].
        /// A token that does not parse, including the empty token between two spaces, becomes 0.
        /// </summary>
        private static double[] GetYData(string data)
        {
            List<double> yData = new List<double>();

            String[] yDataStr = data.Split(' ');

            for (int i = 0; i < yDataStr.Length; i++)
            {
                double.TryParse(yDataStr[i], NumberStyles.Any, CultureInfo.InvariantCulture, out var reflectionValue);
                reflectionValue /= 100;
                yData.Add(reflectionValue);
            }
            return yData.ToArray();
        }
        /// <summary>
        /// Always the first row, so SpectrumConditions has to contain at least one row before any
        /// method here reads it.
        /// </summary>
        private SpectrumConditionsDS.SpectrumConditionsRow SpectrumConditionsRow => SpectrumConditions.SpectrumConditions[0];


        /// <summary>
        /// Runs under the wrapper lock and reads the wavelength list only for the debug log. Each
        /// set is mapped by name: SPIN to key 0, SPEX to key 1, and any other name also to 0. A
        /// second set mapping to a key already present makes Dictionary.Add throw. Values are
        /// divided by 100, so 87.5 becomes 0.875.
        /// </summary>
        private List<double[]> GetReflectionData()
        {
            lock (XdsSpectroLock)
            {
                int wlCount = XdsSpectro.WavelengthCount;
                int spectralsetCount = XdsSpectro.SpectralSetCount;

                StringBuilder sbDebug = new StringBuilder("WL ");
                
                for (int i = 0; i < wlCount; i++)
                {
                    int wavelengthValue = XdsSpectro.GetWavelengthValue(i);
                    sbDebug.Append(wavelengthValue.ToString(CultureInfo.InvariantCulture)).Append(" ");
                }

                var returnDict = new Dictionary<int, double[]>(spectralsetCount);

                for (int spectralsetIndex = 0; spectralsetIndex < spectralsetCount; spectralsetIndex++)
                {
                    sbDebug.Append(Environment.NewLine);

                    var spectralData = new double[wlCount];
                    string spectralsetName = XdsSpectro.GetSpectralSetName(spectralsetIndex);

                    int index = 0;
                    switch (spectralsetName)
                    {
                        case "SPIN":
                            index = 0;
                            break;
                        case "SPEX":
                            index = 1;
                            break;
                    }

                    sbDebug.Append(spectralsetName).Append(" ");
                    for (int i = 0; i < wlCount; i++)
                    {
                        float value = XdsSpectro.GetSpectralData(spectralsetIndex, i);
                        spectralData[i] = value / 100f;
                        sbDebug.Append(value);
                    }
                    returnDict.Add(index, spectralData);
                }
                this.logger.LogDebug(sbDebug.ToString());
                // Ordering by key puts SCI before SCE whatever order the device reports the sets
                // in.
                return returnDict.OrderBy(kv => kv.Key).Select(kv => kv.Value).ToList();
            }
        }

        /// <summary>
        /// Handles only standard uploads. It connects, makes sure the current project exists by
        /// creating it if needed, selects it, and then for each sample creates a standard and
        /// writes SPIN, SPEX, the timestamp and a store. It returns the number stored. Any failing
        /// create, select or store returns 0 at once, even if earlier standards were already
        /// stored, and skips the final project store and disconnect.
        /// </summary>
        public int UploadSamples(SampleBO sampleBo, DeviceCapability deviceCapability, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            if (UsageNotAllowed()) return 0;
            if (deviceCapability != DeviceCapability.UPLOADSTDREF) return 0;

            lock (XdsSpectroLock)
            {
                if (!TryConnect())
                {
                    return 0;
                }

                var projects = Projects();
                if (projects == null)
                {
                    return 0;
                }
                // Spaces become the Space text because the device splits project names on spaces.
                // An empty name falls back to a fixed default.
                string currentProject = CurrentProjectName();
                currentProject = currentProject.Replace(" ", Space);
                if (String.IsNullOrEmpty(currentProject))
                {
                    currentProject = "Colibri";
                }

                bool projectNameIsAvailable = false;
                foreach (var project in projects)
                {
                    // At CI64 project names could have been created by user, so we cannot expect standard value
                    if (project == currentProject)
                    {
                        projectNameIsAvailable = true;
                        break;
                    }
                }

                if (!projectNameIsAvailable && string.IsNullOrEmpty(XdsSpectro.Execute("PROJECT NEW " + currentProject)))
                {
                    PrintError();
                    return 0;
                }
                if (string.IsNullOrEmpty(XdsSpectro.Execute("PROJECT SELECT " + currentProject)))
                {
                    PrintError();
                    return 0;
                }

                int standardsNo = 0;
                for (int i = 0; i < sampleBo.Sample.Rows.Count; i++)
                {
                    SampleImpl sampleImpl = new SampleImpl(sampleBo, sampleBo.Sample[i]);
                    // Spaces in the standard name are sent as underscores.
                    if (string.IsNullOrEmpty(XdsSpectro.Execute("STANDARD NEW " + (sampleImpl.Name.Replace(' ', '_')))))
                    {
                        PrintError();
                        return 0;
                    }

                    SlotImpl slot = SlotImpl.CreateSlotForGeometry(GeometryType.GEOMETRY_D8_SCI_SCE.Code);
                    double[] overWhiteReflectanceSci;
                    double[] overWhiteReflectanceSce;
                    // A spectrum matching the D8 SCI/SCE slot supplies its spectra 1 and 2
                    // directly. Otherwise the default over-white spectrum is converted to
                    // DefaultSpectrumFormat and used for both SCI and SCE.
                    var spectrumMeas = sampleImpl.SpectrumMeasCollection.GetCompatibleSpectrumMeas(slot, new SpectrumConditionsImpl(SpectrumConditions));
                    if (spectrumMeas != null)
                    {
                        overWhiteReflectanceSci = spectrumMeas.OverWhiteSpectrum.GetSpectrum(1).YData;
                        overWhiteReflectanceSce = spectrumMeas.OverWhiteSpectrum.GetSpectrum(2).YData;
                    }
                    else
                    {
                        spectrumMeas = sampleImpl.SpectrumMeasCollection.GetCompatibleSpectrumMeas(null, new SpectrumConditionsImpl(SpectrumConditions));
                        overWhiteReflectanceSci = SpectrumHelper.ConvertSpectrumFormat(spectrumMeas.DefaultOverWhiteSpectrum.YData, spectrumMeas.SpectrumConditions.SpectrumFormat, DefaultSpectrumFormat);
                        overWhiteReflectanceSce = SpectrumHelper.ConvertSpectrumFormat(spectrumMeas.DefaultOverWhiteSpectrum.YData, spectrumMeas.SpectrumConditions.SpectrumFormat, DefaultSpectrumFormat);
                    }

                    StringBuilder sciSetCommand = new StringBuilder("STANDARD SET REFL SPIN");
                    StringBuilder sceSetCommand = new StringBuilder("STANDARD SET REFL SPEX");

                    foreach (var value in overWhiteReflectanceSci)
                    {
                        // Sends percentages with four decimals, so 0.8765 is sent as 87.6500, the
                        // reverse of the division by 100 on download.
                        sciSetCommand.Append(" ").Append((100 * value).ToString("N4", CultureInfo.InvariantCulture));
                    }

                    foreach (var value in overWhiteReflectanceSce)
                    {
                        sceSetCommand.Append(" ").Append((100 * value).ToString("N4", CultureInfo.InvariantCulture));
                    }

                    XdsSpectro.Execute(sciSetCommand.ToString());
                    XdsSpectro.Execute(sceSetCommand.ToString());

                    DateTimeOffset dateTimeOffset = sampleImpl.ModificationDate;
                    {
                        // The modification date is sent as whole seconds since the Unix epoch.
                        long unixDateTime = dateTimeOffset.ToUnixTimeSeconds();
                        XdsSpectro.Execute("STANDARD SET TIMESTAMP " + unixDateTime);
                        if (string.IsNullOrEmpty(XdsSpectro.Execute("STANDARD STORE")))
                        {
                            PrintError();
                            return 0;
                        }
                        standardsNo++;
                    }
                }

                XdsSpectro.Execute("PROJECT STORE");
                XdsSpectro.Disconnect();
                return standardsNo;
            }
        }

        #region IBasicSpectrometer implementation

        /// <summary>
        /// Returns empty when usage is refused or a silent connection attempt fails.
        /// </summary>
        public override string SerialNumber
        {
            get
            {
                if (UsageNotAllowed()) return string.Empty;
                lock (XdsSpectroLock)
                {
                    return this.TryConnect(true) ? this.XdsSpectro.SerialNum : string.Empty;
                }
            }
        }
        #endregion

        /// <summary>
        /// Sends the command that switches the instrument's on-screen menu to measuring.
        /// </summary>
        protected void GoToMeasureMenu()
        {
            lock (XdsSpectroLock)
            {
                XdsSpectro.Execute("gui set MEASURE");
            }
        }

        /// <summary>
        /// Connects, reads the project list, then disconnects. A failed connection gives an empty
        /// FolderBO rather than null.
        /// </summary>
        private FolderBO Folders
        {
            get
            {
                lock (XdsSpectroLock)
                {
                    if (!TryConnect())
                    {
                        return new FolderBO();
                    }

                    var folders = GetFolders();
                    XdsSpectro.Disconnect();
                    return folders;
                }
            }
        }

        /// <summary>
        /// Each project name is trimmed and has its Space text turned back into real spaces.
        /// AcceptChanges marks the added rows as unchanged.
        /// </summary>
        private FolderBO GetFolders()
        {
            FolderBO folders = new FolderBO();
            var projectNames = Projects();
            if (projectNames != null)
            {
                foreach (var projectName in projectNames)
                {
                    string folder = projectName.Trim();
                    folder = folder.Replace(Space, " "); // support for names with spaces
                    folders.AddSpectroMeterFolderRow(folder, string.Empty);
                }
            }

            folders.AcceptChanges();
            return folders;
        }

        /// <summary>
        /// Decides which of the SCI and SCE sets are kept on measure and fetched on download.
        /// </summary>
        protected abstract GalsaTia.SpecularComponent CurrentSpecularComponent();

        /// <summary>
        /// The device lists names separated by spaces, which is why spaces inside names travel as
        /// the Space text. It returns null on a failed silent connection, or after showing the
        /// device error on an empty reply.
        /// </summary>
        public string[] Projects()
        {
            lock (XdsSpectroLock)
            {
                if (!TryConnect(true))
                {
                    return null;
                }

                string result = XdsSpectro.Execute("PROJECT GET NAMES");
                if (!String.IsNullOrEmpty(result))
                {
                    return result.Split(' ');
                }

                PrintError();
                return null;
            }
        }

        /// <summary>
        /// Sets the device's averaging count to 1. Any non-empty reply counts as success.
        /// </summary>
        protected bool RemoveAveraging()
        {
            return !String.IsNullOrEmpty(XdsSpectro.Execute("param set MeasAverageNum 1"));
        }

        /// <summary>
        /// Shows the wrapper's last error text in an error box, so it is only meaningful right
        /// after a failed device call.
        /// </summary>
        private void PrintError()
        {
            lock (XdsSpectroLock)
            {
                this.SpectroMessageBoxHelper.ErrorWithCaption(XdsSpectro.LastErrorString, SpectroLiteralsResx.ERROR);
            }
        }
        
        /// <summary>
        /// Name of the device project that UploadSamples creates or selects before writing
        /// standards.
        /// </summary>
        protected abstract string CurrentProjectName();
    }
}
