/*
 * Drives the colour measuring instrument through CmSdk on a port taken from the configuration row.
 * It measures reflectance on demand (Measure) or by polling for readings triggered on the device
 * (InitLocalTrigger, OnPollTimer), turns percent values into fractions and adds them to
 * SpectrumBo. It also downloads stored targets and samples into SampleBO by device group, and
 * uploads standards with optional tolerance limits. measurementLock serialises measuring and
 * polling, and downloadUploadLock serialises downloads and uploads. lastDownloadedStandardsNumName
 * and numCurrentSelectedFolder tie GetSamplesFolder, DownloadStandards, GetTargetFolders and the
 * sample download together, so their call order matters. Measuring paths call ManageCalibration
 * first, which runs the interactive calibration instead of measuring when one is due.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Konicaminolta;
using KonicaMinoltaCmSdk;

namespace KonicaMinoltaCM25d;

public sealed class KonicaMinoltaCm25dSpectroDriver : DriverBase, ISpectroDriverV2, ISpectroDriver, IDisposable,
                                                      IHasSpectroDriverConfiguration,
                                                      ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
{
   /// <summary>
   /// Single instrument identity for this driver: it supplies the logger id, display name, default
   /// measurement condition, compatibility checks, calibration plate id and the slot used to pick
   /// an uploadable spectrum.
   /// </summary>
   public static readonly InstrumentType MasterInstrumentType = InstrumentType.KonicaMinoltaCm25d;

   /// <summary>
   /// These two static forms are the keys of every dictionary built by CreateDataFormSpecData.
   /// GetSpectrum looks entries up by DataType, not by key identity, so a new DataForm with the
   /// same DataType would be found the same way.
   /// </summary>
   private static readonly DataForm DataFormSci = new()
   {
      IrradiationDirection = IrradiationDirection.SSD_IRRADIATION_DIRECTION_NONE,
      DataType = DataType.DATA_SPEC_SCI
   };

   private static readonly DataForm DataFormSce = new()
   {
      IrradiationDirection = IrradiationDirection.SSD_IRRADIATION_DIRECTION_NONE,
      DataType = DataType.DATA_SPEC_SCE
   };

   /// <summary>
   /// Static, so it is shared by every driver instance in the process. Connect clears it only after
   /// SetCalibrationInterval succeeds, so a failed attempt is retried on the next successful
   /// connect.
   /// </summary>
   private static bool firstConnection = true;

   /// <summary>
   /// ConfigurationRow always reads row 0 of this dataset, so it must keep at least one row.
   /// LoadConfiguration and CreateDefaultConfiguration replace the instance, while the
   /// ConfigurationDS setter merges into the existing one.
   /// </summary>
   private Cm25dConfig configurationDs;
   private readonly ISpectrometerLogger logger;
   private readonly CmSdk cmSdk;
   private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

   /// <summary>
   /// Reported as the count limit for the download and upload capabilities, and used by the upload
   /// space check. For example, 990 targets on the device plus 15 samples gives 1005, which is over
   /// 1000, so the upload is refused before anything is written.
   /// </summary>
   private const int MaxTargetsSupportedByDevice = 1000;

   /// <summary>
   /// Measure and InitLocalTrigger take this lock with a lock statement. OnPollTimer uses
   /// Monitor.TryEnter, so a tick that arrives during a measurement is skipped instead of blocking
   /// the timer thread.
   /// </summary>
   private readonly Object measurementLock = new();
   private System.Timers.Timer? pollTimer;
   /// <summary>
   /// Milliseconds between poll ticks. The same constant is also passed as an argument when
   /// spectrum condition rows are created.
   /// </summary>
   private const int PollTimerInterval = 400;
   /// <summary>
   /// Null until GetInstrumentInfo succeeds. Once set, SerialNumber returns it without touching the
   /// device, and InitSpectrumConditions writes it into the conditions row.
   /// </summary>
   private int? instrumentSerialNumber;
   /// <summary>
   /// Group number 0 stands for targets assigned to no group. It is always the first folder listed,
   /// RenameGroupFolder refuses to rename it, and FillSampleBoWithTargets gives it its own filter
   /// rule.
   /// </summary>
   private const int NoGroupNumIndex = 0;
   private const string NoGroupName = "No group";
   /// <summary>
   /// Group number of the folder whose standards were downloaded last. GetGroups resets it to -1
   /// and DownloadStandards sets it from the folder name. It is then read by
   /// FillSampleBoWithTargets, the private DownloadSamples and GetTargetFolders.
   /// </summary>
   private int numCurrentSelectedFolder;
   private readonly object downloadUploadLock = new();
   /// <summary>
   /// The outer key is the device group number and the inner map goes from target number to target
   /// name. AddGroupToFolderBo registers an empty inner map for each listed group, and
   /// FillSampleBoWithTargets fills the inner map of the selected group. GetTargetFolders lists
   /// that inner map.
   /// </summary>
   private readonly Dictionary<int, Dictionary<int, string>> lastDownloadedStandardsNumName = new();
   private const string MavString = "MAV";

   protected override InstrumentType DriverMasterInstrumentType
   {
      get
      {
         return MasterInstrumentType;
      }
   }

   /// <summary>
   /// Builds a fresh map for each reading, with null values for SCI and SCE, so data from an
   /// earlier reading can never be mistaken for the current one.
   /// </summary>
   private static Dictionary<DataForm, SpecData?> CreateDataFormSpecData()
   {
      return new Dictionary<DataForm, SpecData?>
      {
         { DataFormSci, null },
         { DataFormSce, null }
      };
   }

   /// <summary>
   /// Only the major version decides. "1.20" splits into ["1","20"], and 1 &gt;= 1 returns the
   /// list, while "0.9" returns null. A non-numeric first part makes int.Parse throw
   /// FormatException. UGloss is not in this list.
   /// </summary>
   private static List<CmSdk.CmToleranceId>? GetSupportedToleranceIds(string version)
   {
      var splitVersion = version.Split('.');
      List<CmSdk.CmToleranceId>? supportedToleranceIds = null;
      if (0 < splitVersion.Length && 1 <= int.Parse(splitVersion[0]))
      {
         supportedToleranceIds = new List<CmSdk.CmToleranceId>
         {
            CmSdk.CmToleranceId.UL,
            CmSdk.CmToleranceId.Ua,
            CmSdk.CmToleranceId.Ub,
            CmSdk.CmToleranceId.UC,
            CmSdk.CmToleranceId.Uh,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_Lh,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_ah,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_bh,
            CmSdk.CmToleranceId.UX,
            CmSdk.CmToleranceId.UY,
            CmSdk.CmToleranceId.UZ,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_x,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_y,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_Ch,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_T,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_WI,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_YI,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_NO,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_BB,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_CIEWD,
            CmSdk.CmToleranceId.CIELab_dE,
            CmSdk.CmToleranceId.DCMC,
            CmSdk.CmToleranceId.DE94,
            CmSdk.CmToleranceId.DE2000,
            CmSdk.CmToleranceId.DEhunter,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_DE_ISO2470,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_BI,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_Seme,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_MI,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_SD,
            CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_BrightnessY,
            CmSdk.CmToleranceId.UOpacity
         };
      }

      return supportedToleranceIds;
   }

   /// <summary>
   /// The logger must exist before CmSdk, which takes it. LoadConfiguration must run before
   /// InitSpectrumConditions, because the latter reads the specular mode from ConfigurationRow.
   /// </summary>
   public KonicaMinoltaCm25dSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
   {
      logger = objectFactory.Create<ISpectrometerLogger>();
      logger.SetDriverId(MasterInstrumentType.InstrumentId);
      spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
      cmSdk = new CmSdk(logger);

      LoadConfiguration();
      InitSpectrumConditions();
   }

   /// <summary>
   /// Reads the XML file when it exists. An empty table, a missing file or any exception while
   /// reading leads to CreateDefaultConfiguration, so ConfigurationRow always has a row to return
   /// afterwards. The file itself is left untouched until the next save.
   /// </summary>
   private void LoadConfiguration()
   {
      try
      {
         logger.LogDebug("Loading configuration.");
         var fileFullFileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
         configurationDs = new Cm25dConfig();
         if (File.Exists(fileFullFileName))
         {
            logger.LogDebug("Loading configuration from file.");
            configurationDs.ReadXml(fileFullFileName);
         }

         // The pattern fails both for a null dataset and for a Configuration table with zero rows.
         if (configurationDs is not { Configuration.Count: >= 1 })
         {
            CreateDefaultConfiguration();
         }
      }
      catch (Exception ex)
      {
         logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
         CreateDefaultConfiguration();
      }
   }

   /// <summary>
   /// Starts from a new dataset, so partial data left by a failed ReadXml is discarded. It then
   /// adds exactly one row built from library defaults for calibration, download and upload
   /// settings and the default measurement condition of this instrument.
   /// </summary>
   private void CreateDefaultConfiguration()
   {
      logger.LogDebug("Creating default configuration.");
      configurationDs = new Cm25dConfig();

      configurationDs.Configuration.AddConfigurationRow("Auto", CalibrationInterval.Default(),
                                                        CalibrationDate.DefaultLastCalibrationDate(),
                                                        DownloadUpload.DefaultDownloadLimitsEnabled(),
                                                        DownloadUpload.DefaultUploadLimitsEnabled(),
                                                        DownloadUpload.DefaultShowInactiveGroups(),
                                                        MeasurementConditionScie
                                                      .Default(MasterInstrumentType).Id);
   }

   public override string DriverDisplayName
   {
      get
      {
         return DisplayName;
      }
   }

   public static string DisplayName
   {
      get
      {
         return MasterInstrumentType.DisplayName;
      }
   }

   /// <summary>
   /// Merges into the existing dataset instead of replacing it, so the ConfigurationControl built
   /// around configurationDs keeps seeing the same instance. Spectrum conditions are rebuilt even
   /// when the same instance is assigned, because the specular setting may have changed.
   /// </summary>
   public DataSet ConfigurationDS
   {
      get
      {
         return configurationDs;
      }
      set
      {
         if (configurationDs != value)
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

   /// <summary>
   /// SCI maps to d8 geometry with "SPIN", SCE to d8 with "SPEX", and SCI plus SCE to the combined
   /// geometry with "NA". UploadStandards switches on these same three strings to choose meas_scie,
   /// so they must stay in step. Any other value gives empty strings.
   /// </summary>
   private void GetGeometryTypeAndSpecularComponent(MeasCondScie measCondScie, out string geometryType,
                                                    out string specularComponent)
   {
      switch (measCondScie)
      {
         case MeasCondScie.MEAS_COND_SCI:
            geometryType = GeometryType.GEOMETRY_D8.Code;
            specularComponent = "SPIN";
            break;
         case MeasCondScie.MEAS_COND_SCE:
            geometryType = GeometryType.GEOMETRY_D8.Code;
            specularComponent = "SPEX";
            break;
         case MeasCondScie.MEAS_COND_SCI_SCE:
            geometryType = GeometryType.GEOMETRY_D8_SCI_SCE.Code;
            specularComponent = "NA";
            break;
         default:
            logger.LogDebug("unsupported measCondScie:{0}", measCondScie);
            geometryType = "";
            specularComponent = "";
            break;
      }
   }

   /// <summary>
   /// Clears the table first, so SpectrumConditionsRow (row 0) is always the current settings. The
   /// row uses the R4001031 format, the same one ConvertSpectrumFormatTo31 converts into. The
   /// serial number stays blank until GetInstrumentInfo has cached it, which is why
   /// GetInstrumentInfo calls this method again.
   /// </summary>
   private void InitSpectrumConditions()
   {
      logger.LogDebug("Init spectrum conditions.");
      var measCondScie = GetSpecularModeFromConfiguration();
      GetGeometryTypeAndSpecularComponent(measCondScie, out var geometryType, out var specularComponent);

      var spectrumFormat = SpectrumFormat.R4001031;
      SpectrumConditions.Clear();
      SpectrumConditions.SpectrumConditions
                        .AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(), "Reflectance", geometryType,
                                                  specularComponent,
                                                  spectrumFormat.FirstValue, spectrumFormat.Step, spectrumFormat.ValuesCount, "nm",
                                                  "absolute", (string)SpectrumOriginType.Measured,
                                                  SupplierName, MasterInstrumentType.InstrumentId,
                                                  instrumentSerialNumber.HasValue ? instrumentSerialNumber.ToString()! : string.Empty,
                                                  string.Empty, MavString, PollTimerInterval, 2);
   }

   /// <summary>
   /// Leaves the connection open, because the poll timer keeps talking to the device afterwards.
   /// Pending trigger data is deleted before trigger mode is switched on, so the first tick does
   /// not pick up an old reading. If the specular mode cannot be aligned, the method returns false
   /// before trigger mode is switched on and before the timer exists.
   /// </summary>
   public bool InitLocalTrigger()
   {
      if (!Connect(out var errorMessage, ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
         return false;
      }

      GetInstrumentInfo();

      lock (measurementLock)
      {
         cmSdk.DeleteTriggerData(ComPort);
         if (!ManageSpecularMode())
         {
            return false;
         }

         cmSdk.SetTriggerMode(OnOff.ON, ComPort);

         CreatePollTimer();
         pollTimer!.Start();
      }

      return true;
   }

   /// <summary>
   /// Disposes any earlier timer first, so calling InitLocalTrigger again never leaves two timers
   /// firing into OnPollTimer.
   /// </summary>
   private void CreatePollTimer()
   {
      DeleteCurrentPollTimer();
      pollTimer = new System.Timers.Timer();
      pollTimer.Interval = PollTimerInterval;
      pollTimer.Elapsed += OnPollTimer;
   }

   /// <summary>
   /// Unsubscribes before disposing and sets the field to null. The null-conditional Start calls in
   /// OnPollTimer rely on that null.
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
   /// Stops the timer first, so a slow device exchange cannot overlap the next tick. After reading,
   /// it deletes the trigger data so the same reading is not taken twice. Trigger mode is switched
   /// off while calibration or AddSpectrum runs and switched back on in the inner finally. Every
   /// early return still passes through the outer finally, which restarts the timer and releases
   /// the lock.
   /// </summary>
   private void OnPollTimer(object sender, ElapsedEventArgs e)
   {
      pollTimer?.Stop();

      // Measure or InitLocalTrigger holds the lock. Restarting the timer here makes the tick retry
      // about PollTimerInterval later instead of waiting.
      if (!Monitor.TryEnter(measurementLock))
      {
         pollTimer?.Start();
         return;
      }

      try
      {
         var hasNewData = IsThereData.NONE;
         if (!cmSdk.IsThereTriggerData(ref hasNewData, ComPort))
         {
            return;
         }

         if (hasNewData == IsThereData.NONE)
         {
            return;
         }

         // A new map for each reading. TryToReadLatestData receives this instance and AddSpectrum
         // reads the entries found in it.
         var dataFormSpecData = CreateDataFormSpecData();
         if (!CmSdk.TryToReadLatestData(out var message, dataFormSpecData, ComPort))
         {
            return;
         }

         cmSdk.DeleteTriggerData(ComPort);

         try
         {
            cmSdk.SetTriggerMode(OnOff.OFF, ComPort);
            // When a calibration is due, ManageCalibration runs it and returns false, so this
            // triggered reading is discarded and never added.
            if (ManageCalibration())
            {
               AddSpectrum(dataFormSpecData);
            }
         }
         catch (Exception pollException)
         {
            logger.LogError(pollException, "Exception");
         }
         finally
         {
            cmSdk.SetTriggerMode(OnOff.ON, ComPort);
         }
      }
      catch (Exception exOuter)
      {
         logger.LogError(exOuter, "Exception");
      }
      finally
      {
         pollTimer?.Start();
         Monitor.Exit(measurementLock);
      }
   }

   /// <summary>
   /// Always true for this instrument, matching the LocalTrigger capability reported by
   /// GetDeviceCapabilities.
   /// </summary>
   public bool IsLocalTrigger()
   {
      return true;
   }

   /// <summary>
   /// Returns the SDK connect result unchanged. Only the first successful connect in the process
   /// also sends a calibration interval of 24 to the device, and a failure there is only logged, so
   /// the connect still counts as successful.
   /// </summary>
   private bool Connect(out string? errorMessage, int comPort)
   {
      var result = cmSdk.Connect(out errorMessage, comPort);
      if (result && firstConnection)
      {
         if (cmSdk.SetCalibrationInterval(24, comPort))
         {
            firstConnection = false;
         }
         else
         {
            logger.LogDebug("Cannot SetCalibrationInterval on {0}", comPort);
         }
      }

      return result;
   }

   private void Disconnect(int comPort)
   {
      cmSdk.Disconnect(comPort);
   }

   /// <summary>
   /// The whole sequence runs under measurementLock, so poll ticks skip while it runs. The order is
   /// connect, align specular mode, check calibration, measure, read and add. Device failures show
   /// a message and return false. A due calibration or a reading without SCI or SCE also returns
   /// false, but with no error box. This path does not disconnect.
   /// </summary>
   public bool Measure()
   {
      lock (measurementLock)
      {
         logger.LogDebug("Measuring");
         if (!Connect(out var errorMessage, ComPort))
         {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return false;
         }

         if (!ManageSpecularMode())
         {
            return false;
         }

         if (!ManageCalibration())
         {
            return false;
         }

         if (cmSdk.PerformMeasurement(out errorMessage, ComPort))
         {
            var dataFormSpecData = CreateDataFormSpecData();
            if (!CmSdk.TryToReadLatestData(out errorMessage, dataFormSpecData, ComPort))
            {
               spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
               return false;
            }

            if (!AddSpectrum(dataFormSpecData))
            {
               return false;
            }
         }
         else
         {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return false;
         }
      }

      return true;
   }

   /// <summary>
   /// Picks the first entry whose DataType matches. The comparison with the default pair covers the
   /// not-found case, and a null value (form not filled by the read) leaves spectrum null. A found
   /// spectrum is scaled from percent to fraction by ConvertSpectrum.
   /// </summary>
   private void GetSpectrum(Dictionary<DataForm, SpecData?> dataFormSpecData, DataType dataType,
                            out double[]? spectrum)
   {
      spectrum = null;
      var pair = dataFormSpecData.FirstOrDefault(e => e.Key.DataType == dataType);
      if (default(KeyValuePair<DataForm, SpecData?>).Equals(pair) == false && pair.Value != null)
      {
         spectrum = ConvertSpectrum(pair.Value.Spec.ToArray());
      }
   }

   /// <summary>
   /// Fills two spectrum objects from one reading: the driver's SpectrumBo and a separate
   /// emptySpectrum that becomes the new sample's over-white spectrum. With both modes, SCI takes
   /// slot 1 and SCE slot 2. A lone SCE takes slot 1, so a reading with only 31 SCE values ends up
   /// as SpectrumBo slot 1. The conditions are copied first, so both objects carry the current
   /// geometry and specular values.
   /// </summary>
   private bool AddSpectrum(Dictionary<DataForm, SpecData?> dataFormSpecData)
   {
      if (dataFormSpecData == null)
      {
         return false;
      }

      GetSpectrum(dataFormSpecData, DataType.DATA_SPEC_SCI, out var sci);
      var hasSci = sci is { Length: > 0 };

      GetSpectrum(dataFormSpecData, DataType.DATA_SPEC_SCE, out var sce);
      var hasSce = sce is { Length: > 0 };

      var emptySpectrum = new SpectrumBO();

      CopySpectrumConditionsToSpectrum(SpectrumBo);
      CopySpectrumConditionsToSpectrum(emptySpectrum);

      SpectrumDS.SpectrumRow? spectrum;

      if (hasSci & hasSce)
      {
         spectrum = SpectrumBo.AddSpectrum(sci!, 1);
         emptySpectrum.AddSpectrum(sci!, 1);

         SpectrumBo.AddSpectrum(sce!, 2);
         emptySpectrum.AddSpectrum(sce!, 2);
      }
      else if (hasSci)
      {
         spectrum = SpectrumBo.AddSpectrum(sci!, 1);
         emptySpectrum.AddSpectrum(sci!, 1);
      }
      else if (hasSce)
      {
         spectrum = SpectrumBo.AddSpectrum(sce!, 1);

         emptySpectrum.AddSpectrum(sce!, 1);
      }
      else
      {
         logger.LogError("no sci or sce spectrum found");
         return false;
      }

      // Creates SampleBO on first use and appends one sample row per reading. The row takes its
      // Sample_OID from the slot 1 spectrum row, which links the sample to the spectrum just
      // added.
      SpectrumBo.SampleBO ??= new SampleBO();
      var sampleRow = SpectrumBo.SampleBO.AddEmptyRealSampleRow();
      if (spectrum != null)
      {
         sampleRow.Sample_OID = spectrum.Spectrum_OID;
      }

      SpectrumBo.SampleBO.SetOverWhiteSpectrum(emptySpectrum, sampleRow);
      SpectrumBo.SetVisibilityAndFireChangedEvent();

      FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.DataArrived);

      // Records the result in the shared history. DownloadHistory returns this collection later.
      SampleHistory.Instance.Add(SpectrumBo);
      return true;
   }

   /// <summary>
   /// Dictionary keys are unique, so the filter yields zero or one entry. One entry gives the
   /// spectrum converted to fractions, and none gives null.
   /// </summary>
   private double[]? GetSpectrumFromDataPack(Dictionary<DataId, List<double>> data, DataId id)
   {
      var sceSpectrumItems = data.Where(d => d.Key == id).ToList();
      if (1 == sceSpectrumItems.Count)
      {
         var sceSpectrum = sceSpectrumItems.ElementAt(0).Value;
         return ConvertSpectrum(sceSpectrum.ToArray());
      }

      return null;
   }

   /// <summary>
   /// The device reports percent, so each value is divided by 100: 45.3 becomes 0.453. The raw
   /// values are logged joined by ';' before the converted array is returned.
   /// </summary>
   private double[]? ConvertSpectrum(double[]? spectrum)
   {
      var values = new List<double>();

      var sb = new StringBuilder("Spectrum: ");

      foreach (var percentValue in spectrum)
      {
         sb.Append(percentValue).Append(';');
         values.Add(percentValue / 100.0);
      }

      logger.LogDebug(sb.ToString());
      return values.ToArray();
   }

   /// <summary>
   /// Maps the stored number to a mode: 0 is SCI, 1 is SCE and 2 is both. A null column counts as
   /// 0. Any other number, such as 7, is logged and falls back to SCI.
   /// </summary>
   private MeasCondScie GetSpecularModeFromConfiguration()
   {
      var intSpecularComponent = ConfigurationRow.IsSpecularComponentNull() ? 0 : ConfigurationRow.SpecularComponent;
      switch (intSpecularComponent)
      {
         case 0:
            return MeasCondScie.MEAS_COND_SCI;
         case 1:
            return MeasCondScie.MEAS_COND_SCE;
         case 2:
            return MeasCondScie.MEAS_COND_SCI_SCE;
         default:
            logger.LogDebug("Invalid specular configuration value {0}", intSpecularComponent);
            return MeasCondScie.MEAS_COND_SCI;
      }
   }

   /// <summary>
   /// Reads the device's current mode and writes only when it differs from the configuration, so a
   /// device already in the right mode gets no write. On a failed read or write, the SDK message is
   /// shown and false is returned.
   /// </summary>
   private bool ManageSpecularMode()
   {
      if (!cmSdk.GetSpecularComponent(out var errorMessage, out var currentMeasCondScie, ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
         return false;
      }

      var measCondScie = GetSpecularModeFromConfiguration();

      if (measCondScie != currentMeasCondScie)
      {
         if (!cmSdk.SetSpecularComponent(out errorMessage, measCondScie, ComPort))
         {
            spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
            return false;
         }
      }

      return true;
   }

   /// <summary>
   /// The public calibration entry. The result of ManageSpecularMode is ignored, so calibration
   /// still goes ahead when the mode could not be aligned, after its error box has been shown. The
   /// connection is not closed here.
   /// </summary>
   public void Calibrate()
   {
      if (!Connect(out var errorMessage, ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
         return;
      }

      ManageSpecularMode();

      CalibrateInternal();
   }

   /// <summary>
   /// Interactive sequence: an optional incompatibility warning that can be accepted, then zero
   /// calibration, then white calibration on the plate the SDK reports. Cancel at any prompt shows
   /// the aborted message and stops. DoEvents processes pending window messages after each dialog
   /// before a blocking device call. Only after white calibration succeeds is LastCalTrans stamped
   /// and saved, so an aborted or failed run leaves NeedsCalibration as it was.
   /// </summary>
   private void CalibrateInternal()
   {
      var message = string.Empty;
      // GetInstrumentInfo also caches the serial number, rebuilds spectrum conditions and saves
      // configuration, so the compatibility check has these side effects too.
      if (!CmSdk.CheckInstrumentCompatibility(
             GetInstrumentInfo(), MasterInstrumentType, ref message))
      {
         if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(message, SpectroLiteralsResx.Calibration)
          == SpectroMessageBoxHelperDialogResult.Cancel)
         {
            spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted,
                                                           SpectroLiteralsResx.Information);
            return;
         }
      }

      if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.PerformZeroCalibration,
                                                              SpectroLiteralsResx.Calibration)
       == SpectroMessageBoxHelperDialogResult.Cancel)
      {
         spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted,
                                                        SpectroLiteralsResx.Information);
         return;
      }

      System.Windows.Forms.Application.DoEvents();
      if (!cmSdk.PerformZeroCalibration(ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed,
                                                  SpectroLiteralsResx.ERROR);
         return;
      }

      var calibrationPlateId = CmSdk.CalibrationPlateId(MasterInstrumentType, ComPort);
      if (spectroMessageBoxHelper.OkCancelQuestionWithCaption(
                                   string.Format(TextRes.PerformWhiteCalibration, calibrationPlateId),
                                   SpectroLiteralsResx.Calibration)
       == SpectroMessageBoxHelperDialogResult.Cancel)
      {
         spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationAborted,
                                                        SpectroLiteralsResx.Information);
         return;
      }

      System.Windows.Forms.Application.DoEvents();
      if (!cmSdk.PerformWhiteCalibration(ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.CalibrationFailed,
                                                  SpectroLiteralsResx.ERROR);
         return;
      }

      spectroMessageBoxHelper.InformationWithCaption(SpectroLiteralsResx.CalibrationComplete,
                                                     SpectroLiteralsResx.Information);
      UpdateConfigurationRow();
      SaveConfiguration();
      (this.ConfigurationControl as ConfigurationControl)?.PostCheckConnection();
   }

   /// <summary>
   /// Hides the base member with new. It builds a success text from name, serial, MAV, version and
   /// calibration plate id, and puts any incompatibility text before it while still returning true.
   /// An exception logs and returns false with CannotConnect, and the finally block disconnects on
   /// every path.
   /// </summary>
   public new bool CheckConnection(out string message, bool suppressMessageBoxes = false)
   {
      try
      {
         if (!Connect(out message, ComPort))
         {
            return false;
         }

         var instrumentInfo = GetInstrumentInfo();
         if (instrumentInfo == null)
         {
            message = SpectroLiteralsResx.CannotConnect;
            return false;
         }

         message = string.Format(TextRes.CheckConnectionSuccessMessage, instrumentInfo.Name,
                                 instrumentInfo.SerialNum, MavString,
                                 instrumentInfo.Version,
                                 CmSdk.CalibrationPlateId(MasterInstrumentType, ComPort));

         var incompatibilityMessage = string.Empty;
         if (!CmSdk.CheckInstrumentCompatibility(
                instrumentInfo, MasterInstrumentType, ref incompatibilityMessage))
         {
            message = incompatibilityMessage + Environment.NewLine + message;
         }
      }
      catch (Exception e)
      {
         logger.LogError(e, "Exception");
         message = SpectroLiteralsResx.CannotConnect;
         return false;
      }
      finally
      {
         Disconnect(ComPort);
      }

      return true;
   }

   /// <summary>
   /// Besides returning the info, it caches the serial number, rebuilds the spectrum conditions so
   /// they carry that serial, and saves configuration. A null result leaves the cached serial
   /// unchanged and skips both steps.
   /// </summary>
   private InstrumentInfo? GetInstrumentInfo()
   {
      var instrumentInfo = cmSdk.GetInstrumentInfo(ComPort);
      if (instrumentInfo == null)
      {
         return null;
      }

      instrumentSerialNumber = instrumentInfo.SerialNum;
      InitSpectrumConditions();
      SaveConfiguration();
      return instrumentInfo;
   }

   /// <summary>
   /// Each read builds a new control bound to the live configurationDs, so edits made in it land in
   /// the dataset this driver reads.
   /// </summary>
   public Selratia.Spectrometer.Windows.OnTheWayOut.UI.ConfigurationControlBase? ConfigurationControl
   {
      get
      {
         return new ConfigurationControl(configurationDs, spectroMessageBoxHelper);
      }
   }

   /// <summary>
   /// The resource name is the type's namespace plus "CM25d.jpg". Image.FromStream needs its stream
   /// for the life of the image, so the image is copied into a new Bitmap before the using
   /// declaration disposes the stream. A missing resource gives null.
   /// </summary>
   public Image? InstrumentImage
   {
      get
      {
         using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream($"{GetType().Namespace}.CM25d.jpg");
         return stream == null ? null : new Bitmap(Image.FromStream(stream));
      }
   }

   /// <summary>
   /// The timer is deleted before disconnecting, so no tick can start device I/O on a port that is
   /// being closed.
   /// </summary>
   public void Dispose()
   {
      DeleteCurrentPollTimer();
      Disconnect(ComPort);
   }

   /// <summary>
   /// Flag capabilities carry null, while the download and upload capabilities carry the
   /// 1000-target limit as their value.
   /// </summary>
   public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
   {
      var result = new Dictionary<DeviceCapability, object>();
      result.Add(DeviceCapability.LocalTrigger, null);
      result.Add(DeviceCapability.ClearAfterDownloadSample, null);
      result.Add(DeviceCapability.ClearAfterDownloadStandard, null);
      result.Add(DeviceCapability.ClearBeforeUploadStandard, null);
      result.Add(DeviceCapability.DownloadSample, MaxTargetsSupportedByDevice);
      result.Add(DeviceCapability.UploadStandard, MaxTargetsSupportedByDevice);
      result.Add(DeviceCapability.DownloadStandard, MaxTargetsSupportedByDevice);
      result.Add(DeviceCapability.DownloadHistory, MaxTargetsSupportedByDevice);
      result.Add(DeviceCapability.DeleteAllSamples, null);
      return result;
   }

   /// <summary>
   /// For example, (3, "Blue") gives "3: Blue". The other two helpers below parse this format back.
   /// </summary>
   private static string GetNameWithNumIndex(int numIndex, string name)
   {
      return $"{numIndex}: {name}";
   }

   /// <summary>
   /// "3: Blue" gives 3. A name with no colon gives -1. A non-numeric prefix such as "x: Blue"
   /// makes TryParse fail and set 0, which equals NoGroupNumIndex.
   /// </summary>
   private static int GetNumIndexByName(string name)
   {
      var numIndex = -1;

      var splitIndex = name.IndexOf(':');
      if (splitIndex > -1)
      {
         int.TryParse(name.Substring(0, splitIndex), out numIndex);
      }

      return numIndex;
   }

   /// <summary>
   /// Skips the colon and the one space that GetNameWithNumIndex inserts, so "3: Blue" gives
   /// "Blue". A name with no colon is returned unchanged.
   /// </summary>
   private static string GetNameWithoutNumIndex(string name)
   {
      var nameWithoutNumIndex = name;

      var splitIndex = name.IndexOf(':');
      if (splitIndex > -1)
      {
         nameWithoutNumIndex = name.Substring(splitIndex + 2);
      }

      return nameWithoutNumIndex;
   }

   /// <summary>
   /// The public entry that dispatches by capability under downloadUploadLock. An unhandled
   /// capability, like a null result, becomes an empty SampleBO. Lab values and colour previews are
   /// calculated on every result, history included.
   /// </summary>
   public SampleBO DownloadSamples(DeviceCapability deviceCapability, Guid folderId, Boolean clearAfterDownload,
                                   string name, CancellationToken cancellationToken = default)
   {
      lock (downloadUploadLock)
      {
         SampleBO? sampleBo = null;
         switch (deviceCapability)
         {
            case DeviceCapability.DownloadStandard:
               sampleBo = DownloadStandards(name, cancellationToken);
               break;
            case DeviceCapability.DownloadSample:
               sampleBo = DownloadSamples(name, cancellationToken);
               break;
            case DeviceCapability.DownloadHistory:
               sampleBo = DownloadHistory();
               break;
         }

         sampleBo ??= new SampleBO();
         sampleBo.CalculateLabAndColorPreview();
         return sampleBo;
      }
   }

   /// <summary>
   /// Parses the group number from the old name and re-prefixes the bare new name with it. Old "3:
   /// Blue" with new "Navy" renames device group 3 to "Navy" and reports "3: Navy". The no-group
   /// folder is refused. On device failure or exception, newNameOnDevice goes back to oldName, and
   /// the exception is rethrown after the finally block disconnects.
   /// </summary>
   public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice,
                                 CancellationToken cancellationToken = default)
   {
      var numIndex = GetNumIndexByName(oldName);
      if (NoGroupNumIndex == numIndex)
      {
         newNameOnDevice = oldName;
         return false;
      }

      newNameOnDevice = string.Empty;

      if (!Connect(out var errorMessage, ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
         return false;
      }

      try
      {
         var groupName = GetNameWithoutNumIndex(newName);
         newNameOnDevice = GetNameWithNumIndex(numIndex, groupName);

         if (cmSdk.SetGroupName(numIndex, groupName, ComPort))
         {
            return true;
         }

         newNameOnDevice = oldName;
         return false;
      }
      catch (Exception e)
      {
         newNameOnDevice = oldName;
         logger.LogDebug(e, "Exception");
         throw;
      }
      finally
      {
         Disconnect(ComPort);
      }
   }

   /// <summary>
   /// Returns the shared history filled by AddSpectrum; no device access is needed.
   /// </summary>
   private SampleBO DownloadHistory()
   {
      return SampleHistory.Instance.SampleBo;
   }

   /// <summary>
   /// Only standards have folders. Sample and history views get a null FolderBO. Loading standard
   /// folders clears the target-name cache, so GetTargetFolders stays empty until standards are
   /// downloaded again.
   /// </summary>
   public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = default)
   {
      lock (downloadUploadLock)
      {
         FolderBO? folderBo = null;
         switch (sampleType)
         {
            case DeviceCapability.DownloadStandard:
               lastDownloadedStandardsNumName.Clear();
               folderBo = GetGroups(cancellationToken);
               break;
            case DeviceCapability.DownloadSample or DeviceCapability.DownloadHistory:
               // no folders possible in sample view
               break;
         }

         return folderBo;
      }
   }

   /// <summary>
   /// Cancellation before or after connecting returns an empty folder set. It resets
   /// numCurrentSelectedFolder to -1, so a later sample download does not filter by group until
   /// DownloadStandards selects a folder. ShowInactiveGroups chooses between listing all groups and
   /// listing only the active ones. Exceptions are logged and rethrown, and the finally block
   /// always disconnects.
   /// </summary>
   private FolderBO GetGroups(CancellationToken cancellationToken)
   {
      if (cancellationToken.IsCancellationRequested)
      {
         return new FolderBO();
      }

      if (!Connect(out var errorMessage, ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
         return new FolderBO();
      }

      try
      {
         if (cancellationToken.IsCancellationRequested)
         {
            return new FolderBO();
         }

         lastDownloadedStandardsNumName.Clear();
         numCurrentSelectedFolder = -1;
         var folderBo = new FolderBO();

         if (!ConfigurationRow.ShowInactiveGroups)
         {
            return FillActiveGroups(cancellationToken, folderBo);
         }

         return FillAllGroups(cancellationToken, folderBo);
      }
      catch (Exception e)
      {
         logger.LogDebug(e, "Exception");
         throw;
      }
      finally
      {
         Disconnect(ComPort);
      }
   }

   /// <summary>
   /// Lists "0: No group" first, then groups 1 to 50 named from indices 0 to 49 of the device list.
   /// If the list read fails, only the no-group folder is returned.
   /// </summary>
   private FolderBO FillAllGroups(CancellationToken cancellationToken, FolderBO folderBo)
   {
      if (cancellationToken.IsCancellationRequested)
      {
         return new FolderBO();
      }

      // add "no group"
      AddGroupToFolderBo(folderBo, NoGroupNumIndex, NoGroupName);

      if (cmSdk.GetAllGroups(out var groupNames, ComPort))
      {
         for (var i = 0; i < 50; ++i)
         {
            AddGroupToFolderBo(folderBo, i + 1, groupNames[i]);
         }
      }

      folderBo.AcceptChanges();
      return folderBo;
   }


   /// <summary>
   /// "0: No group" is added first, and 0 is skipped in the active list so Dictionary.Add in
   /// AddGroupToFolderBo does not meet a duplicate key. Names are read one group at a time, and a
   /// group whose name read fails is left out of the folder set.
   /// </summary>
   private FolderBO FillActiveGroups(CancellationToken cancellationToken, FolderBO folderBo)
   {
      if (!cmSdk.GetActiveGroup(out var numberListGroup, ComPort))
      {
         logger.LogDebug("Groups could not be loaded");
      }

      AddGroupToFolderBo(folderBo,NoGroupNumIndex, NoGroupName);

      foreach (var numNameGroup in numberListGroup)
      {
         if (NoGroupNumIndex == numNameGroup)
         {
            continue;
         }

         if (cancellationToken.IsCancellationRequested)
         {
            return new FolderBO();
         }

         var groupName = string.Empty;
         var result = cmSdk.GetGroupName(ref groupName, numNameGroup, ComPort);
         if (result)
         {
            AddGroupToFolderBo(folderBo, numNameGroup, groupName);
         }
      }

      folderBo.AcceptChanges();
      return folderBo;
   }

   /// <summary>
   /// Adds the "n: name" folder row and registers an empty target-name map for the group.
   /// Dictionary.Add throws on a repeated group number, which is why callers clear the cache first.
   /// </summary>
   private void AddGroupToFolderBo(FolderBO folderBo, int groupNum, string groupName)
   {
      folderBo.AddSpectroMeterFolderRow(GetNameWithNumIndex(groupNum, groupName),
                                        string.Empty);

      lastDownloadedStandardsNumName.Add(groupNum, new Dictionary<int, string>());
   }

   /// <summary>
   /// Reads samples 1 to the device count. Failed reads and reads without data are skipped, and
   /// index counts only the samples actually added, so SampleBO rows stay contiguous. The name can
   /// be a target entry from GetTargetFolders; the group filter below then applies. Cancellation
   /// between reads discards everything read so far and returns an empty SampleBO.
   /// </summary>
   private SampleBO DownloadSamples(string name, CancellationToken cancellationToken)
   {
      if (cancellationToken.IsCancellationRequested)
      {
         return new SampleBO();
      }

      logger.LogDebug("Download samples: {0}", name);

      // this needs to connect everytime to read samples!
      if (!Connect(out var errorMessage, ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
         return new SampleBO();
      }

      try
      {
         var sampleBo = new SampleBO();

         if (!cmSdk.GetSampleCount(out var numSamples, ComPort))
         {
            return sampleBo;
         }

         if (cancellationToken.IsCancellationRequested)
         {
            return sampleBo;
         }

         var numGroup = GetNumIndexByName(name);

         var index = 0;
         for (var i = 1; i <= numSamples; i++)
         {
            if (cancellationToken.IsCancellationRequested)
            {
               return new SampleBO();
            }

            var sampleDataPack = new SampleDataPack();

            if (!cmSdk.GetSampleDataPack(i, sampleDataPack, ComPort))
            {
               continue;
            }

            if (cancellationToken.IsCancellationRequested)
            {
               return new SampleBO();
            }

            if (0 >= sampleDataPack.data.Count)
            {
               continue;
            }

            // Filters only when the parsed number is a target listed under the selected folder.
            // With name "12: Red" and target 12 cached under the selected group, a sample whose
            // relation_target is 7 is skipped. A name with no prefix gives -1, and every sample is
            // kept.
            if (numGroup > -1 && lastDownloadedStandardsNumName.ContainsKey(numCurrentSelectedFolder) && lastDownloadedStandardsNumName[numCurrentSelectedFolder].ContainsKey(numGroup) && sampleDataPack.relation_target != numGroup)
            {
               continue;
            }

            if (SetSampleBoFromSampleDataPack(sampleBo, sampleDataPack, index, i))
            {
               index++;
            }
         }

         return sampleBo;
      }
      catch (Exception e)
      {
         logger.LogDebug(e, "Exception");
         throw;
      }
      finally
      {
         Disconnect(ComPort);
      }
   }

   private List<int> GetTargetFilterListForGroup(int folderGroupNumber)
   {
      return new List<int> { folderGroupNumber };
   }

   /// <summary>
   /// When the name has a number prefix, it becomes the selected folder, and that group's cached
   /// names are cleared for FillSampleBoWithTargets to refill. The device's target filter is saved
   /// and set to that group, and the target list is read, trying GetTargetNumberList2 and falling
   /// back to GetTargetNumberList. The saved filter is restored before the result is checked. A
   /// name without a prefix leaves the filter alone and loads every target.
   /// </summary>
   private SampleBO DownloadStandards(string name, CancellationToken cancellationToken)
   {
      logger.LogDebug("Download standards: {0}", name);
      if (cancellationToken.IsCancellationRequested)
      {
         return new SampleBO();
      }

      if (!Connect(out var errorMessage, ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
         return new SampleBO();
      }

      try
      {
         if (cancellationToken.IsCancellationRequested)
         {
            return new SampleBO();
         }

         numCurrentSelectedFolder = GetNumIndexByName(name);
         var isValidSelection = numCurrentSelectedFolder > -1;
         var previousFilterIndex = FilterIndex.SSD_TARGET_FILTER_OFF;
         var previousGroupList = new List<int>();
         if (isValidSelection)
         {
            // clear numNameDictionary as we need to get the name again
            if (lastDownloadedStandardsNumName.TryGetValue(numCurrentSelectedFolder, out var targetNamesByNumber))
            {
               targetNamesByNumber.Clear();
            }

            if (cancellationToken.IsCancellationRequested)
            {
               return new SampleBO();
            }

            // save previous filter settings
            cmSdk.GetTargetFilter(ref previousFilterIndex, ref previousGroupList, ComPort);

            var targetFilterNumberList = GetTargetFilterListForGroup(numCurrentSelectedFolder);
            if (cancellationToken.IsCancellationRequested)
            {
               return new SampleBO();
            }

            cmSdk.SetTargetFilter(FilterIndex.SSD_TARGET_FILTER_ON_GROUP, targetFilterNumberList, ComPort);
         }

         var result = cmSdk.GetTargetNumberList2(out var currentNumberList, ComPort);
         if (!result)
         {
            result = cmSdk.GetTargetNumberList(out currentNumberList, ComPort);
         }

         if (isValidSelection)
         {
            cmSdk.SetTargetFilter(previousFilterIndex, previousGroupList, ComPort);
         }

         if (!result)
         {
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.LoadingStandardsFailed, SpectroLiteralsResx.ERROR);
            return new SampleBO();
         }

         return FillSampleBoWithTargets(cancellationToken, currentNumberList, isValidSelection);
      }
      catch (Exception e)
      {
         logger.LogDebug(e, "Exception");
         throw;
      }
      finally
      {
         Disconnect(ComPort);
      }
   }

   /// <summary>
   /// Reads both illuminant/observer slots once for the whole batch. Supported tolerance ids are
   /// fetched only when download limits are enabled and instrument info can be read. Target 0,
   /// failed reads and empty data are skipped. When onlyLoadGroup is set, the group filter below
   /// drops targets outside the selected folder. index advances only for targets that became
   /// samples.
   /// </summary>
   private SampleBO FillSampleBoWithTargets(CancellationToken cancellationToken, List<int> numGroup,
                                            bool onlyLoadGroup)
   {
      if (cancellationToken.IsCancellationRequested)
      {
         return new SampleBO();
      }

      var illuminantObserver1 = GetIlluminantObserver(0);
      if (cancellationToken.IsCancellationRequested)
      {
         return new SampleBO();
      }

      var illuminantObserver2 = GetIlluminantObserver(1);

      var sampleBo = new SampleBO();

      List<CmSdk.CmToleranceId>? supportedToleranceIds = null;
      if (ConfigurationRow.DownloadLimitsEnabled)
      {
         var info = GetInstrumentInfo();
         if (info != null)
         {
            supportedToleranceIds = GetSupportedToleranceIds(info.Version);
         }
      }

      var index = 0;
      foreach (var targetNumber in numGroup)
      {
         if (0 == targetNumber)
         {
            continue;
         }

         var targetDataPack = new TargetDataPack();
         if (!cmSdk.GetTargetDataPack(targetNumber, targetDataPack, ComPort))
         {
            continue;
         }

         if (cancellationToken.IsCancellationRequested)
         {
            return new SampleBO();
         }

         if (0 >= targetDataPack.data.Count)
         {
            continue;
         }

         if (onlyLoadGroup)
         {
            // In the no-group folder, a target passes only when group_list holds exactly five
            // zeros: {0,0,0,0,0} passes, {3,0,0,0,0} does not. In other folders, the target's
            // group_list must contain the selected group number.
            if (numCurrentSelectedFolder == NoGroupNumIndex)
            {
               var numNoGroupsCount = targetDataPack.group_list.Count(g => g == 0);
               if (5 != numNoGroupsCount)
               {
                  continue;
               }
            }
            else if (!targetDataPack.group_list.Contains(numCurrentSelectedFolder))
            {
               continue;
            }
         }


         // Names are cached only when the selected folder is in the map. With -1, or with folders
         // never loaded, nothing is recorded and GetTargetFolders returns an empty set.
         if (lastDownloadedStandardsNumName.TryGetValue(numCurrentSelectedFolder, out var targetNamesByNumber))
         {
            targetNamesByNumber.Add(targetNumber, targetDataPack.name);
         }

         if (SetSampleBoFromTargetDataPack(sampleBo, targetDataPack, index, targetNumber, illuminantObserver1,
                                           illuminantObserver2, supportedToleranceIds, cancellationToken))
         {
            index++;
         }
      }

      return sampleBo;
   }

   /// <summary>
   /// Only the reflectance modes become samples. Opacity-only, gloss-only and other modes are
   /// logged and give false, so the caller does not advance index. A blank name falls back to the
   /// target number padded to four digits: 7 becomes "0007". Limits are read as SCI tolerances for
   /// SCI or SCI plus SCE targets, and as SCE tolerances for SCE-only ones.
   /// </summary>
   private bool SetSampleBoFromTargetDataPack(SampleBO sampleBo, TargetDataPack targetDataPack,
                                              int index, int targetNumber,
                                              IIlluminantObserver? illuminantObserver1,
                                              IIlluminantObserver? illuminantObserver2,
                                              List<CmSdk.CmToleranceId>? supportedToleranceIds,
                                              CancellationToken cancellationToken)
   {
      switch (targetDataPack.meas_mode)
      {
         case MeasCondMode.MEAS_COND_REFLECTANCE:
         case MeasCondMode.MEAS_COND_REFLECTANCE_GLOSS:
            var sampleName = string.IsNullOrEmpty(targetDataPack.name)
                                ? targetNumber.ToString("D4")
                                : targetDataPack.name;
            var sampleImpl = SetSampleBoFrom(sampleBo, targetDataPack.data, sampleName, targetDataPack.date, index);
            if (sampleImpl == null)
            {
               return false;
            }

            if (ConfigurationRow.DownloadLimitsEnabled)
            {
               switch (targetDataPack.meas_scie)
               {
                  case MeasCondScie.MEAS_COND_SCI or MeasCondScie.MEAS_COND_SCI_SCE:
                     AddDownloadLimits(targetNumber, sampleImpl, DataType.DATA_SPEC_SCI, illuminantObserver1,
                                       illuminantObserver2, supportedToleranceIds, cancellationToken);
                     break;
                  case MeasCondScie.MEAS_COND_SCE:
                     AddDownloadLimits(targetNumber, sampleImpl, DataType.DATA_SPEC_SCE, illuminantObserver1,
                                       illuminantObserver2, supportedToleranceIds, cancellationToken);
                     break;
               }
            }

            return true;
         case MeasCondMode.MEAS_COND_OPACITY:
            logger.LogError("Download of measure containing only MeasModeOpacity is not supported!");
            return false;
         case MeasCondMode.MEAS_COND_GLOSS:
            logger.LogError("Download of measure containing only a gloss value is not supported!");
            return false;
         default:
            logger.LogDebug("{0} not supported!", targetDataPack.meas_mode);
            return false;
      }
   }

   /// <summary>
   /// Names the sample from its related target and its own name or index. Relation 12 with a blank
   /// name at index 5 gives "0012_0005".
   /// </summary>
   private bool SetSampleBoFromSampleDataPack(SampleBO sampleBo, SampleDataPack sampleDataPack, int index,
                                              int sampleIndex)
   {
      var sampleName = sampleDataPack.relation_target.ToString("D4") + "_"
                     + (string.IsNullOrEmpty(sampleDataPack.name)
                           ? sampleIndex.ToString("D4")
                           : sampleDataPack.name);

      return SetSampleBoFrom(sampleBo, sampleDataPack.data, sampleName, sampleDataPack.date, index) != null;
   }

   /// <summary>
   /// The spectrum condition is chosen from the spectra actually stored, not from the configured
   /// mode. With both present, SCI goes to slot 1 and SCE to slot 2, as in AddSpectrum.
   /// SetOverWhiteSpectrum creates the sample row at index, which SetSampleWithSpectrumBo then
   /// fills. With no spectrum, null is returned and no row is created.
   /// </summary>
   private SampleImpl? SetSampleBoFrom(SampleBO sampleBo, Dictionary<DataId, List<double>> data, string name,
                                       DateTime date, int index)
   {
      var sciSpectrum = GetSpectrumFromDataPack(data, DataId.DATA_SPEC_SCI);
      var hasSci = sciSpectrum is { Length: > 0 };

      var sceSpectrum = GetSpectrumFromDataPack(data, DataId.DATA_SPEC_SCE);
      var hasSce = sceSpectrum is { Length: > 0 };

      var spectrumBo = new SpectrumBO();
      if (!hasSci && !hasSce)
      {
         logger.LogDebug("no sci or sce measure found for {0}", name);
         return null;
      }

      if (hasSci & hasSce)
      {
         AddSpectrumConditionToSpectrumBo(spectrumBo, MeasCondScie.MEAS_COND_SCI_SCE);
         spectrumBo.AddSpectrum(sciSpectrum!, 1);
         spectrumBo.AddSpectrum(sceSpectrum!, 2);
      }
      else if (hasSci)
      {
         AddSpectrumConditionToSpectrumBo(spectrumBo, MeasCondScie.MEAS_COND_SCI);
         spectrumBo.AddSpectrum(sciSpectrum!, 1);
      }
      else
      {
         AddSpectrumConditionToSpectrumBo(spectrumBo, MeasCondScie.MEAS_COND_SCE);
         spectrumBo.AddSpectrum(sceSpectrum!, 1);
      }

      sampleBo.SetOverWhiteSpectrum(spectrumBo, index);

      return SetSampleWithSpectrumBo(sampleBo, index, name, date);
   }

   /// <summary>
   /// Copies the driver's current conditions row and swaps in only the geometry and specular
   /// component for the stored data. A device set to SCI that returns a target stored as SCI plus
   /// SCE still gets "NA" here.
   /// </summary>
   private void AddSpectrumConditionToSpectrumBo(SpectrumBO aSpectrumBo, MeasCondScie measCondScie)
   {
      GetGeometryTypeAndSpecularComponent(measCondScie, out var geometryType, out var specularComponent);
      aSpectrumBo.SpectrumConditions
                 .AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(),
                                           SpectrumConditionsRow.Mode, geometryType, specularComponent,
                                           SpectrumConditionsRow.FirstValue, SpectrumConditionsRow.Step,
                                           SpectrumConditionsRow.ValuesCount, SpectrumConditionsRow.XUnit,
                                           SpectrumConditionsRow.YUnit, SpectrumConditionsRow.Origin,
                                           SpectrumConditionsRow.InstrumentSupplier, SpectrumConditionsRow.InstrumentType,
                                           SpectrumConditionsRow.InstrumentSerialNumber, SpectrumConditionsRow.OriginInfo,
                                           MavString, PollTimerInterval, 2);
   }


   /// <summary>
   /// Uses the row that SetOverWhiteSpectrum created at index. An empty name becomes index + 1
   /// padded: index 0 gives "0001". The device date is treated as local time and stored as UTC, the
   /// reverse of the conversion in UploadStandards.
   /// </summary>
   private static SampleImpl? SetSampleWithSpectrumBo(SampleBO sampleBo, int index, string sampleName, DateTime date)
   {
      sampleBo.Sample[index].Name = string.IsNullOrEmpty(sampleName) ? (index + 1).ToString("D4") : sampleName;

      var modTime = TimeZoneInfo.ConvertTime(date, TimeZoneInfo.Local, TimeZoneInfo.Utc);
      sampleBo.Sample[index].CreationDate = modTime;
      sampleBo.Sample[index].ModificationDate = modTime;
      return new SampleImpl(sampleBo, sampleBo.Sample[index]);
   }

   /// <summary>
   /// Lists the target names cached by the last standards download for the selected group, such as
   /// "12: Red". The set is empty when no group is selected or the group is not in the cache. No
   /// device access and no lock are involved.
   /// </summary>
   public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = default)
   {
      var folderBo = new FolderBO();
      if (numCurrentSelectedFolder < 0 || !lastDownloadedStandardsNumName.ContainsKey(numCurrentSelectedFolder))
      {
         return folderBo;
      }

      foreach (var keyValuePair in lastDownloadedStandardsNumName[numCurrentSelectedFolder])
      {
         if (cancellationToken.IsCancellationRequested)
         {
            return new FolderBO();
         }

         folderBo.AddSpectroMeterFolderRow(GetNameWithNumIndex(keyValuePair.Key, keyValuePair.Value), string.Empty);
      }

      return folderBo;
   }

   /// <summary>
   /// Every call goes through UploadStandards under downloadUploadLock. Any capability other than
   /// UploadStandard returns 0 there.
   /// </summary>
   public int UploadSamples(SampleBO sampleBo, DeviceCapability deviceCapability, Boolean clearBeforeDownload,
                            CancellationToken cancellationToken = default)
   {
      lock (downloadUploadLock)
      {
         return UploadStandards(sampleBo, deviceCapability, MaxTargetsSupportedByDevice, cancellationToken);
      }
   }

   /// <summary>
   /// Returns how many targets were written. Uploaded targets get the device's active group list.
   /// Numbers are allocated by skipping those already in use: with {1,2,4} taken, the first sample
   /// goes to 3, and after that numTarget moves to 4, which is taken, so the next goes to 5. Names
   /// of samples without a compatible spectrum are collected and shown together at the end.
   /// </summary>
   private int UploadStandards(SampleBO sampleBo, DeviceCapability deviceCapability, int maxElementsSupportedByDevice,
                               CancellationToken cancellationToken)
   {
      if (cancellationToken.IsCancellationRequested)
      {
         return 0;
      }

      if (DeviceCapability.UploadStandard != deviceCapability)
      {
         return 0;
      }

      if (!Connect(out var errorMessage, ComPort))
      {
         spectroMessageBoxHelper.ErrorWithCaption(errorMessage, SpectroLiteralsResx.ERROR);
         return 0;
      }

      var counter = 0;

      try
      {
         if (cancellationToken.IsCancellationRequested)
         {
            return 0;
         }

         if (!cmSdk.GetActiveGroup(out var validGroup, ComPort))
         {
            logger.LogDebug("Groups could not be loaded");
         }

         if (cmSdk.GetTargetNumberList(out var currentNumberList, ComPort))
         {
            // The space check counts every sample, including ones later skipped as incompatible.
            if (currentNumberList.Count + sampleBo.Sample.Count > maxElementsSupportedByDevice)
            {
               spectroMessageBoxHelper.ErrorWithCaption(TextRes.NotEnoughSpace, SpectroLiteralsResx.ERROR);
               return 0;
            }

            if (cancellationToken.IsCancellationRequested)
            {
               return 0;
            }

            var illuminantObserver1 = GetIlluminantObserver(0);
            if (cancellationToken.IsCancellationRequested)
            {
               return 0;
            }

            var illuminantObserver2 = GetIlluminantObserver(1);

            var notUploadedSampleNameBuilder = new StringBuilder(errorMessage);
            var numTarget = 1;
            foreach (SampleDS.SampleRow sampleRow in sampleBo.Sample)
            {
               if (cancellationToken.IsCancellationRequested)
               {
                  return counter;
               }

               // numTarget only ever grows, so the list read once before the loop is enough to
               // avoid overwriting targets that were already on the device.
               while (currentNumberList.Contains(numTarget))
               {
                  numTarget++;
               }

               var sampleImpl = new SampleImpl(sampleBo, sampleRow);
               var mathSpectrum = sampleImpl.SpectrumMeasCollection
                                            .GetCompatibleSpectrumMeas(null, SlotImpl.CreateSlotForInstrumentType(MasterInstrumentType));
               if (mathSpectrum == null)
               {
                  // skip samples without math spectrum
                  notUploadedSampleNameBuilder.AppendLine(string.Format(TextRes.StandardUploadIncompatibleWithDevice,
                                                                        sampleRow.IsNameNull() ? string.Empty : sampleRow.Name));
                  continue;
               }

               var targetDataPack = new TargetDataPack();
               // Names longer than 30 characters are cut to their first 30.
               targetDataPack.name = sampleImpl.Name.Length > 30 ? sampleImpl.Name.Substring(0, 30) : sampleImpl.Name;

               // Converts the UTC modification date back to local time, the inverse of
               // SetSampleWithSpectrumBo.
               var date = TimeZoneInfo.ConvertTime(sampleImpl.ModificationDate, TimeZoneInfo.Utc, TimeZoneInfo.Local);
               targetDataPack.date = date;

               var hasSci = false;
               var hasSce = false;
               if (mathSpectrum.OverWhiteSpectrum.Spectrum.Count > 0)
               {
                  var spectrumConditions = mathSpectrum.OverWhiteSpectrum.Spectrum[0].SpectrumConditions;

                  targetDataPack.meas_area = MeasArea.VALUE_MEAS_AREA_DEFAULT;
                  targetDataPack.meas_uv = MeasCondUv.MEAS_COND_UV_NORMAL;

                  // "NA" needs two spectra, with index 0 as SCI and index 1 as SCE, matching the
                  // slot order used when samples are built. An "NA" sample with fewer spectra, or
                  // an unknown specular string, ends the whole upload and returns the count so far
                  // without showing the collected names.
                  switch (spectrumConditions.Specular)
                  {
                     case "NA":
                        if (2 > mathSpectrum.OverWhiteSpectrum.Spectrum.Count)
                        {
                           logger.LogDebug("Not enough spectra for NA specular {0}",
                                           mathSpectrum.OverWhiteSpectrum.Spectrum.Count);
                           return counter;
                        }

                        targetDataPack.meas_scie = MeasCondScie.MEAS_COND_SCI_SCE;

                        hasSci = true;
                        var sciSpectrum = ConvertSpectrumFormatTo31(mathSpectrum.OverWhiteSpectrum.Spectrum[0].YData,
                                                                    spectrumConditions.SpectrumFormat);
                        targetDataPack.data.Add(DataId.DATA_SPEC_SCI, sciSpectrum);

                        hasSce = true;
                        var sceSpectrum = ConvertSpectrumFormatTo31(mathSpectrum.OverWhiteSpectrum.Spectrum[1].YData,
                                                                    spectrumConditions.SpectrumFormat);
                        targetDataPack.data.Add(DataId.DATA_SPEC_SCE, sceSpectrum);
                        break;
                     case "SPIN":
                        targetDataPack.meas_scie = MeasCondScie.MEAS_COND_SCI;

                        hasSci = true;
                        var sciOnlySpectrum = ConvertSpectrumFormatTo31(mathSpectrum.OverWhiteSpectrum.Spectrum[0].YData,
                                                                  spectrumConditions.SpectrumFormat);
                        targetDataPack.data.Add(DataId.DATA_SPEC_SCI, sciOnlySpectrum);
                        break;
                     case "SPEX":
                        targetDataPack.meas_scie = MeasCondScie.MEAS_COND_SCE;

                        hasSce = true;
                        var sceOnlySpectrum = ConvertSpectrumFormatTo31(mathSpectrum.OverWhiteSpectrum.Spectrum[0].YData,
                                                                  spectrumConditions.SpectrumFormat);
                        targetDataPack.data.Add(DataId.DATA_SPEC_SCE, sceOnlySpectrum);
                        break;
                     default:
                        logger.LogDebug("Wrong specular condition {0}", spectrumConditions.Specular);
                        return counter;
                  }
               }

               if (cancellationToken.IsCancellationRequested)
               {
                  return counter;
               }

               targetDataPack.meas_mode = MeasCondMode.MEAS_COND_REFLECTANCE;
               // Uploaded targets are assigned to the groups the device reported as active.
               targetDataPack.group_list = validGroup;
               targetDataPack.meas_type = MeasType.VALUE_MEAS_TYPE_DEFAULT;

               // default value is 0xff for all
               targetDataPack.meas_angle = MeasAngle.VALUE_MEAS_ANGLE_ALL;

               targetDataPack.l_direction = LightDirection.VALUE_L_DIRECTION_DEFAULT;
               targetDataPack.warning_level = 80;
               targetDataPack.warning = DataWarning.VALUE_DATA_WARNING_DEFAULT;
               targetDataPack.diagnosis = 0;
               targetDataPack.data_attr = DataAttr.DATA_ATTR_NONE;

               if (cancellationToken.IsCancellationRequested)
               {
                  return counter;
               }

               // Limits are sent only after the target write succeeds. numTarget and counter
               // advance only on success, so the number of a failed write is tried again for the
               // next sample.
               if (cmSdk.SetTargetData(targetDataPack, numTarget, ComPort))
               {
                  if (ConfigurationRow.UploadLimitsEnabled)
                  {
                     AddUploadLimits(numTarget, hasSci, hasSce, sampleImpl, illuminantObserver1, illuminantObserver2);
                  }

                  numTarget++;
                  counter++;
               }
            }

            if (notUploadedSampleNameBuilder.Length > 0)
            {
               spectroMessageBoxHelper.ErrorWithCaption(notUploadedSampleNameBuilder.ToString(),
                                                        SpectroLiteralsResx.ERROR);
            }
         }
         else
         {
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed, SpectroLiteralsResx.ERROR);
         }
      }
      catch (Exception e)
      {
         logger.LogError(e, "Exception");
         spectroMessageBoxHelper.ErrorWithCaption(TextRes.UploadFailed, SpectroLiteralsResx.ERROR);
      }
      finally
      {
         Disconnect(ComPort);
      }

      return counter;
   }

   /// <summary>
   /// Resamples to the R4001031 format and scales fractions to percent, the inverse of
   /// ConvertSpectrum: 0.453 becomes 45.3.
   /// </summary>
   private static List<double> ConvertSpectrumFormatTo31(double[] spectrumToConvert,
                                                         SpectrumFormat spectrumFormat)
   {
      var spectrum = SpectrumHelper.ConvertSpectrumFormat(spectrumToConvert,
                                                          spectrumFormat, SpectrumFormat.R4001031);

      var spectrumUpscaled = new List<double>();

      foreach (var fractionValue in spectrum)
      {
         spectrumUpscaled.Add(fractionValue * 100.0);
      }

      return spectrumUpscaled;
   }

   /// <summary>
   /// Slot 0 accepts every tolerance id. Any other slot rejects only CMFU_LIMIT_TOL_ID_CIEWD.
   /// </summary>
   private static bool CanSetToleranceForThisConditions(int numObsIll, CmSdk.CmToleranceId toleranceId)
   {
      // the device can not set tolerance for Ciewd for the other illuminant/observer
      var canSet = true;
      const int IlluminantC2 = 0;
      if (IlluminantC2 != numObsIll)
      {
         if (CmSdk.CmToleranceId.CMFU_LIMIT_TOL_ID_CIEWD == toleranceId)
         {
            canSet = false;
         }
      }

      return canSet;
   }

   /// <summary>
   /// Builds one map of tolerance id to parameters per slot, 0 and 1. Attributes with a positive
   /// value set the upper bound, or the lower bound stored negated, and the first value wins: lL
   /// 2.0 gives Lower_value -2.0. Any other attribute, including delta E or a non-positive bound,
   /// sets the upper bound only and disables the lower one, unless both bounds are already set. The
   /// same maps are then sent for SCI, SCE or both.
   /// </summary>
   private void AddUploadLimits(int targetNumber, bool sciLimit, bool sceLimit, SampleImpl sampleImpl,
                                IIlluminantObserver? illuminantObserver1, IIlluminantObserver? illuminantObserver2)
   {
      if (!sceLimit && !sciLimit)
      {
         logger.LogDebug("no limit type set!");
         return;
      }

      var tolerances = new Dictionary<int, Dictionary<int, ToleranceParam>> { { 0, new Dictionary<int, ToleranceParam>() }, { 1, new Dictionary<int, ToleranceParam>() } };

      foreach (var limit in sampleImpl.Limits)
      {
         int numObsIll;
         // A limit is matched to device slot 0 or 1 by illuminant and observer; limits for any
         // other condition are skipped.
         var ill = limit.IlluminantObserver;
         // A limit is matched to device slot 0 or 1 by illuminant and observer, and limits for
         // other conditions are skipped. IlluminantObserverImpl.Equals compares illuminant and observer
         // and is false for a slot whose device read returned null.
         if (ill.Equals(illuminantObserver1))
         {
            numObsIll = 0;
         }
         else if (ill.Equals(illuminantObserver2))
         {
            numObsIll = 1;
         }
         else
         {
            continue;
         }

         var attributeGroups = Selratia.Biz.Sample.LimitAttribute.GetGroupsWithAttributes(limit);
         foreach (var attributeGroup in attributeGroups)
         {
            foreach (var attribute in attributeGroup.ValueFields)
            {
               var toleranceNumber = GetToleranceNumberForAttribute(attribute);
               if (0 == toleranceNumber)
               {
                  continue;
               }

               if (!CanSetToleranceForThisConditions(numObsIll, (CmSdk.CmToleranceId)toleranceNumber))
                  continue;

               // The limits row column is named by the attribute itself, so the attribute strings
               // must match the column names.
               var value = (double)limit.Sample_LimitsRow[attribute];
               var tolerance = tolerances[numObsIll];
               if (!tolerance.ContainsKey(toleranceNumber))
               {
                  tolerance.Add(toleranceNumber, new ToleranceParam());
               }

               var toleranceParam = tolerance[toleranceNumber];
               if (Selratia.BusinessObject.LimitImpl.IsUpperLimit(attribute) && value > 0.0)
               {
                  if (toleranceParam.Upper_enable != 1)
                  {
                     toleranceParam.Upper_enable = 1;
                     toleranceParam.Upper_value = value;
                  }
               }
               else if (Selratia.BusinessObject.LimitImpl.IsLowerLimit(attribute) && value > 0.0)
               {
                  if (toleranceParam.Lower_enable != 1)
                  {
                     toleranceParam.Lower_enable = 1;
                     toleranceParam.Lower_value = -value;
                  }
               }
               else
               {
                  // no difference between delta T and delta C
                  if (toleranceParam is { Upper_enable: 1, Lower_enable: 1 })
                  {
                     continue;
                  }

                  toleranceParam.Upper_enable = 1;
                  toleranceParam.Upper_value = value;
                  toleranceParam.Lower_enable = 0;
               }
            }
         }
      }

      // Tolerances are sent only when at least one slot has an entry, and then both slots are
      // sent, an empty one included.
      if (tolerances[0].Count > 0 || tolerances[1].Count > 0)
      {
         if (sciLimit)
         {
            SetToleranceForTarget(targetNumber, DataType.DATA_SPEC_SCI, tolerances);
         }

         if (sceLimit)
         {
            SetToleranceForTarget(targetNumber, DataType.DATA_SPEC_SCE, tolerances);
         }
      }
   }

   /// <summary>
   /// One SDK call per slot, with the slot number as the second argument and the same data type
   /// each time. A failure is only logged and the other slot is still sent.
   /// </summary>
   private void SetToleranceForTarget(int targetNumber, DataType dataType, Dictionary<int, Dictionary<int, ToleranceParam>> tolerances)
   {
      var dataForm = new DataForm
      {
         DataType = dataType,
         IrradiationDirection = IrradiationDirection.SSD_IRRADIATION_DIRECTION_NONE
      };

      foreach (var toleranceDataForNumObsIllum in tolerances)
      {
         var tolerance = new ToleranceData
         {
            Tolerance = toleranceDataForNumObsIllum.Value
         };
         if (!cmSdk.SetToleranceForTarget(targetNumber, toleranceDataForNumObsIllum.Key, dataForm, tolerance, ComPort))
         {
            logger.LogDebug("Set tolerance for {0} target {1} failed!", dataForm.DataType, toleranceDataForNumObsIllum.Key);
         }
      }
   }

   /// <summary>
   /// Reads slot 0 with the first illuminant/observer, then slot 1 with the second, checking for
   /// cancellation before each.
   /// </summary>
   private void AddDownloadLimits(int targetNumber, SampleImpl sampleImpl, DataType dataTypeLimits,
                                  IIlluminantObserver? illuminantObserver1, IIlluminantObserver? illuminantObserver2,
                                  List<CmSdk.CmToleranceId>? supportedToleranceIds, CancellationToken cancellationToken)
   {
      if (cancellationToken.IsCancellationRequested)
      {
         return;
      }

      AddDownloadLimits(targetNumber, 0, sampleImpl, dataTypeLimits, illuminantObserver1, supportedToleranceIds, cancellationToken);

      if (cancellationToken.IsCancellationRequested)
      {
         return;
      }

      AddDownloadLimits(targetNumber, 1, sampleImpl, dataTypeLimits, illuminantObserver2, supportedToleranceIds, cancellationToken);
   }

   /// <summary>
   /// A slot with no known illuminant/observer is skipped. For slot 1, UGloss is removed from the
   /// requested ids, and a null id list is passed on as null. The limit is created on the first
   /// enabled tolerance, even when its id has no case below. Lower bounds are negated back: a
   /// device value of -2.0 becomes lL 2.0. Delta E ids carry only an upper value.
   /// </summary>
   private void AddDownloadLimits(int targetNumber, int numObsIll, SampleImpl sampleImpl, DataType dataTypeLimits,
                                  IIlluminantObserver? illuminantObserver, List<CmSdk.CmToleranceId>? supportedToleranceIds,
                                  CancellationToken cancellationToken)
   {
      if (illuminantObserver == null)
      {
         return;
      }

      var tolerances = new ToleranceData();
      ILimit? limit = null;

      if (cancellationToken.IsCancellationRequested)
      {
         return;
      }

      var df = new DataForm
      {
         IrradiationDirection = IrradiationDirection.SSD_IRRADIATION_DIRECTION_NONE,
         DataType = dataTypeLimits
      };
      var toleranceIdsForCondition = numObsIll == 0
                                        ? supportedToleranceIds
                                        : supportedToleranceIds?.Where(i => i != CmSdk.CmToleranceId.UGloss).ToList();

      if (!cmSdk.GetToleranceForTarget(targetNumber, numObsIll, df, tolerances,
                                       toleranceIdsForCondition, ComPort))
      {
         return;
      }

      foreach (var pair in tolerances.Tolerance)
      {
         if (cancellationToken.IsCancellationRequested)
         {
            return;
         }

         if (pair.Value.Upper_enable != 1 && pair.Value.Lower_enable != 1)
         {
            continue;
         }

         if (limit == null)
         {
            var calcCondition = new CoordCalcConditionImpl(illuminantObserver);
            limit = sampleImpl.AddLimit(calcCondition);
         }

         switch ((CmSdk.CmToleranceId)pair.Key)
         {
            case CmSdk.CmToleranceId.UL:
               limit.Sample_LimitsRow.uL = pair.Value.Upper_value;
               limit.Sample_LimitsRow.lL = -pair.Value.Lower_value;
               break;
            case CmSdk.CmToleranceId.Ua:
               limit.Sample_LimitsRow.ua = pair.Value.Upper_value;
               limit.Sample_LimitsRow.la = -pair.Value.Lower_value;
               break;
            case CmSdk.CmToleranceId.Ub:
               limit.Sample_LimitsRow.ub = pair.Value.Upper_value;
               limit.Sample_LimitsRow.lb = -pair.Value.Lower_value;
               break;
            case CmSdk.CmToleranceId.UC:
               limit.Sample_LimitsRow.uC = pair.Value.Upper_value;
               limit.Sample_LimitsRow.lC = -pair.Value.Lower_value;
               break;
            case CmSdk.CmToleranceId.Uh:
               limit.Sample_LimitsRow.uh = pair.Value.Upper_value;
               limit.Sample_LimitsRow.lh = -pair.Value.Lower_value;
               break;
            case CmSdk.CmToleranceId.UX:
               limit.Sample_LimitsRow.uX = pair.Value.Upper_value;
               limit.Sample_LimitsRow.lX = -pair.Value.Lower_value;
               break;
            case CmSdk.CmToleranceId.UY:
               limit.Sample_LimitsRow.uY = pair.Value.Upper_value;
               limit.Sample_LimitsRow.lY = -pair.Value.Lower_value;
               break;
            case CmSdk.CmToleranceId.UZ:
               limit.Sample_LimitsRow.uZ = pair.Value.Upper_value;
               limit.Sample_LimitsRow.lZ = -pair.Value.Lower_value;
               break;
            case CmSdk.CmToleranceId.UGloss:
               limit.Sample_LimitsRow.uGloss = pair.Value.Upper_value;
               limit.Sample_LimitsRow.lGloss = -pair.Value.Lower_value;
               break;
            case CmSdk.CmToleranceId.CIELab_dE:
               limit.Sample_LimitsRow.dE_CIELab = pair.Value.Upper_value;
               break;
            case CmSdk.CmToleranceId.DCMC:
               limit.Sample_LimitsRow.dCMC = pair.Value.Upper_value;
               break;
            case CmSdk.CmToleranceId.DE94:
               limit.Sample_LimitsRow.dE_94 = pair.Value.Upper_value;
               break;
            case CmSdk.CmToleranceId.DE2000:
               limit.Sample_LimitsRow.dE_2000 = pair.Value.Upper_value;
               break;
            case CmSdk.CmToleranceId.DEhunter:
               limit.Sample_LimitsRow.dE_Hunter = pair.Value.Upper_value;
               break;
         }
      }
   }

   /// <summary>
   /// Both bounds of an attribute map to the same id, so AddUploadLimits merges them into one
   /// ToleranceParam. 0 means the attribute has no device tolerance, and the caller skips it.
   /// </summary>
   private static int GetToleranceNumberForAttribute(string attribute)
   {
      switch (attribute)
      {
         case "lL":
         case "uL":
            return (int)CmSdk.CmToleranceId.UL;
         case "la":
         case "ua":
            return (int)CmSdk.CmToleranceId.Ua;
         case "lb":
         case "ub":
            return (int)CmSdk.CmToleranceId.Ub;
         case "lC":
         case "uC":
            return (int)CmSdk.CmToleranceId.UC;
         case "lh":
         case "uh":
            return (int)CmSdk.CmToleranceId.Uh;
         case "lX":
         case "uX":
            return (int)CmSdk.CmToleranceId.UX;
         case "lY":
         case "uY":
            return (int)CmSdk.CmToleranceId.UY;
         case "lZ":
         case "uZ":
            return (int)CmSdk.CmToleranceId.UZ;
         case "lGloss":
         case "uGloss":
            return (int)CmSdk.CmToleranceId.UGloss;
         case "dE_CIELab":
            return (int)CmSdk.CmToleranceId.CIELab_dE;
         case "dCMC":
            return (int)CmSdk.CmToleranceId.DCMC;
         case "dE_94":
            return (int)CmSdk.CmToleranceId.DE94;
         case "dE_2000":
            return (int)CmSdk.CmToleranceId.DE2000;
         case "dE_Hunter":
            return (int)CmSdk.CmToleranceId.DEhunter;
         default:
            return 0;
      }
   }

   /// <summary>
   /// Always row 0. LoadConfiguration ensures that at least one row exists.
   /// </summary>
   private Cm25dConfig.ConfigurationRow ConfigurationRow
   {
      get
      {
         return configurationDs.Configuration[0];
      }
   }

   /// <summary>
   /// "Auto" or a null column gives 0. Otherwise the first three characters are dropped and the
   /// rest parsed: "COM5" gives 5. A value that does not parse also gives 0.
   /// </summary>
   private int ComPort
   {
      get
      {
         var strPort = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;
         var port = 0;
         if (strPort != "Auto")
         {
            strPort = strPort.Substring(3);
            int.TryParse(strPort, out port);
         }

         return port;
      }
   }

   /// <summary>
   /// Row 0 of the table that InitSpectrumConditions clears and refills, so it reflects the last
   /// rebuild.
   /// </summary>
   private SpectrumConditionsDS.SpectrumConditionsRow SpectrumConditionsRow
   {
      get
      {
         return SpectrumConditions.SpectrumConditions[0];
      }
   }

   /// <summary>
   /// Passes -1 as the target number to DeleteTargetData and returns the device result. A connect
   /// failure or an exception returns false, and the finally block disconnects in every case.
   /// </summary>
   public bool DeleteStandards()
   {
      try
      {
         if (Connect(out var errorMessage, ComPort))
         {
            return cmSdk.DeleteTargetData(-1, ComPort);
         }
      }
      catch (Exception e)
      {
         logger.LogError(e, "Exception");
      }
      finally
      {
         Disconnect(ComPort);
      }

      return false;
   }

   /// <summary>
   /// Reads device slot 0 or 1 and maps seven illuminants and the 2 and 10 degree observers: D65
   /// with DEG10 gives D65 at 10. Any other illuminant or observer, or a failed read, gives null,
   /// which makes the limit code skip that slot.
   /// </summary>
   private IIlluminantObserver? GetIlluminantObserver(int numObsIll)
   {
      Observer observer = default;
      Illuminant illuminant = default;
      if (cmSdk.GetObserverAndIlluminant(numObsIll, ref observer, ref illuminant, ComPort))
      {
         var observerDegrees = 0;
         StdIlluminant? stdIlluminant = null;

         switch (illuminant)
         {
            case Illuminant.D50:
               stdIlluminant = StdIlluminant.D50;
               break;
            case Illuminant.D65:
               stdIlluminant = StdIlluminant.D65;
               break;
            case Illuminant.A:
               stdIlluminant = StdIlluminant.A;
               break;
            case Illuminant.C:
               stdIlluminant = StdIlluminant.C;
               break;
            case Illuminant.F2:
               stdIlluminant = StdIlluminant.F2;
               break;
            case Illuminant.F7:
               stdIlluminant = StdIlluminant.F7;
               break;
            case Illuminant.F11:
               stdIlluminant = StdIlluminant.F11;
               break;
         }

         switch (observer)
         {
            case Observer.DEG2:
               observerDegrees = 2;
               break;
            case Observer.DEG10:
               observerDegrees = 10;
               break;
         }

         if (stdIlluminant != null && observerDegrees > 0)
         {
            return new IlluminantObserverImpl(stdIlluminant.Illuminant, observerDegrees);
         }
      }

      return null;
   }

   /// <summary>
   /// Same pattern as DeleteStandards: -1 is passed to DeleteSampleData, false is returned on
   /// connect failure or exception, and the finally block always disconnects.
   /// </summary>
   public bool DeleteSamples()
   {
      try
      {
         if (Connect(out var errorMessage, ComPort))
         {
            return cmSdk.DeleteSampleData(-1, ComPort);
         }
      }
      catch (Exception e)
      {
         logger.LogError(e, "Exception");
      }
      finally
      {
         Disconnect(ComPort);
      }

      return false;
   }

   public bool NeedsCalibration
   {
      get
      {
         return IsCalibrationRequired(ConfigurationRow);
      }
   }

   /// <summary>
   /// A missing row counts as needing calibration. Otherwise the decision is made from the last
   /// calibration time and the configured interval.
   /// </summary>
   public static bool IsCalibrationRequired(Cm25dConfig.ConfigurationRow? configurationRow)
   {
      if (configurationRow == null)
      {
         return true;
      }

      return CalibrationDate.NeedsCalibration(configurationRow.LastCalTrans, configurationRow.CalibrationInterval);
   }

   /// <summary>
   /// Stamps the current UTC time and accepts the change. CalibrateInternal calls SaveConfiguration
   /// right after this.
   /// </summary>
   private void UpdateConfigurationRow()
   {
      ConfigurationRow.LastCalTrans = CalibrationDate.UtcNow();
      ConfigurationRow.AcceptChanges();
   }

   /// <summary>
   /// Returns true only when no calibration is due. When one is due, it runs the interactive
   /// calibration and returns false even if that succeeded, so the caller drops the current
   /// measurement and it must be taken again.
   /// </summary>
   private bool ManageCalibration()
   {
      if (!NeedsCalibration)
      {
         return true;
      }

      CalibrateInternal();
      return false;
   }

   /// <summary>
   /// Returns the cached serial number without device access. Otherwise it connects, reads the info
   /// and disconnects in the finally block, even after a failed connect. A failed connect gives
   /// null, and unreadable info gives an empty string.
   /// </summary>
   public override string? SerialNumber
   {
      get
      {
         if (instrumentSerialNumber != null)
         {
            return instrumentSerialNumber.ToString();
         }

         try
         {
            return Connect(out var errorMessage, ComPort) == false ? null : GetInstrumentInfo()?.SerialNum.ToString() ?? string.Empty;
         }
         finally
         {
            Disconnect(ComPort);
         }
      }
   }

   /// <summary>
   /// These explicit interface members forward to the members inherited from DriverBase.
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

   SpectrumBO ISpectroDriver.Spectrum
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
}
