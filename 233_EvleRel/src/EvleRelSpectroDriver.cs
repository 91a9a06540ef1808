/*
 * Drives a spectro2guide instrument for the spectrometer framework: it finds the device through a
 * local instrument provider, checks its catalog number, connects, and turns each measurement into
 * spectra and a sample on SpectrumBo. Measurements arrive two ways: through a Measure call, or
 * through the instrument's MeasureEndReached event after OnlineStart. Both paths go through the
 * same 45/0 or D8 conversion and then AddSpectrum. A one-row configuration dataset holds the
 * calibration interval, the last calibration date and the measurement mode; Measure refuses to run
 * once calibration is due, and a successful white calibration stamps a new date and saves it.
 * Connect creates the instrument lazily and Disconnect tears it down under the same
 * measurementLock that Measure holds, so CheckConnection and SerialNumber connect and then
 * disconnect again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using GarleVia.Service;
using Lorvenex.Data;
using Lorvenex.Data.Communication;
using Lorvenex.Instruments;
using Lorvenex.Instruments.Spectro2Guide;
using Selratia.BusinessObject;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Synchronization;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using ColibriSpectrometerSpectrumFormat = Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat;

namespace EvleRel
{
    public sealed class EvleRelSpectroDriver : DriverBase, ISpectroDriverV2, IHasSpectroDriverConfiguration,
        ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
    {
        /// <summary>
        /// Used as the driver id for the logger and as the base class's master instrument type.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.EvleRel45;

        private static readonly string Default45ZeroGeometry = GeometryType.GEOMETRY_45_0.Code;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => "PriroVo spectro2guide";

        /// <summary>
        /// Every measured spectrum is checked and scaled against this format, and its first value,
        /// step and count fill the spectrum condition row.
        /// </summary>
        private readonly ColibriSpectrometerSpectrumFormat nominalSpectrumFormat = ColibriSpectrometerSpectrumFormat.R4001031;
        /// <summary>
        /// Cached serial number; it is empty while no instrument is connected, because Disconnect
        /// resets it.
        /// </summary>
        private string instrumentSerialNumber = string.Empty;

        private Spectro2GuideConfig configurationDs;
        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly SpectrumManipulationService spectrumManipulationService;

        /// <summary>
        /// Shared by Measure and Disconnect, so the instrument cannot be torn down in the middle of
        /// a measurement.
        /// </summary>
        private readonly LockObject measurementLock = new LockObject();

        #region LORVENEX

        // instrument constants
        private const string Default45ZeroSpecularType = "SPEX";
        private const string Aperture = "8";

        private InstrumentManager manager;
        private LocalInstrumentProvider provider;
        /// <summary>
        /// Guards RunProvider and StopProvider, so the provider is started at most once until it is
        /// stopped.
        /// </summary>
        private bool providerIsRunning;
        /// <summary>
        /// Default standard from the instrument, kept so that OnMeasureEnd can convert incoming
        /// samples with the same standard that OnlineStart used.
        /// </summary>
        private Standard onlineStandard;
        private Spectro2GuideInstrument spectro2GuideInstrument;

        #endregion

        #region ILorveNexSpectroDriver Members

        #region ILorveNexSpectroDriver Standard methods

        /// <summary>
        /// The logger is created first because LoadConfiguration logs, and the configuration is
        /// loaded before the spectrum conditions are built; no connection to the instrument is made
        /// here.
        /// </summary>
        public EvleRelSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            spectrumManipulationService = new SpectrumManipulationService(logger);

            LoadConfiguration();
            InitSpectrumConditions();
        }

        /// <summary>
        /// Disconnects the instrument before stopping the provider, because the instrument wrapper
        /// was built on the manager that holds this provider.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
            StopProvider();
        }

        #endregion

        #region Provider and manager handling

        /// <summary>
        /// Creates a fresh manager and provider on each start, and hooks InstrumentEntryRemoved so
        /// that an unplugged device triggers Disconnect.
        /// </summary>
        private void RunProvider()
        {
            if (providerIsRunning)
            {
                return;
            }

            manager = new InstrumentManager();

            provider = new LocalInstrumentProvider();
            manager.RegisterProvider(provider);
            manager.InstrumentEntryRemoved += OnInstrumentEntryRemoved;
            provider.Run("PriroVoInstrumentUnits",
                "<INSTRUMENT_UNITS_ACCESS_KEY>",
                "127.255.255.255");

            providerIsRunning = true;
        }
        /// <summary>
        /// Manager and provider are only unregistered here, not released; the next RunProvider
        /// replaces both.
        /// </summary>
        private void StopProvider()
        {
            if (!providerIsRunning)
            {
                return;
            }

            if (provider != null && manager != null)
            {
                provider.Stop();
                manager.UnregisterProvider(provider);
            }

            providerIsRunning = false;
        }

        #endregion

        /// <summary>
        /// False whenever no instrument object exists, so a disconnected driver falls back to 45/0
        /// conditions.
        /// </summary>
        public bool IsD8Device => spectro2GuideInstrument?.IsD8Device ?? false;

        #region ConfigurationDS

        /// <summary>
        /// Falls back to the default configuration in three cases: no file, a file with no rows or
        /// a null SpecularComponent in the first row, and any exception while reading. After this
        /// call, row 0 therefore exists for ConfigurationRow.
        /// </summary>
        private void LoadConfiguration()
        {
            logger.LogDebug("Loading configuration.");
            string fullFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);

            try
            {
                if (File.Exists(fullFileName))
                {
                    logger.LogDebug("Loading configuration from file.");
                    configurationDs = new Spectro2GuideConfig();
                    configurationDs.ReadXml(fullFileName);
                }
                else
                {
                    CreateDefaultConfiguration();
                }

                // do basic sanity checks
                if (configurationDs.Configuration.Count < 1 || configurationDs.Configuration[0].IsSpecularComponentNull())
                {
                    CreateDefaultConfiguration();
                }
            }
            catch
            {
                CreateDefaultConfiguration();
            }
        }

        /// <summary>
        /// A single row with interval 4, last calibration at DateTime.MinValue and the Undefined
        /// mode. MinValue plus 4 hours is always at or before now, so a fresh configuration
        /// requires calibration before Measure will run.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            logger.LogDebug("Creating default configuration.");
            configurationDs = new Spectro2GuideConfig();
            configurationDs.Configuration.AddConfigurationRow(
                CalibrationInterval.Default(),
                CalibrationDate.DefaultLastCalibrationDate(),
                MeasurementConditionMode.Undefined.Id
            );
        }
        /// <summary>
        /// The setter copies the new data into the existing dataset instead of replacing the field,
        /// so objects already holding configurationDs keep a valid reference. The same instance is
        /// skipped, because clearing it would wipe the source before the merge. A null value leaves
        /// the dataset with no rows. Spectrum conditions are rebuilt in every case.
        /// </summary>
        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();

                    if (value != null)
                    {
                        configurationDs.Merge(value);
                    }
                }

                InitSpectrumConditions();
            }
        }

        #endregion

        #region SpectrumConditions

        /// <summary>
        /// Replaces all spectrum conditions with one default 45/0 row; SpectrumConditionsRow and
        /// everything that writes to it rely on this row being at index 0.
        /// </summary>
        private void InitSpectrumConditions()
        {
            logger.LogDebug("Init spectrum conditions.");
            SpectrumConditions.Clear();

            SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),                                        // spectrum_condition_oid
                "Reflectance",                                                          // dataClass
                Default45ZeroGeometry,                                                  // geometry
                Default45ZeroSpecularType,                                              // specular
                nominalSpectrumFormat.FirstValue,                                       // start
                nominalSpectrumFormat.Step,                                             // step
                nominalSpectrumFormat.ValuesCount,                                      // number
                "nm",                                                                   // step_unit
                "absolute",                                                             // data_type
                SpectrumOriginType.Measured,                                            // origin_type
                SupplierName,                                                           // supplier_name
                InstrumentDriverId,                                                     // instrument_type_code
                instrumentSerialNumber,                                                 // instrument_serial_number
                string.Empty,                                                           // user
                Aperture,                                                               // aperture_code
                0,                                                                      // data_range
                2                                                                       // measure_mode
            );
        }
        private Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow SpectrumConditionsRow =>
            SpectrumConditions.SpectrumConditions[0];

        /// <summary>
        /// Refreshes the serial number and picks the geometry and specular type: from the
        /// configured mode on a D8 device, otherwise the fixed 45/0 defaults. It then copies the
        /// conditions into SpectrumBo.
        /// </summary>
        private void UpdateSpectrumConditions()
        {
            SpectrumConditionsRow.InstrumentSerialNumber = instrumentSerialNumber;

            if (IsD8Device)
            {
                var measurementConditionMode = CurrentMeasurementConditionMode();
                SpectrumConditionsRow.Geometry = measurementConditionMode.GeometryType.Code;
                SpectrumConditionsRow.Specular = measurementConditionMode.SpecularType.SpecularTypeCode;
            }
            else
            {
                SpectrumConditionsRow.Geometry = Default45ZeroGeometry;
                SpectrumConditionsRow.Specular = Default45ZeroSpecularType;
            }

            CopySpectrumConditionsToSpectrum(SpectrumBo);
        }

        #endregion

        #region ILorveNexSpectroDriver Properties

        /// <summary>
        /// Each access builds a new control bound to the live configuration dataset.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl =>
            new ConfigurationControl(configurationDs);

        /// <summary>
        /// The image is copied into a new Bitmap because an image from Image.FromStream needs its
        /// stream to stay open, and the stream is disposed when the getter returns. The getter
        /// returns null if the resource is absent.
        /// </summary>
        public Image InstrumentImage
        {
            get
            {
                using var stream = System.Reflection.Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream("EvleRel.EvleRel.jpg");

                return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
            }
        }
        #endregion

        #region ILorveNexSpectroDriver Methods

        /// <summary>
        /// Safe to index because LoadConfiguration guarantees at least one row; after
        /// ConfigurationDS is set to null there are no rows.
        /// </summary>
        private Spectro2GuideConfig.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0];

        /// <summary>
        /// A stored id is resolved with FromIdOrDefault, so an unknown id also gives a mode rather
        /// than an error; a null column gives the Default mode.
        /// </summary>
        private MeasurementConditionMode CurrentMeasurementConditionMode()
        {
            if (!ConfigurationRow.IsSpecularComponentNull())
            {
                return MeasurementConditionMode.FromIdOrDefault(
                    ConfigurationRow.SpecularComponent
                );
            }
            return MeasurementConditionMode.Default;
        }

        /// <summary>
        /// Connecting is all the preparation the local trigger needs; on failure the user sees the
        /// connection error.
        /// </summary>
        public bool InitLocalTrigger()
        {
            string message;
            if (Connect(out message))
            {
                return true;
            }
            spectroMessageBoxHelper.ErrorWithCaption(message, SpectroLiteralsResx.ERROR);
            return false;
        }

        public bool IsLocalTrigger()
        {
            return true;
        }

        /// <summary>
        /// Only catalog numbers 7075 and 7087 are accepted, and they set the reported instrument
        /// type to EvleRel45 or EvleRelPro45. Any other number rejects the device, so
        /// CreateAndInitializeInstrument never builds an instrument for it.
        /// </summary>
        private bool ManageCompatibility(Lorvenex.Data.Communication.InstrumentEntry instrument, out string errorMessage)
        {
            switch (instrument.InstrumentInfo.CatalogNumber)
            {
                case 7075:
                    SpectrumConditionsRow.InstrumentType = InstrumentType.EvleRel45.InstrumentId;
                    errorMessage = string.Empty;
                    return true;
                case 7087:
                    SpectrumConditionsRow.InstrumentType = InstrumentType.EvleRelPro45.InstrumentId;
                    errorMessage = string.Empty;
                    return true;
                default:
                    logger.LogError("Unsupported Instrument Type ({0}", instrument.InstrumentInfo.CatalogNumber);
                    errorMessage = TextRes.UnsupportedInstrument;
                    return false;
            }
        }

        /// <summary>
        /// 45/0 path: one spectrum from the given scale id plus the float at scale 102 logged as
        /// gloss, passed to AddSpectrum with no second spectrum. A value at scale 102 that is not a
        /// DataValueFloat throws on the cast.
        /// </summary>
        private bool Add45ZeroMeasuredValue(MeasureValue measureValue, int scaleValue, out string errorMessage)
        {
            if (measureValue == null)
            {
                logger.LogError("measureValue is null");
                errorMessage = TextRes.OperationFailed;
                return false;
            }


            var spectrum = measureValue.GetSpectrum(scaleValue);

            if (!spectrumManipulationService.CheckFormatAndScaleSpectrum(spectrum, nominalSpectrumFormat, "45_0", out double[] spectrumValues, out errorMessage))
            {
                return false;
            }

            var gloss = ((DataValueFloat)measureValue.GetScaleValue(102)).Value;
            logger.LogDebug("Gloss: {0} ", gloss);

            return AddSpectrum(spectrumValues, null, gloss, out errorMessage);
        }

        /// <summary>
        /// D8 path: the configured mode decides which spectra are read. D8SciSce reads both, D8Sci
        /// only the SCI scale, and D8Sce only the SCE scale. Any other mode, such as Undefined,
        /// fails before anything is read from the measurement.
        /// </summary>
        private bool AddD8MeasuredValue(MeasureValue measureValue, int sciScaleValue, int sceScaleValue, out string errorMessage)
        {
            if (measureValue == null)
            {
                logger.LogError("measureValue is null");
                errorMessage = TextRes.OperationFailed;
                return false;
            }

            var currentMeasurementConditionMode = CurrentMeasurementConditionMode();
            double[] spectrumValuesSci = null;
            double[] spectrumValuesSce = null;

            var isSciMode = currentMeasurementConditionMode == MeasurementConditionMode.D8Sci || currentMeasurementConditionMode == MeasurementConditionMode.D8SciSce;
            var isSceMode = currentMeasurementConditionMode == MeasurementConditionMode.D8Sce || currentMeasurementConditionMode == MeasurementConditionMode.D8SciSce;

            if (!isSciMode && !isSceMode)
            {
                logger.LogError("unsupported MeasurementConditionMode {0}", currentMeasurementConditionMode);
                errorMessage = TextRes.OperationFailed;
                return false;
            }

            // A spectrum that fails the format check ends the call with the message set by
            // CheckFormatAndScaleSpectrum.
            if (isSciMode)
            {
                var spectrumSci = measureValue.GetSpectrum(sciScaleValue);

                if (!spectrumManipulationService.CheckFormatAndScaleSpectrum(spectrumSci, nominalSpectrumFormat, "sciSpectrum", out spectrumValuesSci, out errorMessage))
                {
                    return false;
                }
            }

            if (isSceMode)
            {
                var spectrumSce = measureValue.GetSpectrum(sceScaleValue);

                if (!spectrumManipulationService.CheckFormatAndScaleSpectrum(spectrumSce, nominalSpectrumFormat, "sceSpectrum", out spectrumValuesSce, out errorMessage))
                {
                    return false;
                }
            }

            var gloss = ((DataValueFloat)measureValue.GetScaleValue(102)).Value;
            logger.LogDebug("Gloss: {0} ", gloss);

            return AddSpectrum(spectrumValuesSci, spectrumValuesSce, gloss, out errorMessage);
        }

        /// <summary>
        /// When both spectra are present they go into slots 1 and 2; a single spectrum always goes
        /// into slot 1. For example, an SCE-only measurement lands in slot 1, not 2. The returned
        /// row is always the first one added.
        /// </summary>
        private bool AddSpectrum(double[] spectrum1, double[] spectrum2, double gloss, out string errorMessage)
        {
            var firstSpectrumAvailable = spectrum1 != null;
            var secondSpectrumAvailable = spectrum2 != null;

            if (!firstSpectrumAvailable && !secondSpectrumAvailable)
            {
                logger.LogError("no spectrum");
                errorMessage = TextRes.NoSpectrum;
                return false;
            }

            // A parallel SpectrumBO receives the same spectra; it is passed to
            // SetOverWhiteSpectrum, and the id that call returns links the gloss value to the
            // sample.
            var noWhiteTile = new SpectrumBO();
            UpdateSpectrumConditions();
            CopySpectrumConditionsToSpectrum(SpectrumBo);
            CopySpectrumConditionsToSpectrum(noWhiteTile);

            Selratia.Biz.Datasets.SpectrumDS.SpectrumRow spectrumRow;

            if (firstSpectrumAvailable && secondSpectrumAvailable)
            {
                spectrumRow = SpectrumBo.AddSpectrum(spectrum1, 1, false);
                noWhiteTile.AddSpectrum(spectrum1, 1, false);
                SpectrumBo.AddSpectrum(spectrum2, 2, false);
                noWhiteTile.AddSpectrum(spectrum2, 2, false);
            }
            else if (firstSpectrumAvailable)
            {
                spectrumRow = SpectrumBo.AddSpectrum(spectrum1, 1, false);
                noWhiteTile.AddSpectrum(spectrum1, 1, false);
            }
            else
            {
                spectrumRow = SpectrumBo.AddSpectrum(spectrum2, 1, false);
                noWhiteTile.AddSpectrum(spectrum2, 1, false);
            }

            if (SpectrumBo.SampleBO == null)
            {
                SpectrumBo.SampleBO = new SampleBO();
            }

            var sample = SpectrumBo.SampleBO.AddEmptyRealSampleRow();

            // The sample takes the first spectrum's OID when a row was returned, tying the sample
            // to its spectrum.
            if (spectrumRow != null)
            {
                sample.Sample_OID = spectrumRow.Spectrum_OID;
            }

            var spaceId = SpectrumBo.SampleBO.SetOverWhiteSpectrum(noWhiteTile, sample);
            SpectrumBo.SampleBO.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(spaceId, gloss);

            // Listeners are notified and the measurement is marked ended only after the sample and
            // gloss rows exist; the spectrum is then recorded in the sample history.
            SpectrumBo.SetVisibilityAndFireChangedEvent();
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EndMeasure);
            Selratia.Spectrometer.Legacy.Model.SampleHistory.Instance.Add(SpectrumBo);

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Calibration needs a live instrument; a connection failure shows the error and skips
        /// calibration entirely.
        /// </summary>
        public void Calibrate()
        {
            string errorMessage;
            if (!Connect(out errorMessage))
            {
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                return;
            }
            CalibrateInternal();
        }

        /// <summary>
        /// The date is stamped only after a successful white calibration, and before
        /// SaveConfiguration so that the saved file holds it. A cancel or a failed status returns
        /// before anything is saved, and any exception shows the failure box instead.
        /// </summary>
        private void CalibrateInternal()
        {
            try
            {
                if (!PerformWhiteCalibration())
                {
                    return;
                }

                UpdateConfigurationFile();
                SaveConfiguration();
                UpdateGuiCalibrationRequired();

                spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationComplete, SpectroLiteralsResx.Information);
            }
            catch (Exception e)
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
                logger.LogError(e, "Exception");
            }
        }

        /// <summary>
        /// The user must confirm the white calibration first; the result is read from the white
        /// calibration status the instrument reports afterwards.
        /// </summary>
        private bool PerformWhiteCalibration()
        {
            var result = spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.PerformWhiteCalibration, SpectroLiteralsResx.Calibration);
            if (result == SpectroMessageBoxHelperDialogResult.Cancel)
            {
                spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted, SpectroLiteralsResx.Information);
                return false;
            }

            spectro2GuideInstrument.PerformWhiteCalibration();
            var calibrationStatus = spectro2GuideInstrument.GetCalibrationStatus().White.CalibrationStatus;

            if (!calibrationStatus)
            {
                logger.LogError("White calibration failed");
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed, SpectroLiteralsResx.ERROR);
                return false;
            }
            return true;
        }

        /// <summary>
        /// AcceptChanges marks the row unchanged after the new UTC date is written.
        /// </summary>
        private void UpdateConfigurationFile()
        {
            ConfigurationRow.LastCalibrationDate = CalibrationDate.UtcNow();
            ConfigurationRow.AcceptChanges();
        }

        private void UpdateGuiCalibrationRequired()
        {
            (ConfigurationControl as ConfigurationControl)?.UpdateGuiCalibrationRequired();
        }

        /// <summary>
        /// A null configuration row counts as requiring calibration; otherwise the result follows
        /// the last date and interval hours. For example, last 08:00 with interval 4 is due from
        /// 12:00 UTC, 12:00 included.
        /// </summary>
        public bool NeedsCalibration => IsCalibrationRequired(ConfigurationRow, spectro2GuideInstrument);

        public static bool IsCalibrationRequired(Spectro2GuideConfig.ConfigurationRow configurationRow, Spectro2GuideInstrument anInstrument)
        {
            return configurationRow == null ||
                   CalibrationDate.NeedsCalibration(configurationRow.LastCalibrationDate, configurationRow.CalibrationInterval);
        }

        #endregion

        /// <summary>
        /// All four capabilities map to null values; no sample-folder capability is listed.
        /// </summary>
        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            var capabilities = new Dictionary<DeviceCapability, object>();
            capabilities.Add(DeviceCapability.CanConnect, null);
            capabilities.Add(DeviceCapability.Measure, null);
            capabilities.Add(DeviceCapability.CALIBRATE, null);
            capabilities.Add(DeviceCapability.SupportsFactoryReset, null);
            return capabilities;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = default)
        {
            newNameOnDevice = string.Empty;
            return false;
        }

        // The spectro2guide reports no sample capability (see GetDeviceCapabilities): no sample
        // folder, nothing to download, nothing uploaded.
        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
        {
            return null;
        }

        public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default)
        {
            return null;
        }

        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default)
        {
            return 0;
        }
        #endregion

        #region LORVENEX instrument communication

        #region LORVENEX general methods
        /// <summary>
        /// Three cases: with no instrument object, it builds and fully initializes one; with an
        /// existing but disconnected one, it reconnects and returns its IsConnected state with an
        /// empty message; otherwise it returns true.
        /// </summary>
        private bool Connect(out string errorMessage)
        {
            errorMessage = string.Empty;
            if (spectro2GuideInstrument == null)
            {
                return CreateAndInitializeInstrument(out errorMessage);
            }

            if (!spectro2GuideInstrument.IsConnected)
            {
                spectro2GuideInstrument.Connect();
                return spectro2GuideInstrument.IsConnected;
            }
            return true;
        }

        /// <summary>
        /// If the provider lists several instruments, only the first is used.
        /// </summary>
        private Lorvenex.Data.Communication.InstrumentEntry GetInstrumentFromProvider()
        {
            return provider.Instruments.FirstOrDefault();
        }

        /// <summary>
        /// The instrument is looked up once, then once more after waiting up to 5 seconds. The
        /// catalog number is checked before any wrapper exists, so a rejected device leaves the
        /// instrument field null and the next Connect tries again. The serial number is cached and
        /// the error handler hooked before connecting; the default standard is kept for
        /// OnMeasureEnd. Any exception reports CannotConnect.
        /// </summary>
        private bool CreateAndInitializeInstrument(out string errorMessage)
        {
            try
            {
                RunProvider();

                var instrument = GetInstrumentFromProvider();

                if (instrument == null)
                {
                    manager.WaitForInstrument(TimeSpan.FromSeconds(5));
                    instrument = GetInstrumentFromProvider();

                    if (instrument == null)
                    {
                        logger.LogError("instrument {0} not found", MasterInstrumentType.InstrumentId);
                        errorMessage = SpectroLiteralsResx.CannotConnect;
                        return false;
                    }
                }

                if (!ManageCompatibility(instrument, out errorMessage))
                {
                    return false;
                }

                spectro2GuideInstrument = new Spectro2GuideInstrument(manager, instrument);
                UpdateSerialNumber();

                spectro2GuideInstrument.OnlineError += OnError;

                spectro2GuideInstrument.Connect();

                onlineStandard = spectro2GuideInstrument.GetDefaultXmlStandard();
                spectro2GuideInstrument.OnlineStart(onlineStandard, true, false, false);

                spectro2GuideInstrument.MeasureEndReached += OnMeasureEnd;

                errorMessage = string.Empty;
                return true;
            }
            catch (Exception e)
            {
                logger.LogError(e, "Exception");
                errorMessage = SpectroLiteralsResx.CannotConnect;
                return false;
            }
        }

        /// <summary>
        /// Disconnect runs in finally, so the check leaves the instrument disconnected whether it
        /// succeeds, fails or throws.
        /// </summary>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            try
            {
                if (!Connect(out message))
                {
                    return false;
                }

                logger.LogDebug("CheckConnection instrument info: {0}", spectro2GuideInstrument.InstrumentEntry.InstrumentInfo);

                // On success, the message is filled with the display name, serial number and
                // firmware version taken from the connected instrument.
                message = string.Format(
                    TextRes.CheckConnectionSuccessMessage,
                    MasterInstrumentType.DisplayName,
                    spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber,
                    spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.FirmwareVersion);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Exception");
                message = TextRes.OperationFailed;
                return false;
            }
            finally
            {
                Disconnect();
            }
            return true;
        }

        /// <summary>
        /// The whole measurement runs under measurementLock, so a Disconnect from another thread,
        /// such as a removed instrument entry, waits until it finishes. Connection and calibration
        /// are checked before XmlMeasure. D8 devices read scales 108 and 92, other devices scale
        /// 4500, and any exception becomes a generic error box.
        /// </summary>
        public bool Measure()
        {
            lock (measurementLock)
            {
                logger.LogDebug("Measuring");

                if (!Connect(out var errorMessage))
                {
                    spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return false;
                }

                if (NeedsCalibration)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.InstrumentIsNotCalibrated, SpectroLiteralsResx.ERROR);
                    return false;
                }

                try
                {
                    var measureValue = spectro2GuideInstrument.XmlMeasure();
                    if (IsD8Device)
                    {
                        if (AddD8MeasuredValue(measureValue, 108, 92, out errorMessage))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (Add45ZeroMeasuredValue(measureValue, 4500, out errorMessage))
                        {
                            return true;
                        }
                    }
                    spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
                    return false;
                }
                catch (Exception e)
                {
                    spectroMessageBoxHelper.ErrorWithCaption(TextRes.OperationFailed, SpectroLiteralsResx.ERROR);
                    logger.LogError(e, "Exception");
                    return false;
                }
            }
        }

        /// <summary>
        /// Handler for the Spectro2Guide instrument measurement results.
        /// </summary>
        /// <param name="sender">The Spectro2Guide instrument object.</param>
        /// <param name="e">The event related arguments.</param>
        private void OnMeasureEnd(object sender, Spectro2GuideMeasureValueEventArgs e)
        {
            logger.LogDebug("HandleMeasureEnd");

            var measureValue = Lorvenex.Conversion.Spectro2Guide.Spectro2GuideCommandConverter.ToMeasureValue(
                onlineStandard,
                e.Sample,
                spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.CatalogNumber,
                spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber,
                true);

            // Triggered measurements read scales 3004 and 3104 on D8 devices and 3204 otherwise,
            // unlike the scales Measure uses.
            if (IsD8Device)
            {
                if (AddD8MeasuredValue(measureValue, 3004, 3104, out var errorMessage))
                {
                    return;
                }
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            }
            else
            {
                if (Add45ZeroMeasuredValue(measureValue, 3204, out var errorMessage))
                {
                    return;
                }
                spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            }
        }

        /// <summary>
        /// Errors are logged with their number and message; the user sees only a generic failure.
        /// </summary>
        private void OnError(object sender, Spectro2GuideOnlineErrorEventArgs e)
        {
            logger.LogError("error number: {0} message: {1}", e.ErrorNumber, e.ErrorMessage);
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.OperationFailed, SpectroLiteralsResx.ERROR);
        }

        private void OnInstrumentEntryRemoved(object sender, InstrumentEntryEventArgs args)
        {
            Disconnect();
        }

        /// <summary>
        /// Handlers are removed first so that no measurement or error events arrive during
        /// teardown. An exception from OnlineEnd is swallowed so that Disconnect and Dispose still
        /// run. Clearing the field makes the next Connect build a new instrument from the provider.
        /// </summary>
        private void Disconnect()
        {
            lock (measurementLock)
            {
                if (spectro2GuideInstrument == null)
                {
                    return;
                }

                spectro2GuideInstrument.MeasureEndReached -= OnMeasureEnd;
                spectro2GuideInstrument.OnlineError -= OnError;

                try
                {
                    if (spectro2GuideInstrument.IsConnected)
                    {
                        spectro2GuideInstrument.OnlineEnd();
                    }
                }
                catch (Exception)
                {
                    // Do nothing
                }

                spectro2GuideInstrument.Disconnect();
                spectro2GuideInstrument.Dispose();

                instrumentSerialNumber = string.Empty;
                spectro2GuideInstrument = null;
            }
        }

        private void UpdateSerialNumber()
        {
            // A null serial from the device is stored as empty, which keeps the SerialNumber
            // getter on its connect path.
            instrumentSerialNumber = spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber ?? string.Empty;
        }

        /// <summary>
        /// A cached serial is returned directly. Otherwise the getter connects, reads the serial
        /// and returns null on failure. The finally Disconnect also empties the cache, so each
        /// uncached call connects again.
        /// </summary>
        public override string SerialNumber
        {
            get
            {
                if (!string.IsNullOrEmpty(instrumentSerialNumber))
                {
                    return instrumentSerialNumber;
                }

                string serialNumber;
                try
                {
                    if (!Connect(out serialNumber))
                    {
                        serialNumber = null;
                    }
                    else
                    {
                        serialNumber = spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber;
                    }
                }
                finally
                {
                    Disconnect();
                }
                return serialNumber;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Explicit ISpectroDriver members forward to the inherited DriverBase members of the same
        /// name.
        /// </summary>
        string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

        string ISpectroDriver.SupplierName => SupplierName;

        SpectrumBO ISpectroDriver.Spectrum { get => Spectrum; set => Spectrum = value; }

        void ISpectroDriver.SaveConfiguration() =>
            SaveConfiguration();

        Selratia.Biz.Datasets.SpectrumConditionsDS Selratia.Spectrometer.Legacy.Abstractions.ISpectroDriver.SpectrumConditions => SpectrumConditions;

        event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
        {
            add => MeasureStatus += value;
            remove => MeasureStatus -= value;
        }
    }
}
