/*
 * Drives a MelveNex spectrometer on behalf of the host application. At construction it loads a
 * configuration dataset from the driver's XML file, or builds a one-row default, and derives a
 * single spectrum-conditions row from it. All device traffic goes through the Device property,
 * which resolves a device instance for the configured port. CheckConnection opens the device,
 * copies its identification and calibration dates into the DeviceInfo table and saves the
 * configuration. InitLocalTrigger starts online mode and subscribes ReceiveDeviceOnlineEvent,
 * which turns each pushed measurement into spectrum, sample and image rows and fires
 * measure-status events. Stored test series and standards are downloaded into SampleBO objects,
 * and a static SamplesFolderCache is used to avoid re-reading unchanged test series.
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
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using MelreNix.MelveNex;
using MelreNix.Interfaces;

namespace MelreNix
{
    /// <summary>
    /// SpectrumBo, SpectrumConditionsBo, InstrumentDriverId, SupplierName, FireMeasureStatus,
    /// SaveConfiguration and CopySpectrumConditionsToSpectrum are not declared here and are
    /// inherited from DriverBase.
    /// </summary>
    public class MelreNixSpectroDriver : DriverBase, IMelreNix
    {
        /// <summary>
        /// Supplies the driver id given to the logger and the DisplayName that the summary below
        /// says is persisted in databases.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.MELRENIX;

        private readonly ISpectrometerLogger logger;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        private readonly ISpectrometerColibriPermissionValidator permissionValidator;

        private static readonly byte[] Empty8 = new byte[8];
        /// <summary>
        /// Static, so one cache is shared by every driver instance in the process; the Clear call
        /// in DownloadSamplesFolder empties it for all of them.
        /// </summary>
        private static readonly SamplesFolderCache SamplesFolderCache = new SamplesFolderCache();

        /// <summary>
        /// Assigned only by LoadConfiguration or CreateDefaultConfiguration during construction;
        /// nearly every member reads Configuration[0], so that row must always exist.
        /// </summary>
        private MelveNexConfigDS configurationDs;
        /// <summary>
        /// Written only by the Device getter, so Dispose can release only an instance that was
        /// obtained at least once.
        /// </summary>
        private MelveNexDevice device;

        /// <inheritdoc />
        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// Starts empty and is set only by DownloadSamples and DownloadStandards. CheckConnection
        /// writes the serial into DeviceInfo but not into this field, so cache lookups and spectrum
        /// conditions see an empty serial until a download has run.
        /// </summary>
        private string serialNumber = "";

        /// <summary>
        /// The logger is created first because InitDriver logs. The message box helper and
        /// permission validator are also created before InitDriver runs.
        /// </summary>
        public MelreNixSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            logger = objectFactory.Create<ISpectrometerLogger>();
            logger.SetDriverId(MasterInstrumentType.InstrumentId);
            
            spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
            permissionValidator = objectFactory.Create<ISpectrometerColibriPermissionValidator>();
            
            // Runs LoadConfiguration before InitSpectrumConditions, because the conditions read
            // Use45Only from the configuration.
            InitDriver();
        }

        private void InitDriver()
        {
            logger.LogDebug("InitDriver()");

            LoadConfiguration();
            InitSpectrumConditions();
        }

        /// <summary>
        /// Every access calls GetInstance with the current PortNumber, so a port changed through
        /// the configuration takes effect on the next call. The returned instance is stored in the
        /// device field so Dispose can release it.
        /// </summary>
        private MelveNexDevice Device
        {
            get
            {
                MelveNexConfigDS.ConfigurationRow dsCfg = configurationDs.Configuration[0];
                device = MelveNexDevice.GetInstance(dsCfg.PortNumber, logger, spectroMessageBoxHelper);
                return device;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // device stays null when Device was never read, for example when no connection check
            // or measurement happened.
            if (device != null)
            {
                device.Dispose();
            }
        }

        /// <inheritdoc />
        public override string DriverDisplayName => DisplayName;

        /// <summary>
        /// Gets display name of this driver. This value is stored in databases to identify
        /// this driver. So don't change it.
        /// </summary>
        /// <value>The display name of the driver.</value>
        public static string DisplayName => MasterInstrumentType.DisplayName;

        /// <inheritdoc cref="_SpectroDriverBase.ConfigurationDS"/>
        // ReSharper disable once MemberCanBePrivate.Global
        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                // Replaces the contents of the existing dataset instead of swapping the reference,
                // so holders of configurationDs keep the same object. Assigning the same instance
                // skips Clear, which would otherwise empty the dataset before merging it with
                // itself and lose every row.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }

                // Runs even when the same instance was assigned, so an edited Use45Only flag
                // changes the geometry of the conditions row.
                InitSpectrumConditions();
            }
        }

        private void LoadConfiguration()
        {
            logger.LogDebug("LoadConfiguration()");

            // The file name depends on InstrumentDriverId; when no file exists yet the in-memory
            // defaults are used until a save writes one.
            string configFile = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            if (File.Exists(configFile))
            {
                configurationDs = new MelveNexConfigDS();
                configurationDs.ReadXml(configFile);
            }
            else
            {
                CreateDefaultConfiguration();
            }
        }

        private void CreateDefaultConfiguration()
        {
            configurationDs = new MelveNexConfigDS();
            // Adds the single Configuration row that every reader accesses at index 0; the values
            // are positional, in the order of the generated AddConfigurationRow method.
            configurationDs.Configuration.AddConfigurationRow(true, 4, 1, -1, 1, 7, 1, 2, 60, false, 0, 0, false);
        }

        /// <summary>
        /// Selects between the single 45/0 geometry and the six-angle MA6 planar geometry for both
        /// the conditions row and incoming measurements.
        /// </summary>
        private bool Use45Only => configurationDs.Configuration[0].Use45Only;

        private void InitSpectrumConditions()
        {
            logger.LogDebug("InitSpectrumConditions()");

            // Clearing first keeps exactly one conditions row, which AddValues reads as
            // SpectrumConditions[0] after copying it into a new SpectrumBO.
            SpectrumConditionsBo.Clear();
            // The 400, 10 and 31 values line up with the R4001031 format that every incoming
            // spectrum is converted to: 31 values starting at 400 in steps of 10 end at 700. The
            // current serialNumber is captured when this row is built.
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), "Reflectance", Use45Only ? GeometryType.GEOMETRY_45_0.Code : GeometryType.GEOMETRY_MA6_Planar.Code, "SPEX", 400, 10, 31, "nm", "absolute", SpectrumOriginType.Measured, SupplierName, InstrumentDriverId, serialNumber, "", "23", 0, 2);
        }

        /// <inheritdoc cref="_SpectroDriverBase.CheckConnection"/>
        public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
        {
            logger.LogDebug(nameof(CheckConnection));

            try
            {
                MelveNexDevice dev = Device;
                // A handle of 0 means no open connection, so Open is tried once before the handle
                // is checked again.
                if (dev.Handle == 0)
                {
                    dev.Open();
                }

                if (dev == null || dev.Handle == 0)
                {
                    message = SpectroLiteralsResx.NOT_CONNECTED;
                    return false;
                }

                MelveNexConfigDS.ConfigurationRow dsCfg = configurationDs.Configuration[0];
                // Creates a placeholder row so that DeviceInfo[0] exists for the assignments
                // below; every placeholder field is then overwritten.
                if (configurationDs.DeviceInfo.Count == 0)
                {
                    // DeviceInfoData SerialNumber, CatalogNumber, BootVersion, FirmwareVersion, FPGAVersion, CameraVersion, MechanicOptic, MainboardNumber, LastSpectroCalibration, LastCameraCalibration, LastCyanCheck
                    configurationDs.DeviceInfo.AddDeviceInfoRow("-", "-", "-", "-", "-", "-", "-", "-", "-", "-", "-");
                }

                MelveNexConfigDS.DeviceInfoRow dsDevInfo = configurationDs.DeviceInfo[0];
                // The device queries run in sequence. If one throws a MelveNexException, the
                // fields already written stay updated, but SaveConfiguration is not reached.
                UnitIdentificationRsp unitIdentification = dev.UnitIdentification();
                dsDevInfo.SerialNumber = unitIdentification.MacSerialNumber;
                dsDevInfo.CatalogNumber = unitIdentification.LorvenexCatalogNumber.ToString(CultureInfo.InvariantCulture);
                dsDevInfo.BootVersion = unitIdentification.BootVersion;
                dsDevInfo.FirmwareVersion = unitIdentification.FirmwareVersion;
                dsDevInfo.FPGAVersion = unitIdentification.FpgaSoftwareVersion;
                dsDevInfo.CameraVersion = unitIdentification.CameraVersion;
                dsDevInfo.MechanicOptic = unitIdentification.MechanicOpticVersion;

                var mainboardNumber = dev.MainboardNumber();
                dsDevInfo.MainboardNumber = mainboardNumber.MainboardNumber.ToString(CultureInfo.InvariantCulture);

                var dateTimeOfLastCalibration = dev.SendDateTimeOfLastSpectroCalibration();
                // Dates are stored as invariant-culture strings so the saved XML does not depend
                // on the user's locale; they are parsed back below for display.
                dsDevInfo.LastSpectroCalibration = dateTimeOfLastCalibration.DateTime.ToString(CultureInfo.InvariantCulture);

                dateTimeOfLastCalibration = dev.SendDateTimeOfLastCameraCalibration();
                dsDevInfo.LastCameraCalibration = dateTimeOfLastCalibration.DateTime.ToString(CultureInfo.InvariantCulture);

                dateTimeOfLastCalibration = dev.SendDateTimeOfLastCyanCheck();
                dsDevInfo.LastCyanCheck = dateTimeOfLastCalibration.DateTime.ToString(CultureInfo.InvariantCulture);

                var sb = new StringBuilder();
                sb.AppendLine(string.Format("Port Number: {0}", dsCfg.PortNumber));
                sb.AppendLine(string.Format("Serial Number: {0}", dsDevInfo.SerialNumber));
                sb.AppendLine(string.Format("Catalog Number: {0}", dsDevInfo.CatalogNumber));
                sb.AppendLine(string.Format("Boot Version: {0}", dsDevInfo.BootVersion));
                sb.AppendLine(string.Format("Firmware Version: {0}", dsDevInfo.FirmwareVersion));
                sb.AppendLine(string.Format("FPGA Version: {0}", dsDevInfo.FPGAVersion));
                sb.AppendLine(string.Format("Camera Version: {0}", dsDevInfo.CameraVersion));
                sb.AppendLine(string.Format("Mechanic Optic Version: {0}", dsDevInfo.MechanicOptic));
                sb.AppendLine(string.Format("Mainboard Number: {0}", dsDevInfo.MainboardNumber));

                DateTime date;
                // Parsed with invariant format info and AssumeUniversal, then shown in the current
                // culture; a value that fails to parse only drops its line from the report.
                if (DateTime.TryParse(dsDevInfo.LastSpectroCalibration, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal, out date))
                {
                    sb.AppendLine(string.Format("Last Spectro Calibration: {0}", date.ToString(CultureInfo.CurrentCulture)));
                }
                if (DateTime.TryParse(dsDevInfo.LastCameraCalibration, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal, out date))
                {
                    sb.AppendLine(string.Format("Last Camera Calibration: {0}", date.ToString(CultureInfo.CurrentCulture)));
                }
                if (DateTime.TryParse(dsDevInfo.LastCyanCheck, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal, out date))
                {
                    sb.AppendLine(string.Format("Last Cyan Check: {0}", date.ToString(CultureInfo.CurrentCulture)));
                }

                message = sb.ToString();

                // Rebuilds the conditions and persists the refreshed DeviceInfo only after every
                // query has succeeded.
                InitSpectrumConditions();
                SaveConfiguration();

                return true;
            }
            catch (SpectrometerNotConnectedException)
            {
                message = SpectroLiteralsResx.NOT_CONNECTED;
                return false;
            }
            catch (MelveNexException exp)
            {
                logger.LogDebug(exp, exp.Message);
                message = exp.Message;
                return false;
            }
        }

        /// <summary>
        /// Sends a startup command carrying the configured sample curvature and autofire flag, then
        /// switches the device into online mode, in which the device pushes measurements.
        /// </summary>
        public bool InitLocalTrigger()
        {
            logger.LogDebug("InitLocalTrigger()");

            MelveNexConfigDS.ConfigurationRow dsCfg = configurationDs.Configuration[0];

            // Each Write appends to the command in call order, so the sequence of writes is the
            // command layout; reordering or dropping a write changes what the device receives.
            var data = new SendData();
            // TaskId
            data.Write((ushort) 6675);
            //NumValues
            data.Write((ushort) 4);
            //NumParams
            data.Write((ushort) 2);
            //GUI_TAG_SZ "SAMPLE CURVATURE"
            data.Write("SAMPLE CURVATURE");
            //PARM_TYPE_SHORT
            data.Write((byte) 2);
            //Value SAMPLE CURVATURE
            data.Write(dsCfg.SampleCurvature);
            //GUI_TAG_SZ "AUTOFIRE"
            data.Write("AUTOFIRE");
            //PARM_TYPE_SHORT
            data.Write((byte) 2);
            //Value Autofire
            data.Write((byte) (dsCfg.Autofire ? 1 : 0));

            // PinControl is enabled for any non-zero curvature. FromIdOrDefault falls back to a
            // default mode when the stored ImageMode id is not recognised.
            var initParams = new InitParameters
            {
                PinControl = dsCfg.SampleCurvature != 0,
                StartupCommand = data,
                ImageMode = ImageMode.FromIdOrDefault(dsCfg.ImageMode)
            };

            // Removing before adding keeps at most one subscription of this handler on the worker,
            // even though InitLocalTrigger is also re-run from inside the handler after images
            // arrive.
            Device.MeasureWorker.MeasureOnlineEvent -= ReceiveDeviceOnlineEvent;
            Device.MeasureWorker.MeasureOnlineEvent += ReceiveDeviceOnlineEvent;

            // Returns whatever StartOnlineMode reports; the subscription above stays in place even
            // if it returns false.
            return Device.StartOnlineMode(initParams);
        }

        /// <inheritdoc />
        public override void StopLocalTrigger()
        {
            logger.LogDebug("StopLocalTrigger()");

            // Online mode is stopped first, and only then is the handler detached.
            Device.StopOnlineMode();
            Device.MeasureWorker.MeasureOnlineEvent -= ReceiveDeviceOnlineEvent;
        }

        public bool IsLocalTrigger()
        {
            // Fixed answer; the instance is always reported as self-triggering.
            return true;
        }

        public bool Measure()
        {
            logger.LogDebug("Measure()");

            try
            {
                // Only starts a measurement; true means no exception was thrown, and device errors
                // are shown to the user and end in false.
                Device.StartMeasurement();
                return true;
            }
            catch (MelveNexException exp)
            {
                logger.LogDebug(exp, exp.Message);
                spectroMessageBoxHelper.ErrorWithCaption(exp.Message, SpectroLiteralsResx.ERROR);
            }
            catch (SpectrometerNotConnectedException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.NOT_CONNECTED, SpectroLiteralsResx.ERROR);
            }

            return false;
        }

        /// <summary>
        /// Reverts the spectrum correction.
        /// Addition was built during correction and must be removed for later correction with SPIN tool.
        /// </summary>
        /// <param name="spectrums">The spectrums to be corrected.</param>
        /// <param name="cabSpectrum">The normalized gloss spectrum.</param>
        /// <param name="cemSpectrum">The normalized cem spectrum.</param>
        /// <returns>The spectrums without correction addition.</returns>
        private double[][] RevertSpectrumCorrection(double[][] spectrums, double[] cabSpectrum, double[] cemSpectrum)
        {
            // Works in place: the arrays passed in are changed and the same outer array is
            // returned. Every point becomes spectrum minus cab minus cem at the same index, for
            // example 0.52 - 0.01 - 0.02 = 0.49. Both correction arrays must be non-null and at
            // least as long as each spectrum, and all six spectrum slots must be filled.
            int amountOfSpectrums = spectrums.Length;
            for (int i = 0; i < amountOfSpectrums; i++)
            {
                int lengthOfSpectrum = spectrums[i].Length;
                for (int j = 0; j < lengthOfSpectrum; j++)
                {
                    spectrums[i][j] = spectrums[i][j] - cabSpectrum[j] - cemSpectrum[j];
                }
            }
            return spectrums;
        }

        public void Calibrate()
        {
            // No device calibration is run here; the user is only shown a prompt.
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.PLEASE_CALIBRATE, SpectroLiteralsResx.Information);
        }

        /// <summary>
        /// Creates a new control on every read and passes it the live configuration dataset rather
        /// than a copy.
        /// </summary>
        public ConfigurationControlBase ConfigurationControl => new MelveNexConfigurationControl(configurationDs, permissionValidator, spectroMessageBoxHelper);

        public Image InstrumentImage
        {
            get
            {
                // Loads the picture from an embedded resource; when that resource is absent the
                // property returns null.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MelreNix.MelveNex.jpg"))
                {
                    // The image is copied into a new Bitmap because an image created by
                    // Image.FromStream needs its stream to stay open, and this stream is disposed
                    // at the end of the using block.
                    return stream == null ? null : new Bitmap(Image.FromStream(stream));
                }
            }
        }

        /// <summary>
        /// Serialises ReceiveDeviceOnlineEvent so that two device events never update the shared
        /// business objects at the same time.
        /// </summary>
        private readonly object eventLock = new object();

        /// <summary>
        /// Handles three online states. Measuring and Error only report. MeasureValues rebuilds
        /// spectra, sample and image rows from the event data and then fires Completed. Any other
        /// state throws ArgumentOutOfRangeException on the thread that raised the event.
        /// </summary>
        private void ReceiveDeviceOnlineEvent(object sender, MeasureOnlineEventArgs e)
        {
            lock (eventLock)
            {
                switch (e.OnlineStatus)
                {
                    case OnlineStatus.Measuring:
                        logger.LogDebug("OnlineStatus.Measuring:");

                        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Started);
                        break;

                    case OnlineStatus.Error:
                        logger.LogDebug("case OnlineStatus.Error:");
                        spectroMessageBoxHelper.ErrorWithCaption(e.ErrorMessage, SpectroLiteralsResx.ERROR);
                        break;

                    case OnlineStatus.MeasureValues:
                        logger.LogDebug("case OnlineStatus.MeasureValues:");

                        // disable "LoadDone" events during data loading. Filling of data forms is
                        // not necessary during loading data. 
                        SpectrumBo.Spectrum.BeginLoadData();

                        // The first six entries of e.Data.Spectrum are treated as colour spectra
                        // by position, and later entries are recognised by name. Every value is
                        // divided by 100, so a reading of 52.0 becomes 0.52.
                        double[][] spectrums = new double[6][];
                        double[] cabSpectrumNormalized = null;
                        double[] cemSpectrumNormalized = null;
                        for (int i = 0; i < e.Data.Spectrum.Length; i++)
                        {
                            if (i < 6) // Color Spectrums
                            {
                                spectrums[i] = new double[e.Data.Spectrum[i].Value.Length];
                                for (int j = 0; j < e.Data.Spectrum[i].Value.Length; j++)
                                {
                                    spectrums[i][j] = (e.Data.Spectrum[i].Value[j] / 100.0);
                                }
                                // The format is derived from the array length, and any spectrum
                                // not already in R4001031 is resampled so that all spectra and
                                // both correction arrays share one length.
                                SpectrumFormat format = SpectrumFormat.GetColibriSpectrumFormat(spectrums[i].Length);
                                if (format != SpectrumFormat.R4001031)
                                {
                                    spectrums[i] = SpectrumHelper.ConvertSpectrumFormat(spectrums[i], format, SpectrumFormat.R4001031);
                                }
                            }
                            else if (e.Data.Spectrum[i].Name.Equals("CAb_Spec"))
                            {
                                cabSpectrumNormalized = new double[e.Data.Spectrum[i].Value.Length];
                                for (int j = 0; j < e.Data.Spectrum[i].Value.Length; j++)
                                {
                                    cabSpectrumNormalized[j] = (e.Data.Spectrum[i].Value[j] / 100.0);
                                }
                                SpectrumFormat format = SpectrumFormat.GetColibriSpectrumFormat(cabSpectrumNormalized.Length);
                                if (format != SpectrumFormat.R4001031)
                                {
                                    cabSpectrumNormalized = SpectrumHelper.ConvertSpectrumFormat(cabSpectrumNormalized, format, SpectrumFormat.R4001031);
                                }
                            }
                            else if (e.Data.Spectrum[i].Name.Equals("CEm_Spec"))
                            {
                                cemSpectrumNormalized = new double[e.Data.Spectrum[i].Value.Length];
                                for (int j = 0; j < e.Data.Spectrum[i].Value.Length; j++)
                                {
                                    cemSpectrumNormalized[j] = (e.Data.Spectrum[i].Value[j] / 100.0);
                                }
                                SpectrumFormat format = SpectrumFormat.GetColibriSpectrumFormat(cemSpectrumNormalized.Length);
                                if (format != SpectrumFormat.R4001031)
                                {
                                    cemSpectrumNormalized = SpectrumHelper.ConvertSpectrumFormat(cemSpectrumNormalized, format, SpectrumFormat.R4001031);
                                }
                            }
                        }

                        // CorrectionMode is stored as an int and is compared against the enum at
                        // the bottom of this class; only value 1 triggers the revert.
                        if (configurationDs.Configuration[0].CorrectionMode == (int)SpectrumCorrectionMode.RevertCorrection)
                        {
                            spectrums = RevertSpectrumCorrection(spectrums, cabSpectrumNormalized, cemSpectrumNormalized);
                        }

                        // Removes images left from the previous measurement before any new ones
                        // are added.
                        if (SpectrumBo.ImageBO.Image.Count > 0)
                        {
                            SpectrumBo.ImageBO.Image.Clear();
                        }

                        // In 45-only mode just the fourth colour spectrum is kept, and no sample
                        // row, scale values or images are stored.
                        if (configurationDs.Configuration[0].Use45Only)
                        {
                            SpectrumBo.AddSpectrum(spectrums[3]);
                        }
                        else
                        {
                            // wspBo receives the same six spectra so that they can be attached to
                            // the new sample as its over-white spectrum.
                            var wspBo = new SpectrumBO();
                            CopySpectrumConditionsToSpectrum(wspBo);
                            SpectrumDS.SpectrumRow row = null;
                            for (int i = 0; i < 6; i++)
                            {
                                GeometryType geometry = GeometryType.GEOMETRY_MA6_Planar;
                                    
                                // Geometry numbers run from 1 to 6. Both copies of each spectrum
                                // get the illumination and detection angles that MA6 planar
                                // defines for that number.
                                row = SpectrumBo.AddSpectrum(spectrums[i], i + 1, false);
                                row.IlluminationAngle = geometry.GetIlluminationAngle(i + 1);
                                row.DetectionAngle = geometry.GetDetectionAngle(i + 1);
                                                    
                                row = wspBo.AddSpectrum(spectrums[i], i + 1, false);
                                row.IlluminationAngle = geometry.GetIlluminationAngle(i + 1);
                                row.DetectionAngle = geometry.GetDetectionAngle(i + 1);
                            }

                            // Create sample
                            if (SpectrumBo.SampleBO == null)
                            {
                                SpectrumBo.SampleBO = new SampleBO();
                            }
                            // The sample takes its OID from the last spectrum row added, which is
                            // geometry 6.
                            SampleDS.SampleRow sampleRow = SpectrumBo.SampleBO.AddEmptyRealSampleRow();
                            if (row != null)
                            {
                                sampleRow.Sample_OID = row.Spectrum_OID;
                            }
                            // Named with the invariant-culture UTC time of reception, because
                            // online measurements carry no name.
                            sampleRow.Name = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
                            
                            // Create sample extended
                            SpectrumBo.SampleBO.SetOverWhiteSpectrum(wspBo, SpectrumBo.SampleBO.Sample.Count - 1);
                            // Reads the last Sample_Spectrum row, relying on SetOverWhiteSpectrum
                            // to have appended the row for this sample.
                            SampleDS.Sample_SpectrumRow sampleSpectrumRow = SpectrumBo.SampleBO.Sample_Spectrum[SpectrumBo.SampleBO.Sample_Spectrum.Count - 1];
                            double temperature = 0.0;
                            double grade15 = 0.0;
                            double grade45 = 0.0;
                            double grade75 = 0.0;
                            double areaGrade15 = 0.0;
                            double areaGrade45 = 0.0;
                            double areaGrade75 = 0.0;
                            double intensityGrade15 = 0.0;
                            double intensityGrade45 = 0.0;
                            double intensityGrade75 = 0.0;
                            double graininessDiffuse = 0.0;
                            // Names are matched by lower-casing both sides. Unknown names are
                            // ignored, a name that never arrives leaves its value at 0.0, and a
                            // repeated name keeps the last value received.
                            foreach (ScaleValue value in e.Data.ScaleValues)
                            {
                                if (value.Name.ToLower().Equals("Temperature C".ToLower()))
                                {
                                    temperature = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Sparkle_Grade 15".ToLower()))
                                {
                                    grade15 = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Sparkle_Grade 45".ToLower()))
                                {
                                    grade45 = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Sparkle_Grade 75".ToLower()))
                                {
                                    grade75 = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Sparkle_area 15".ToLower()))
                                {
                                    areaGrade15 = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Sparkle_area 45".ToLower()))
                                {
                                    areaGrade45 = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Sparkle_area 75".ToLower()))
                                {
                                    areaGrade75 = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Sparkle_int 15".ToLower()))
                                {
                                    intensityGrade15 = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Sparkle_int 45".ToLower()))
                                {
                                    intensityGrade45 = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Sparkle_int 75".ToLower()))
                                {
                                    intensityGrade75 = value.Value;
                                }
                                else if(value.Name.ToLower().Equals("Graininess diffuse".ToLower()))
                                {
                                    graininessDiffuse = value.Value;
                                }
                            }

                            // Online data fills UnitTemperature, while downloaded samples in
                            // AddValues fill SurfaceTemperature instead.
                            sampleSpectrumRow.UnitTemperature = temperature;
                            sampleSpectrumRow.SetHumidityNull();
                            sampleSpectrumRow.SetSurfaceTemperatureNull();

                            // The arguments are positional. Graininess comes first, followed by
                            // the sparkle grade, area and intensity triples for 15, 45 and 75; the
                            // remaining slots are zero, and the fields set to null below mark
                            // values that online data does not supply.
                            var sampleExtRow = SpectrumBo.SampleBO.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(sampleSpectrumRow,
                                graininessDiffuse, 0, 0, 0,
                                grade15, grade45, grade75,
                                areaGrade15, areaGrade45, areaGrade75,
                                intensityGrade15, intensityGrade45, intensityGrade75,
                                0, 0, 0, 0, 0, 0);
                            sampleExtRow.SetFlopNull();
                            sampleExtRow.SetLORVENEX15Null();
                            sampleExtRow.SetLORVENEX45Null();
                            sampleExtRow.SetLORVENEX75Null();
                            sampleExtRow.SetCoarsenessNull();
                            sampleExtRow.SetDiffuseCoarsenessNull();
                            sampleExtRow.SetGlint25Null();
                            sampleExtRow.SetGlint45Null();
                            sampleExtRow.SetGlint75Null();

                            var imageValues = e.ImageValues;
                            // Images are added only when the event carries at least one; otherwise
                            // online mode is left as it is.
                            if (imageValues != null && imageValues.Count > 0)
                            {
                                foreach (var imageValue in imageValues)
                                {

                                    SpectrumBo.ImageBO.AddImage(imageValue.Image, Guid.Empty, "Sample_Spectrum", imageValue.GeometryNumber, imageValue.Source, imageValue.Remarks);
                                }
                                
                                // online mode must be reactivated after IDS images were replaced
                                InitLocalTrigger();
                            }
                        }

                        // Initialize spectrum <-> bo connections -> images are available
                        SpectrumBo.SetVisibilityAndFireChangedEvent();
                        // Must stay paired with BeginLoadData above on every path through this
                        // case, or load-done events stay suppressed.
                        SpectrumBo.Spectrum.EndLoadData(); //enable "load done" events

                        // Completed is fired in both branches, including the 45-only case.
                        FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.Completed);
                        break;

                    default:
                        logger.LogDebug("case Unknown Argument");
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <inheritdoc cref="_SpectroDriverBase.SearchInstruments"/>
        public string[] SearchInstruments()
        {
            // The device list arrives as one CRLF-separated string; empty entries are dropped, so
            // no devices gives an empty array.
            return MelveNexManager.ListDevices().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            // Flag-style capabilities map to null, sample types carry 1000 and multi-measurement
            // averaging carries 4.
            return new Dictionary<DeviceCapability, object>
            {
                { DeviceCapability.CALIBRATION, null},
                { DeviceCapability.MEASURING_MODE_TRANSFER, null},
                { DeviceCapability.MEASURING_MODE_SELF_TRIGGERED, null},
                { DeviceCapability.MEASURING_MODE_APP_TRIGGERED, null},
                { DeviceCapability.SAMPLE_TYPE_DEVICE_SAMPLE, 1000},
                { DeviceCapability.SAMPLE_TYPE_STANDARD, 1000},
                { DeviceCapability.SAMPLE_TYPE_TARGET_SAMPLE, 1000},
                { DeviceCapability.UPLOAD_SAMPLE_TYPE_STANDARD, 1000},
                { DeviceCapability.MAX_MULTI_MEASUREMENT_AVERAGES, 4}
            };
        }

        public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default(CancellationToken))
        {
            FolderBO samplesFolder = null;
            // Only device samples have folders; standards, history and any other type return null.
            switch (sampleType)
            {
                case DeviceCapability.SAMPLE_TYPE_STANDARD:
                    // This device hasn't a folder for standards.
                    break;

                case DeviceCapability.SAMPLE_TYPE_DEVICE_SAMPLE:
                    samplesFolder = DownloadSamplesFolder();
                    break;
                case DeviceCapability.SAMPLE_TYPE_MEASUREMENT_HISTORY:
                    // The measurement history has no folders.
                    break;
            }
            return samplesFolder;
        }

        public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default(CancellationToken))
        {
            // No target folders are offered, for any sample type.
            return null;
        }

        public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            SampleBO sampleBo;

            switch (sampleType)
            {
                case DeviceCapability.SAMPLE_TYPE_STANDARD:
                    sampleBo = DownloadStandards();
                    break;
                case DeviceCapability.SAMPLE_TYPE_DEVICE_SAMPLE:
                    sampleBo = DownloadSamples(folderId);                    
                    break;
                case DeviceCapability.SAMPLE_TYPE_MEASUREMENT_HISTORY:
                    sampleBo = DownloadHistory();
                    break;
                default:
                    sampleBo = new SampleBO();
                    break;
            }
            // Runs on every result, including cached SampleBO objects and the empty fallback
            // object.
            sampleBo.CalculateLabAndColorPreview(false);

            return sampleBo;
        }

        public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Renaming is not supported on the device, so the method always returns false with an
            // empty name.
            newNameOnDevice = string.Empty;
            return false;
        }

        private static SampleBO DownloadHistory()
        {
            // The history comes from the process-wide SampleHistory singleton, not from the
            // device.
            return SampleHistory.Instance.SampleBo;
        }

        private FolderBO DownloadSamplesFolder()
        {
            try
            {
                SendNumberOfTestSeriesRsp numberOfTestSeriesRsp = Device.SendNumberOfTestSeries();
                // The cache is consulted with the current serial and series count. A changed
                // count, or a serial that changed since a download, misses the cache and forces a
                // full re-read.
                var folderBo = SamplesFolderCache.GetFolderBo(serialNumber, numberOfTestSeriesRsp.NumberOfTestSeries);

                if (folderBo == null)
                {
                    // A miss clears the whole cache, including cached sample sets, before it is
                    // rebuilt.
                    SamplesFolderCache.Clear();
                    folderBo = new FolderBO();
                    // Series are read from id 0 to count - 1. Each response is cached so that
                    // DownloadSamples can later compare checkzone counts against it.
                    for (short id = 0; id < numberOfTestSeriesRsp.NumberOfTestSeries; id++)
                    {
                        SendTestSerieRsp response = Device.SendTestSerie(id, true);
                        var idParams = response.IdParams;
                        string sampleColor = (string)idParams[IdParam.Color].Value;
                        string sampleName = (string)idParams[IdParam.StdSample].Value;
                        // Color and StdSample are joined with a space only when both are
                        // non-empty, so "Red" and "Panel A" give "Red Panel A", while "" and
                        // "Panel A" give "Panel A".
                        string folderName = sampleColor + ((sampleColor.Length > 0 && sampleName.Length > 0) ? " " : "") + sampleName;
                        var numberOfCheckZones = response.CheckzonesCountMeasured;
                        folderBo.AddSpectroMeterFolderRow(folderName, numberOfCheckZones.ToString(CultureInfo.InvariantCulture));
                        SamplesFolderCache.SetTestSerieResponse(id, response);
                    }
                    folderBo.AcceptChanges();
                    SamplesFolderCache.SetFolderBo(folderBo, serialNumber);
                }

                return folderBo;
            }
            catch (MelveNexException exp)
            {
                logger.LogDebug(exp, exp.Message);
                spectroMessageBoxHelper.ErrorWithCaption(exp.Message, SpectroLiteralsResx.ERROR);
            }
            catch (SpectrometerNotConnectedException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.NOT_CONNECTED, SpectroLiteralsResx.ERROR);
            }
            // On a device error the user sees a message and an empty FolderBO is returned instead
            // of null.
            return new FolderBO();
        }

        private SampleBO DownloadSamples(Guid folderId)
        {
            try
            {
                // Expects the folder Guid to carry the test-series id in bytes 6 and 7, which
                // BitConverter reads as a short in machine byte order.
                var id = BitConverter.ToInt16(folderId.ToByteArray(), 6);
                // The previous response is read before it is replaced below, so the checkzone
                // count of the last download can still be compared.
                SendTestSerieRsp previousTSRsp = SamplesFolderCache.GetTestSerieResponse(id);
                SendTestSerieRsp currentTSRsp = Device.SendTestSerie(id, true);
                // A series with no data returns an empty result and leaves both the cache and
                // serialNumber unchanged.
                if (currentTSRsp.Data.Count == 0)
                {
                    return new SampleBO();
                }

                SamplesFolderCache.SetTestSerieResponse(id, currentTSRsp);

                UnitIdentificationRsp unitIdentification = Device.UnitIdentification();
                serialNumber = unitIdentification.MacSerialNumber;

                SampleBO sampleBo = null;

                // The cached sample set is reused only when the checkzone count is unchanged. For
                // example, 5 and 5 reuse it, but 5 then 6 rebuilds it.
                if (previousTSRsp != null && previousTSRsp.CheckzonesCountMeasured == currentTSRsp.CheckzonesCountMeasured)
                {
                    sampleBo = SamplesFolderCache.GetSampleBo(id, currentTSRsp.CheckzonesCountMeasured);
                }

                if (sampleBo == null)
                {
                    sampleBo = new SampleBO();
                    string sampleColor = (string)currentTSRsp.IdParams[IdParam.Color].Value;
                    var numberOfCheckZones = currentTSRsp.CheckzonesCountMeasured;
                    for (short subId = 0; subId < numberOfCheckZones; subId++)
                    {
                        SendCheckzoneRsp checkzoneRsp = Device.SendCheckzone(id, subId, currentTSRsp);
                        // Each checkzone becomes one sample named "color - checkzone name", or
                        // just the checkzone name when the series has no color.
                        var sampleName = (sampleColor.Length == 0 ? "" : sampleColor + " - ") + checkzoneRsp.Name;
                        AddValues(sampleBo, checkzoneRsp, sampleName);
                    }
                    SamplesFolderCache.SetSampleBo(id, sampleBo);
                }

                return sampleBo;
            }
            catch (MelveNexException exp)
            {
                logger.LogDebug(exp, exp.Message);
                spectroMessageBoxHelper.ErrorWithCaption(exp.Message, SpectroLiteralsResx.ERROR);
            }
            catch (SpectrometerNotConnectedException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.NOT_CONNECTED, SpectroLiteralsResx.ERROR);
            }
            return new SampleBO();
        }
        
        private SampleBO DownloadStandards()
        {
            try
            {
                var sampleBo = new SampleBO();
                SendNumberOfStandardsRsp numberOfStandards = Device.SendNumberOfStandards();

                UnitIdentificationRsp unitIdentification = Device.UnitIdentification();
                serialNumber = unitIdentification.MacSerialNumber;
 
                // Ids start at 1 and stop below the reported count, so a count of 4 reads ids 1, 2
                // and 3.
                for (short id = 1; id < numberOfStandards.NumberOfStandards; id++)
                {
                    var sendStandardRsp = Device.SendStandard(id, true);
                    string sampleName = (string)sendStandardRsp.IdParams[IdParam.Color].Value;
                    // The standard's header response is passed along so that the values request
                    // can use it.
                    var sendValueStandardRsp = Device.SendValueStandard(id, sendStandardRsp);
                    AddValues(sampleBo, sendValueStandardRsp, sampleName);
                }

                return sampleBo;
            }
            catch (MelveNexException exp)
            {
                logger.LogDebug(exp, exp.Message);
                spectroMessageBoxHelper.ErrorWithCaption(exp.Message, SpectroLiteralsResx.ERROR);
            }
            catch (SpectrometerNotConnectedException)
            {
                spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.NOT_CONNECTED, SpectroLiteralsResx.ERROR);
            }
            return new SampleBO();
        }

        /// <summary>
        /// Turns one downloaded value response into a new sample with an over-white spectrum, named
        /// sampleName, and adds its sample-spectrum extension values when six geometries are in
        /// use.
        /// </summary>
        private void AddValues(SampleBO sampleBo, SendValueStandardRsp valueRsp, string sampleName)
        {
            var wspBo = new SpectrumBO();
            CopySpectrumConditionsToSpectrum(wspBo);
            IList<ProfileMeasured> profileMeasureds = valueRsp.ProfileMeasureds;
            // Captured before SetOverWhiteSpectrum appends the row, so this index later locates
            // exactly the row created for this sample.
            int sampleSpectrumIndex = sampleBo.Sample_Spectrum.Count;
            // Depends on the current conditions row, so it follows Use45Only as it stood when
            // InitSpectrumConditions last ran.
            bool measureAll = wspBo.SpectrumConditions[0].Geometry.Equals(GeometryType.GEOMETRY_MA6_Planar.Code);
            wspBo.SpectrumConditions[0].InstrumentSerialNumber = serialNumber;
            if (measureAll)
            {
                for (int i = 0; i < profileMeasureds.Count; i++)
                {
                    if (profileMeasureds[i].SpectrumTyp.Equals("ColorSpectrum"))
                    {
                        // i counts every profile, not only colour ones, so the geometry number is
                        // the profile position plus one, and the final flag is set only for
                        // position 5.
                        wspBo.AddSpectrum(profileMeasureds[i].Values, i + 1, i == 5);
                    }
                }   
            }
            else
            {
                // In 45-only mode the fourth profile is stored alone as geometry 1.
                wspBo.AddSpectrum(profileMeasureds[3].Values, 1, true);
            }

            // Passing the current Sample count targets the new sample row, which the next line
            // then reads as the last row.
            sampleBo.SetOverWhiteSpectrum(wspBo, sampleBo.Sample.Count);

            var sampleRow = sampleBo.Sample[sampleBo.Sample.Count - 1];
            sampleRow.Name = sampleName;

            SampleDS.Sample_SpectrumRow sampleSpectrumRow = sampleBo.Sample_Spectrum[sampleSpectrumIndex];

            // The temperature is stored as SurfaceTemperature, and the DateTime scale value
            // becomes both the creation and the modification date.
            double temperature = valueRsp.GetDouble(TransferScale.TempC);
            sampleSpectrumRow.SurfaceTemperature = temperature;
            DateTime dateTime = valueRsp.GetDateTime(TransferScale.DateTime);
            sampleRow.CreationDate = dateTime;
            sampleRow.ModificationDate = dateTime;

            if (measureAll)
            {
                double graininess = valueRsp.GetDouble(TransferScale.DiffuseGraininess);
                double flop = valueRsp.GetDouble(TransferScale.Flop);
                double grade15 = valueRsp.GetDouble(TransferScale.SparkleGrade15);
                double grade45 = valueRsp.GetDouble(TransferScale.SparkleGrade45);
                double grade75 = valueRsp.GetDouble(TransferScale.SparkleGrade75);
                double areaGrade15 = valueRsp.GetDouble(TransferScale.SparkleArea15);
                double areaGrade45 = valueRsp.GetDouble(TransferScale.SparkleArea45);
                double areaGrade75 = valueRsp.GetDouble(TransferScale.SparkleArea75);
                double intesityGrade15 = valueRsp.GetDouble(TransferScale.SparkleInt15);
                double intesityGrade45 = valueRsp.GetDouble(TransferScale.SparkleInt45);
                double intesityGrade75 = valueRsp.GetDouble(TransferScale.SparkleInt75);

                // Unlike the online path, the flop value is filled here. In 45-only mode no
                // extension row is added at all.
                sampleBo.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(sampleSpectrumRow, 
                    graininess, 0, 0, flop,
                    grade15, grade45, grade75,
                    areaGrade15, areaGrade45, areaGrade75,
                    intesityGrade15, intesityGrade45, intesityGrade75, 
                    0, 0, 0, 0, 0, 0);
           }
        }

        public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = default(CancellationToken))
        {
            // sampleType and clearBeforeDownload are ignored; every upload is written as
            // standards, and the device's return value is passed through.
            return Device.WriteStandards(sampleBo);
        }

        public bool NeedsCalibration { get => false; }

        /// <summary>
        /// Its values are compared against the integer CorrectionMode column of the configuration,
        /// so the numbers must match what that column stores.
        /// </summary>
        internal enum SpectrumCorrectionMode
        {
            Default = 0,
            RevertCorrection = 1,
        }
    }
}
