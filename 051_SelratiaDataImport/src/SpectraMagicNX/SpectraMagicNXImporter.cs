/*
 * Imports color measurement files ending in .mes from a source folder tree into Colibri samples,
 * standards and QC jobs. For each file, SmnxReader parses it and the target records are converted
 * into standards, which are saved into a standards folder when ImportAsStandards is set. When
 * ImportAsQcJobs is set, the measurement records are then converted and grouped into QC jobs,
 * matched to those standards by target number. Records that belong together, detected by their
 * GroupTraits setting, are folded into one sample with extra spectra. Fields hold the parsed
 * document, its list section, a conditions-row cache and a standard-name-to-conditions map, so
 * helpers read them without parameters; the cache is reset before each pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Computation;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Property = Selratia.Domain.DbEntities.CustomProperties.Property;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.StringUtils;
using Selratia.ImportExportTools.Infrastructure.Spectramagic;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;
using Selratia.Localization.Abstractions;
using Selratia.Services.ImportExport.Spectramagic;
using Selratia.Services.ImportExport.Spectramagic.ConversionModels;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Biz;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using static Selratia.Biz.Datasets.SampleDS;
using static Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz.SmnxInstrumentAttribute;

namespace Selratia.DataImport.SpectraMagicNX
{
   /// <summary>
   /// Derives from ImportBase; the work runs in Import_DoWork, which reads CancellationPending
   /// between steps and sets evtArgs.Cancel when it stops early.
   /// </summary>
   public class SpectraMagicNXImporter : ImportBase
   {
      /// <summary>
      /// Obtained through the service locator in the constructor and used for spectrum conversion,
      /// creation dates, condition models and property types; it is null when
      /// ServiceLocator.ObjectFactory is null.
      /// </summary>
      private readonly SmnxConverter smnxConverter;

      /// <summary>
      /// Set to the full path of the file being processed and read by ProgressInfo to prefix every
      /// message. It is cleared after the last file so later messages carry no prefix.
      /// </summary>
      private string currentCompleteFilename = string.Empty;
      /// <summary>
      /// Maps a concatenated conditions key to a SpectrumConditionsRow so that samples measured
      /// under identical conditions share one row. It is replaced by an empty dictionary before the
      /// standards pass and again before the QC pass of each file.
      /// </summary>
      private IDictionary<string, SpectrumConditionsRow> spectrumConditionsCache;
      /// <summary>
      /// Backing field for SpectrumConditionsPrefix; whenever non-empty it ends with a space.
      /// </summary>
      private string spectrumConditionsPrefix = string.Empty;

      /// <summary>
      /// Standard name to the conditions model of that standard's first spectrum, filled by
      /// AddSingleSample for standards and passed to SmnxConverter.GetConditionsModel. It is reset
      /// per file but not between the two passes, so the measurement pass sees the entries the
      /// standards pass of the same file added.
      /// </summary>
      private IDictionary<string, ConditionsModel> conditionsTargetMapping;
      /// <summary>
      /// Parsed document of the current file; AddLimitsToSample reads its illuminant lookup and
      /// observer from it.
      /// </summary>
      private SmnxDocument document;
      /// <summary>
      /// List section of the current file; it is passed to the converter and searched by the
      /// fallback branch of ConvertSamplesAndSaveAsStandardIfRequired for the instrument attributes
      /// of a matching measurement.
      /// </summary>
      private SmnxListSection currentSamplesAndStandards;

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool ImportCustomProperties { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool ImportAsStandards { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool ImportAsQcJobs { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string StandardsRootFolder { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string QcRootFolder { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool Import1QcPerStandard { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string SourceRootFolderPath { get; set; }

      /// <summary>
      /// Passed to SmnxConverter.GetConditionsModel with each record.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string SpectrumConditionsPrefix
      {
         get => spectrumConditionsPrefix;
         set
         {
            spectrumConditionsPrefix = value;
            // A non-empty value gets one trailing space, so "SMNX" becomes "SMNX " while "SMNX "
            // stays as it is; null and empty values are kept unchanged.
            if (!string.IsNullOrEmpty(spectrumConditionsPrefix) && !spectrumConditionsPrefix.EndsWith(" "))
            {
               spectrumConditionsPrefix += " ";
            }
         }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string User1IlluminantInColibri { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string User2IlluminantInColibri { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string User3IlluminantInColibri { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public IJob Template { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public SpectrumConditionsDS.SpectrumConditionsRow DefaultSpectrumConditionsRow { get; set; }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool CreateFolderForEachFile { get; set; }

      /// <summary>
      /// All three user illuminants start as "UD1" until the caller sets them.
      /// </summary>
      public SpectraMagicNXImporter()
      {
         User1IlluminantInColibri = "UD1";
         User2IlluminantInColibri = "UD1";
         User3IlluminantInColibri = "UD1";

         smnxConverter = ServiceLocator.ObjectFactory?.Create<SmnxConverter>();
      }

      protected override void Import_DoWork(object sender, DoWorkEventArgs evtArgs)
      {
         // Falls back to the first spectrum conditions row of the current driver; when there is no
         // driver or it has no rows, the property stays null and GetConvertedSpectrum then
         // requests SpectrumFormat.R4001031.
         if (DefaultSpectrumConditionsRow == null)
         {
            var spectrumConditionsDs = CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;
            if (spectrumConditionsDs != null && spectrumConditionsDs.SpectrumConditions.Count > 0)
            {
               DefaultSpectrumConditionsRow = spectrumConditionsDs.SpectrumConditions[0];
            }
         }
         ProgressInfo(LiteralsResx.SMNX_IMPORT_STARTED);

         var dn = new DirectoryInfo(SourceRootFolderPath);
         // Search covers every subfolder. On .NET Framework a pattern with a three-character
         // extension also matches longer extensions that begin with those characters.
         var dc = dn.GetFiles("*.mes", SearchOption.AllDirectories);
         var length = dc.Length;
         var importedFiles = 0;
         var errors = 0;
         var successes = 0;

         foreach (var currentFile in dc)
         {
            importedFiles++;
            // Raised before each file with the number of files already finished, so the first file
            // reports 0 of length; the loop end raises it again with the full count.
            FileFinished?.Invoke(this, new FileFinishedEventArgs { CurrentFileNumber = importedFiles - 1, TotalNumberOfFiles = length, Errors = errors, Successes = successes });
            // Sub path of the file's folder below the source root; later splits on backslash drop
            // empty segments, so a leading separator left here does not create an empty folder.
            var currentSubPath = currentFile.DirectoryName.Remove(SourceRootFolderPath);
            currentCompleteFilename = currentFile.FullName;

            SmnxFile smnxFile;
            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (var bis = File.Open(currentCompleteFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
               try
               {
                  // A thrown exception is reported below and the file is skipped; a null result is
                  // handled after the using block.
                  smnxFile = SmnxReader.Import(bis);
               }
               catch (Exception ex)
               {
                  errors++;

                  // The stream is rewound so GetFileVersion reads from the start; a version found
                  // means the format is recognised but unsupported, otherwise the parser's message
                  // is shown.
                  bis.Seek(0, SeekOrigin.Begin);
                  var version = SmnxReader.GetFileVersion(bis);
                  if (!string.IsNullOrEmpty(version))
                  {
                     ProgressInfo(string.Format(LiteralsResx.SMNX_UNSUPPORTED_VERSION, version));
                  }
                  else
                  {
                     ProgressInfo($"{LiteralsResx.SMNX_CANNOT_READ_FILE} {ex.Message}");
                  }
                  // continue leaves the using block, so the stream is still disposed.
                  continue;
               }
            }
            // A null result from the reader counts as an error but does not stop the remaining
            // files.
            if (smnxFile == null)
            {
               errors++;
               ProgressInfo(string.Format(LiteralsResx.SMNX_ERROR_CANT_READ_FILE, currentCompleteFilename));
            }
            else
            {
               try
               {
                  document = smnxFile.Document;
                  currentSamplesAndStandards = smnxFile.SmnxListSection;
                  // Without target records there are no standards to compare against, so the whole
                  // file counts as an error; continue inside the try skips to the next file.
                  if (currentSamplesAndStandards?.TargetBaseDataList == null)
                  {
                     errors++;
                     ProgressInfo(LiteralsResx.SMNX_NO_STANDARDS);
                     continue;
                  }

                  // Both lookups start empty for each file, so conditions rows and standard
                  // conditions never carry over between files.
                  spectrumConditionsCache = new Dictionary<string, SpectrumConditionsRow>();
                  conditionsTargetMapping = new Dictionary<string, ConditionsModel>();
                  // True marks the records as standards; the same standards are returned for the
                  // QC pass whether or not ImportAsStandards saved them.
                  var (smnxTargetNumberToColibriStandard, standardCustomProperties) = ConvertSamplesAndSaveAsStandardIfRequired(currentSamplesAndStandards.TargetBaseDataList, true,
                     ImportAsStandards,
                     currentSubPath, ImportCustomProperties);
                  // Returning here skips the final FileFinished event and leaves
                  // currentCompleteFilename set.
                  if (CancellationPending)
                  {
                     evtArgs.Cancel = true;
                     return;
                  }
                  // The QC pass builds its samples in a new SampleBO, so it starts with an empty
                  // cache and creates its own conditions rows.
                  spectrumConditionsCache = new Dictionary<string, SpectrumConditionsRow>();
                  if (ImportAsQcJobs)
                  {
                     ImportQcJobs(smnxFile, smnxTargetNumberToColibriStandard, standardCustomProperties, currentSubPath, currentCompleteFilename, ImportCustomProperties);
                     if (CancellationPending)
                     {
                        evtArgs.Cancel = true;
                        return;
                     }
                  }
                  // Also reached when the QC pass returned early because the file had no
                  // measurement records.
                  ProgressInfo(LiteralsResx.FILE_SUCCESSFULLY_IMPORTED);
                  successes++;
               }
               catch (Exception ex)
               {
                  errors++;
                  ProgressInfo(ex.Message);
               }
            }
         }
         // CurrentFileNumber equals TotalNumberOfFiles here when every file was visited.
         FileFinished?.Invoke(this, new FileFinishedEventArgs { CurrentFileNumber = importedFiles, TotalNumberOfFiles = length, Errors = errors, Successes = successes });
         currentCompleteFilename = string.Empty;
      }

      /// <summary>
      /// Builds the job folder path and job name from the file, converts the measurement records
      /// without saving them, then walks the target-number groups and copies each group's samples
      /// into a job linked to the standard with the same number. It finally saves the custom
      /// properties, moving the measurement properties to the new job sample OIDs.
      /// </summary>
      private void ImportQcJobs(SmnxFile smnxFile, IDictionary<int, IList<SampleImpl>> smnxTargetNumberToColibriStandard, List<Property> standardCustomProperties, string currentSubPath,
         string currentCompleteFileName, bool importCustomProperties)
      {
         // Keys are OIDs of the converted measurement samples and values are OIDs of the physical
         // samples copied into jobs; used at the end to move custom properties.
         var colibriStandardOidToColibriSampleOid = new Dictionary<Guid, Guid>();

         var jobPath = new List<string>();
         var standardsRootFolderArray = string.IsNullOrEmpty(QcRootFolder) ? Array.Empty<string>() : QcRootFolder.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
         jobPath.AddRange(standardsRootFolderArray);

         string jobNameWithoutPath;
         // Position after the last backslash, or 0 when the path has none.
         var indexOfFileNameEnd = currentCompleteFileName.LastIndexOf('\\') + 1;
         if (CreateFolderForEachFile)
         {
            var subPathArray = string.IsNullOrEmpty(currentSubPath) ? Array.Empty<string>() : currentSubPath.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
            jobPath.AddRange(subPathArray);
            // Drops the last four characters, the ".mes" extension: for "C:\Data\A\run1.mes" the
            // start is 10 and the length 18 - 4 - 10 = 4, giving "run1". The name also becomes the
            // last folder segment.
            jobNameWithoutPath = currentCompleteFileName.Substring(indexOfFileNameEnd, currentCompleteFileName.Length - 4 - indexOfFileNameEnd);
            jobPath.Add(jobNameWithoutPath);
         }
         else
         {
            jobNameWithoutPath = currentCompleteFileName.Substring(indexOfFileNameEnd, currentCompleteFileName.Length - 4 - indexOfFileNameEnd);
         }

         // Standards have already been handled; returning here also skips saving the standard
         // properties at the end of this method.
         if (smnxFile.SmnxListSection?.SampleBaseDataList == null)
         {
            ProgressInfo(LiteralsResx.SMNX_NO_SAMPLES);
            return;
         }
         var (mesTargetNumberToColibriSamples, colibriSampleCustomProperties) =
            ConvertSamplesAndSaveAsStandardIfRequired(smnxFile.SmnxListSection.SampleBaseDataList, false, false, null, importCustomProperties);
         // Nothing has been saved yet in this pass; Import_DoWork sees CancellationPending and
         // cancels.
         if (CancellationPending)
         {
            return;
         }

         JobImpl currentJob = null;
         var currentJobSampleCount = 0L;
         // Digits for the job number, at least 1: with 2500 target groups, 2500 / 20 = 125, log10
         // gives 2.1, rounded up to 3, so names end in "_001". Fewer than 200 groups give 1 digit;
         // an empty map gives a log of minus infinity, so the minimum 1 applies.
         var numberDigitsToAddToName = (int)Math.Max(Math.Ceiling(Math.Log10(mesTargetNumberToColibriSamples.Count / 20.0)), 1);
         foreach (var smnxTargetNumberWithColibriSamples in mesTargetNumberToColibriSamples)
         {
            if (CancellationPending)
            {
               return;
            }
            // Measurements are keyed by TargetNumber and standards by their own Number, so this
            // finds the standard the group was measured against.
            if (smnxTargetNumberToColibriStandard.TryGetValue(smnxTargetNumberWithColibriSamples.Key, out var colibriStandardOid))
            {
               // The standards map holds a single sample per number, the first converted one, so
               // index 0 is that standard.
               var colibriStandardSdRow = colibriStandardOid[0];
               // A job is created lazily, only when a group with a known standard needs one, so
               // files whose standards are all missing create no empty job.
               if (currentJob == null)
               {
                  if (Template == null)
                  {
                     currentJob = (JobImpl)ColibriBusinessObjectFactory.GetDefaultJobTemplate().CreateJobFromTemplate();
                  }
                  else
                  {
                     currentJob = (JobImpl)Template.CreateJobFromTemplate();
                  }
                  if (Import1QcPerStandard)
                  {
                     currentJob.Name = colibriStandardSdRow.Name;
                  }
                  else
                  {
                     // Running job number from the groups placed so far: with 40 groups placed and
                     // 2 digits, 40 / 20 + 1 = 3 gives the name "run1_03".
                     var colibriSamplePerStandardPerJobString = (currentJobSampleCount / 20 + 1).ToString("D" + numberDigitsToAddToName);
                     currentJob.Name = $"{jobNameWithoutPath}_{colibriSamplePerStandardPerJobString}";
                  }
               }

               // In batch mode one job collects up to 20 standards, each added as a dependent
               // standard when its group is placed.
               currentJob.AddDependentStandard(colibriStandardSdRow);
               foreach (var colibriSample in smnxTargetNumberWithColibriSamples.Value)
               {
                  var colibriSampleOid = colibriSample.OID;
                  // Each converted sample is copied into the job as a physical sample against this
                  // standard; the returned physical sample OID is the new record OID.
                  var jobSampleOid = currentJob.AddPhysicalSample(true, colibriSample, colibriStandardSdRow, false, false, -1).PhysicalSample.OID;
                  // Converted samples get fresh sequential GUIDs, so the keys do not repeat within
                  // a file.
                  colibriStandardOidToColibriSampleOid.Add(colibriSampleOid, jobSampleOid);
               }
               // In batch mode the count runs from 0, so the job closes after groups 0 to 19, the
               // 20th group, and again after every further 20.
               if (Import1QcPerStandard || currentJobSampleCount % 20 == 19)
               {
                  SaveJobAndSetNull(currentJob, jobPath);
                  currentJob = null;
               }
               // Only groups with a matching standard advance the count, so skipped groups don't
               // shift job numbers or batch boundaries.
               currentJobSampleCount++;
            }
            else
            {
               // The group's samples are not imported; their custom properties are dropped below
               // because they have no job sample OID.
               ProgressInfo(string.Format(LiteralsResx.SMNX_STANDARD_NOT_FOUND, smnxTargetNumberWithColibriSamples.Key));
            }
         }
         // Saves the last, partly filled batch, or nothing in per-standard mode, where every job
         // was already saved.
         if (currentJob != null)
         {
            SaveJobAndSetNull(currentJob, jobPath);
         }
         if (!importCustomProperties)
         {
            return;
         }
         // Properties are stored through the repository separately from samples and jobs, after
         // those have been saved.
         var entityRepository = ServiceLocator.ObjectFactory.Create<IPropertyRepository>();
         entityRepository.Save(standardCustomProperties, CancellationToken.None);
         // A sample skipped above (no standard for its target number) is in no job, so its
         // properties are left out.
         colibriSampleCustomProperties.RemoveAll(p => !colibriStandardOidToColibriSampleOid.ContainsKey(p.RecordOid));
         foreach (var colibriSampleCustomProperty in colibriSampleCustomProperties)
         {
            // Sample properties were created against the converted sample OIDs; here they are
            // moved to the OIDs of the physical samples copied into the job.
            colibriSampleCustomProperty.RecordOid = colibriStandardOidToColibriSampleOid[colibriSampleCustomProperty.RecordOid];
         }
         entityRepository.Save(colibriSampleCustomProperties, CancellationToken.None);
      }

      /// <summary>
      /// Despite the name it only saves; the caller clears its own reference. The job path folder
      /// is fetched or created as a QC job folder and assigned as parent before access is copied
      /// from that parent, then pass info and color preview are computed before the save.
      /// </summary>
      private static void SaveJobAndSetNull(JobImpl job, List<string> jobPath)
      {
         var currentlyEnteredTargetFolder = ColibriBusinessObjectFactory.CreatePath(FolderType.QcJobFolder, jobPath);
         job.ParentFolder_OID = currentlyEnteredTargetFolder.OID;
         job.AddFolderAccessFromParentFolder();
         job.CalculatePassedInfo();
         job.CalculateColorPreview();
         var currentUserState = ServiceLocator.ObjectFactory.Create<IUserState>();
         // The user name is set only when a principal is present; otherwise the job keeps whatever
         // the template gave it.
         if (currentUserState.Principal != null)
         {
            job.UserName = currentUserState.GetUserId();
         }
         job.Save(false);
      }

      /// <summary>
      /// Walks the records, choosing by OutputCount and GroupTraits whether a record is a single
      /// sample or starts a group. Groups consume following records by advancing the loop index by
      /// reference, and unknown cases fall back to a single sample. Each sample gets custom
      /// properties, its type, limits for standards, and a map entry. Standards map by Number,
      /// measurements by TargetNumber. All samples share one SampleBO, whose Lab and previews are
      /// computed afterwards and which is saved only when saveAsStandards is true.
      /// </summary>
      private Tuple<IDictionary<int, IList<SampleImpl>>, List<Property>> ConvertSamplesAndSaveAsStandardIfRequired(IList<SmnxBaseData> sampleList, bool areStandards, bool saveAsStandards,
         string currentSubPath, bool importCustomProperties)
      {
         // Returns null when the list is null (the callers check the lists first). On cancel it
         // returns what was converted so far, unsaved, and the callers stop on CancellationPending.
         if (sampleList == null)
         {
            return null;
         }
         // Collects the supplementary titles of all records into a lookup indexed by title, which
         // is read when property values are created further down.
         var targetBaseDataSupplementary = SmnxConverter.ManageSmnxBaseDataSupplementaryAndCollectCustomProperties(sampleList);
         if (importCustomProperties)
         {
            // Property types must exist before values of those types are created for the samples.
            smnxConverter.CreatePropertyTypesInRepositoryIfNotAlreadyExists(targetBaseDataSupplementary);
         }

         IDictionary<int, IList<SampleImpl>> smnxTargetNumberToColibriSample = new Dictionary<int, IList<SampleImpl>>();
         // One business object collects every sample and conditions row of this call, so they are
         // computed and saved together.
         var sampleBo = new SampleBO();
         var customProperties = new List<Property>();
         // Created once, at the first standard that is saved, and reused for the rest of the list.
         IFolder standardsFolder = null;
         try
         {
            for (var i = 0; i < sampleList.Count; i++)
            {
               if (CancellationPending)
               {
                  return new Tuple<IDictionary<int, IList<SampleImpl>>, List<Property>>(smnxTargetNumberToColibriSample, customProperties);
               }
               var targetBaseData = sampleList[i];
               // Holds the SCE record that follows an SCI record, so that its tolerances are added
               // to the standard's limits too.
               SmnxBaseData targetBaseDataWhiteFixedTwoPhaseMeasurement = null;
               var outputCount = targetBaseData.OutputCount;
               SampleImpl sample;
               if (outputCount == 1)
               {
                  sample = AddSingleSample(sampleList[i], sampleBo, areStandards);
               }
               else if (outputCount == 2 &&
                        targetBaseData.InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.SCI_SCE)
               {
                  // The SCI record's specular setting is overwritten before its spectrum and
                  // conditions are converted; TryAddSciSceSample overwrites it again when no
                  // partner follows.
                  targetBaseData.InstrumentAttributeList[InstrumentAttribute.SpecularComponent].Settings = 3;
                  // Looks ahead without consuming; TryAddSciSceSample does the actual pairing and
                  // advances i.
                  if (sampleList.Count > i + 1)
                  {
                     if (sampleList[i + 1].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.SCI_SCE_STD)
                     {
                        targetBaseDataWhiteFixedTwoPhaseMeasurement = sampleList[i + 1];
                     }
                  }
                  sample = TryAddSciSceSample(sampleBo, sampleList, areStandards, ref i);
               }
               else if (outputCount == 2 && targetBaseData.InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.WHITE_BLACK)
               {
                  sample = TryAddBlackWhiteSample(sampleBo, sampleList, areStandards, ref i);
               }
               else if (outputCount > 2 && targetBaseData.InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.MULTIANGLE)
               {
                  // The first record's target reading is set to the multi-angle value before
                  // conversion reads it.
                  targetBaseData.InstrumentAttributeList[InstrumentAttribute.Targetreading].Settings = (int)SmnxConverter.TargetreadingEnum.MULTIANGLE;
                  sample = TryAddMultiAngleSample(sampleBo, sampleList, areStandards, ref i);
               }
               else if (outputCount > 2 && targetBaseData.InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.UV_3PHASE)
               {
                  sample = TryAddUv100Uv0UvAdj(sampleBo, sampleList, areStandards, ref i);
               }
               else
               {
                  // Record shapes not matched above are imported as single samples, with the
                  // instrument attributes completed first.
                  ProgressInfo($"{LiteralsResx.SMNX_UNKNOWN_CASE} {string.Format(LiteralsResx.SMNX_SAMPLE_AS_SINGLE_SAMPLE, sampleList[i].Name)}");
                  try
                  {
                     // Looks in the file's measurement list for a record measured against this one
                     // (TargetNumber equal to this Number) and copies its instrument attributes. A
                     // null measurement list throws here and is caught below.
                     var targetBaseDataFromStandards = currentSamplesAndStandards.SampleBaseDataList.Find(s => s.TargetNumber == sampleList[i].Number);
                     if (targetBaseDataFromStandards != null)
                     {
                        sampleList[i].InstrumentAttributeList.Clear();
                        foreach (var targetBaseDataFromStandardsIttrz in targetBaseDataFromStandards.InstrumentAttributeList)
                        {
                           sampleList[i].InstrumentAttributeList.Add(targetBaseDataFromStandardsIttrz.Key, targetBaseDataFromStandardsIttrz.Value);
                        }
                     }
                     else
                     {
                        // Without a matching measurement the record is treated as one output, and
                        // its specular component comes from the default conditions: SPIN when the
                        // default row's Specular code is SPIN, SPEX otherwise.
                        sampleList[i].OutputCount = 1;
                        var specularIndex = (int)Selratia.Spectrometer.Abstractions.Constants.SpecularType.SPEX.Enum;
                        var specularString = Selratia.Spectrometer.Abstractions.Constants.SpecularType.SPEX.SpecularTypeCode;
                        if (Selratia.Spectrometer.Abstractions.Constants.SpecularType.SPIN.SpecularTypeCode == DefaultSpectrumConditionsRow.Specular)
                        {
                           specularIndex = (int)Selratia.Spectrometer.Abstractions.Constants.SpecularType.SPIN.Enum;
                           specularString = Selratia.Spectrometer.Abstractions.Constants.SpecularType.SPIN.SpecularTypeCode;
                        }
                        sampleList[i].InstrumentAttributeList[InstrumentAttribute.SpecularComponent] = new SmnxInstrumentAttribute
                        {
                           Id = InstrumentAttribute.SpecularComponent,
                           Settings = specularIndex,
                           SettingsString = specularString,
                        };
                     }
                  }
                  catch
                  {
                     // The error is only reported; the record is still converted as a single
                     // sample below with whatever attributes it has.
                     ProgressInfo(string.Format(LiteralsResx.SMNX_ERROR_IMPORTING_SAMPLE, sampleList[i].Name));
                  }

                  sample = AddSingleSample(sampleList[i], sampleBo, areStandards);
               }
               // A null sample (failed spectrum conversion, failed group check or missing creation
               // date) gets no properties, type, limits or map entry.
               if (sample != null)
               {
                  if (importCustomProperties)
                  {
                     var propertyFactory = ServiceLocator.ObjectFactory.Create<IPropertyFactory>();
                     // One property per supplementary slot with a non-blank value: Title[j] names
                     // its type through the lookup and NumericTitle[j] gives its value. For
                     // measurements, RecordOid is moved to the job sample OID in ImportQcJobs.
                     for (var j = 0; j < sampleList[i].SupplementaryCount; j++)
                     {
                        var targetBaseDataSupplementaryTitle = sampleList[i].Title[j];
                        var targetBaseDataSupplementaryValue = sampleList[i].NumericTitle[j];
                        if (!string.IsNullOrWhiteSpace(targetBaseDataSupplementaryValue))
                        {
                           var newProperty = propertyFactory.Create(targetBaseDataSupplementary[targetBaseDataSupplementaryTitle], targetBaseDataSupplementaryValue, false);
                           newProperty.RecordOid = sample.OID;
                           newProperty.RecordSequence = 0;
                           customProperties.Add(newProperty);
                        }
                     }
                  }
                  if (areStandards)
                  {
                     // AddSampleRow writes every row with the standard type; measurements are
                     // switched to Measurement in the other branch.
                     sample.SampleType = SAMPLE_TYPE.Standard;
                     // Limits come from the record's tolerance items and, for an SCI/SCE pair,
                     // also from the SCE record.
                     AddLimitsToSample(sample, targetBaseData);
                     if (targetBaseDataWhiteFixedTwoPhaseMeasurement != null)
                     {
                        AddLimitsToSample(sample, targetBaseDataWhiteFixedTwoPhaseMeasurement);
                     }
                     if (saveAsStandards)
                     {
                        if (standardsFolder == null)
                        {
                           var standardsRootFolderArray = string.IsNullOrEmpty(StandardsRootFolder) ? Array.Empty<string>() : StandardsRootFolder.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                           var standardsPathList = new List<string>(standardsRootFolderArray);
                           if (!string.IsNullOrEmpty(currentSubPath))
                           {
                              standardsPathList.AddRange(currentSubPath.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries));
                           }
                           standardsFolder = ColibriBusinessObjectFactory.CreatePath(FolderType.Standard, standardsPathList);
                        }
                        sample.AddToFolder(standardsFolder);
                     }
                     // Only the first standard per Number is mapped; later duplicates are still in
                     // the SampleBO and saved, but no QC job uses them.
                     if (!smnxTargetNumberToColibriSample.ContainsKey(targetBaseData.Number))
                     {
                        smnxTargetNumberToColibriSample.Add(targetBaseData.Number, new List<SampleImpl> { sample });
                     }
                  }
                  else
                  {
                     // A TargetNumber of -1 is replaced by 1 on the record itself, so such
                     // measurements are grouped with, and checked against, the standard numbered
                     // 1.
                     if (targetBaseData.TargetNumber == -1)
                     {
                        targetBaseData.TargetNumber = 1;
                     }
                     sample.SampleType = SAMPLE_TYPE.Measurement;
                     // Several measurements can share a target number, so each key collects a
                     // list.
                     if (!smnxTargetNumberToColibriSample.ContainsKey(targetBaseData.TargetNumber))
                     {
                        smnxTargetNumberToColibriSample.Add(targetBaseData.TargetNumber, new List<SampleImpl> { sample });
                     }
                     else
                     {
                        smnxTargetNumberToColibriSample[targetBaseData.TargetNumber].Add(sample);
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // The caller prints this message and counts the file as an error; the original
            // exception is not attached.
            throw new Exception($"{LiteralsResx.SMNX_IMPORT_FAILED}{ex.Message}");
         }
         // Lab values and previews are computed for every sample in the business object, including
         // measurements that are only copied into jobs afterwards.
         sampleBo.CalculateLabAndColorPreview(true);
         if (saveAsStandards)
         {
            BusinessLayer.Samples.SaveSamples(sampleBo);
            // AcceptChanges after the save marks the rows as unchanged in the dataset.
            sampleBo.AcceptChanges();

            if (importCustomProperties)
            {
               var entityRepository = ServiceLocator.ObjectFactory.Create<IPropertyRepository>();
               // Property values refer to the sample OIDs, so they are saved only after the
               // samples are.
               entityRepository.Save(customProperties, CancellationToken.None);
            }
         }
         return new Tuple<IDictionary<int, IList<SampleImpl>>, List<Property>>(smnxTargetNumberToColibriSample, customProperties);
      }

      /// <summary>
      /// Needs three consecutive records in the order UV_3PHASE, UV_3PHASE_0UV, UV_3PHASE_UV_ADJ;
      /// with fewer records left or another order, only the current record becomes a single sample
      /// and the others are handled on their own later.
      /// </summary>
      private SampleImpl TryAddUv100Uv0UvAdj(SampleBO sampleBo, IList<SmnxBaseData> sampleList, bool isStandard, ref int i)
      {
         if (sampleList.Count > i + 2
             && sampleList[i].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.UV_3PHASE
             && sampleList[i + 1].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.UV_3PHASE_0UV
             && sampleList[i + 2].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.UV_3PHASE_UV_ADJ)
         {
            IList<SmnxBaseData> allMeasurementsForThisSample = new List<SmnxBaseData>(3);
            var operatingModesForGroup = new[] { (int)SmnxConverter.OperatingModeEnum.UV_3PHASE, (int)SmnxConverter.OperatingModeEnum.UV_3PHASE_0UV, (int)SmnxConverter.OperatingModeEnum.UV_3PHASE_UV_ADJ };
            for (int j = 0; j < 3; j++)
            {
               allMeasurementsForThisSample.Add(sampleList[i + j]);
               if (sampleList[i + j].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings != operatingModesForGroup[j])
               {
                  ProgressInfo(LiteralsResx.SMNX_ERROR_WITH_GROUPTRAITS);
                  return null;
               }
            }
            // Moves i to the last record of the group, so the caller's i++ continues after it:
            // starting at 4, records 4 to 6 are used and the loop resumes at 7.
            i += 2;
            return AddUv100Uv0UvAdj(allMeasurementsForThisSample, sampleBo, isStandard);
         }
         return AddSingleSample(sampleList[i], sampleBo, isStandard);
      }

      /// <summary>
      /// Same three-record pattern as the UV group, with the modes MULTIANGLE, MULTIANGLE_3 and
      /// MULTIANGLE_9 in that order; otherwise the current record alone becomes a single sample.
      /// </summary>
      private SampleImpl TryAddMultiAngleSample(SampleBO sampleBo, IList<SmnxBaseData> sampleList, bool isStandard, ref int i)
      {
         if (sampleList.Count > i + 2
             && sampleList[i].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.MULTIANGLE
             && sampleList[i + 1].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.MULTIANGLE_3
             && sampleList[i + 2].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.MULTIANGLE_9)
         {
            IList<SmnxBaseData> allMeasurementsForThisSample = new List<SmnxBaseData>(3);
            var operatingModesForGroup = new[] { (int)SmnxConverter.OperatingModeEnum.MULTIANGLE, (int)SmnxConverter.OperatingModeEnum.MULTIANGLE_3, (int)SmnxConverter.OperatingModeEnum.MULTIANGLE_9 };
            for (int j = 0; j < 3; j++)
            {
               allMeasurementsForThisSample.Add(sampleList[i + j]);
               if (sampleList[i + j].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings != operatingModesForGroup[j])
               {
                  ProgressInfo(LiteralsResx.SMNX_ERROR_WITH_GROUPTRAITS);
                  return null;
               }
            }
            // Skips the two consumed records; the caller's i++ moves past the group.
            i += 2;
            return AddMultiAngleSample(allMeasurementsForThisSample, sampleBo, isStandard);
         }
         return AddSingleSample(sampleList[i], sampleBo, isStandard);
      }

      /// <summary>
      /// Pairs the current white record with the next record when that one is in BLACK mode; ++i
      /// consumes it. Without a black partner the white record is imported alone as a single
      /// sample.
      /// </summary>
      private SampleImpl TryAddBlackWhiteSample(SampleBO sampleBo, IList<SmnxBaseData> sampleList, bool isStandard, ref int i)
      {
         var targetBaseDataWhite = sampleList[i];
         if (sampleList.Count > i + 1 && sampleList[i + 1].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.BLACK)
         {
            var targetBaseDataBlack = sampleList[++i];
            if (targetBaseDataWhite.InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings != (int)SmnxConverter.OperatingModeEnum.WHITE_BLACK
                || targetBaseDataBlack.InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings != (int)SmnxConverter.OperatingModeEnum.BLACK)
            {
               ProgressInfo(LiteralsResx.SMNX_ERROR_WITH_GROUPTRAITS);
               return null;
            }
            return AddWhiteBlackSample(targetBaseDataWhite, targetBaseDataBlack, sampleBo, isStandard);
         }
         return AddSingleSample(sampleList[i], sampleBo, isStandard);
      }

      /// <summary>
      /// Pairs the current SCI record with the next record when that one is in SCI_SCE_STD mode;
      /// ++i consumes it. Otherwise the current record's specular setting is set to SPIN and it
      /// becomes a single sample.
      /// </summary>
      private SampleImpl TryAddSciSceSample(SampleBO sampleBo, IList<SmnxBaseData> sampleList, bool isStandard, ref int i)
      {
         var targetBaseDataSci = sampleList[i];
         if (sampleList.Count > i + 1 && sampleList[i + 1].InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings == (int)SmnxConverter.OperatingModeEnum.SCI_SCE_STD)
         {
            var targetBaseDataSce = sampleList[++i];
            if (targetBaseDataSci.InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings != (int)SmnxConverter.OperatingModeEnum.SCI_SCE
                || targetBaseDataSce.InstrumentAttributeList[InstrumentAttribute.GroupTraits].Settings != (int)SmnxConverter.OperatingModeEnum.SCI_SCE_STD)
            {
               ProgressInfo(LiteralsResx.SMNX_ERROR_WITH_GROUPTRAITS);
               return null;
            }
            return AddSciSceSample(targetBaseDataSci, targetBaseDataSce, sampleBo, isStandard);
         }
         sampleList[i].InstrumentAttributeList[InstrumentAttribute.SpecularComponent].Settings = (int)Selratia.Spectrometer.Abstractions.Constants.SpecularType.SPIN.Enum;
         return AddSingleSample(sampleList[i], sampleBo, isStandard);
      }

      /// <summary>
      /// Creates one limit per illuminant and observer from the record's used tolerance items, in
      /// ascending RefToIlluminant order, and fills it through AddValuesToLimit. The lookup is
      /// local, so a second call for the same sample does not see limits made by the first.
      /// </summary>
      private void AddLimitsToSample(SampleImpl sample, SmnxBaseData targetBaseData)
      {
         IDictionary<string, Selratia.Biz.Interfaces.ILimit> illuminant2Limit = new Dictionary<string, Selratia.Biz.Interfaces.ILimit>();
         var orderedToleranceItems = targetBaseData.ToleranceItem.OrderBy(t => t.RefToIlluminant);
         foreach (var toleranceItem in orderedToleranceItems)
         {
            if (!toleranceItem.UseFlag)
            {
               continue;
            }
            // The observer comes from the document, so every item of a file gets the same observer
            // and only the illuminant varies the key.
            var illuminantCodeFromSmnx = document.GetIlluminantByRefToIlluminantString(toleranceItem.RefToIlluminant);
            var observerFromBasicSettings = document.ObserverId;
            switch (illuminantCodeFromSmnx)
            {
               case "USER01":
                  illuminantCodeFromSmnx = User1IlluminantInColibri;
                  break;
               case "USER02":
                  illuminantCodeFromSmnx = User2IlluminantInColibri;
                  break;
               case "USER03":
                  illuminantCodeFromSmnx = User3IlluminantInColibri;
                  break;
            }
            var illuminantToLimitMapKey = illuminantCodeFromSmnx + observerFromBasicSettings;

            if (illuminant2Limit.ContainsKey(illuminantToLimitMapKey) == false)
            { //Neuen Limit anlegen und zur Collection hinzufügen
               // Such an item never creates a limit: ItemId 12100 gives 12100 % 10000 = 2100 and
               // is skipped unless an earlier item already created the limit for its key.
               if (toleranceItem.RefToIlluminant == 0 && toleranceItem.ItemId % 10000 == 2100)
               {
                  continue;
               }

               var limit = sample.AddLimit(illuminantCodeFromSmnx);
               limit.Name = illuminantCodeFromSmnx;
               // Codes outside the standard illuminant list keep the code as illuminant but get a
               // descriptive name, so "D99" is named "SMNX illuminant 'D99'".
               if (!StdIlluminant.AllStdIlluminants.Exists(i => i.Illuminant == illuminantCodeFromSmnx))
               {
                  limit.Name = $"SMNX illuminant '{illuminantCodeFromSmnx}'";
               }
               limit.IlluminantObserver.Illuminant = illuminantCodeFromSmnx;
               limit.IlluminantObserver.Observer = observerFromBasicSettings;
               illuminant2Limit.Add(illuminantToLimitMapKey, limit);
            }
            // Runs for every used item, including those whose limit was created by an earlier item
            // with the same key.
            AddValuesToLimit(illuminant2Limit[illuminantToLimitMapKey], toleranceItem, targetBaseData.ToleranceParameterBank);
         }
      }

      /// <summary>
      /// Copies one tolerance into the matching limit columns: the upper value as is, and the lower
      /// value negated, so a LowerValue of 0.8 is stored as -0.8. The weighted differences also
      /// copy their factors from the parameter bank. Delta items matched by no case are ignored
      /// silently.
      /// </summary>
      private void AddValuesToLimit(Selratia.Biz.Interfaces.ILimit limit, SmnxToleranceItem smnxToleranceItem, SmnxToleranceParameterBank toleranceParameterBank)
      {
         // Nothing is written when there is no limit or no row behind it.
         if (limit?.Sample_LimitsRow == null)
         {
            return;
         }

         switch (smnxToleranceItem.DeltaItem)
         {
            case SmnxToleranceItem.DeltaItemEnum.dE:
               limit.Sample_LimitsRow.dE_CIELab = smnxToleranceItem.UpperValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dL:
               limit.Sample_LimitsRow.uL = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.lL = -1.0 * smnxToleranceItem.LowerValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.da:
               limit.Sample_LimitsRow.ua = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.la = -1.0 * smnxToleranceItem.LowerValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.db:
               limit.Sample_LimitsRow.ub = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.lb = -1.0 * smnxToleranceItem.LowerValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dC:
               limit.Sample_LimitsRow.uC = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.lC = -1.0 * smnxToleranceItem.LowerValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dH:
               limit.Sample_LimitsRow.uh = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.lh = -1.0 * smnxToleranceItem.LowerValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dX:
               limit.Sample_LimitsRow.uX = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.lX = -1.0 * smnxToleranceItem.LowerValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dY:
               limit.Sample_LimitsRow.uY = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.lY = -1.0 * smnxToleranceItem.LowerValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dZ:
               limit.Sample_LimitsRow.uZ = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.lZ = -1.0 * smnxToleranceItem.LowerValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dE00:
               limit.Sample_LimitsRow.dE_2000 = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.dE_2000_kc = (double)toleranceParameterBank.De00C;
               limit.Sample_LimitsRow.dE_2000_kh = (double)toleranceParameterBank.De00H;
               limit.Sample_LimitsRow.dE_2000_kl = (double)toleranceParameterBank.De00L;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dE94:
               limit.Sample_LimitsRow.dE_94 = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.dE_94_kc = (double)toleranceParameterBank.De94C;
               limit.Sample_LimitsRow.dE_94_kh = (double)toleranceParameterBank.De94H;
               limit.Sample_LimitsRow.dE_94_kl = (double)toleranceParameterBank.De94L;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dCMC:
               limit.Sample_LimitsRow.dCMC = smnxToleranceItem.UpperValue;
               limit.Sample_LimitsRow.dCMC_c = (double)toleranceParameterBank.CmcC;
               limit.Sample_LimitsRow.dCMC_l = (double)toleranceParameterBank.CmcL;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dEHunter:
               limit.Sample_LimitsRow.dE_Hunter = smnxToleranceItem.UpperValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dFMC2:
               limit.Sample_LimitsRow.dFMC2 = smnxToleranceItem.UpperValue;
               break;
            // Both DIN 6175-2 variants fill the same column, so the later item in the sorted order
            // wins.
            case SmnxToleranceItem.DeltaItemEnum.dEDIN6175_2_c:
               limit.Sample_LimitsRow.dDIN6175_2 = smnxToleranceItem.UpperValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.dEDIN6175_2_paintout:
               limit.Sample_LimitsRow.dDIN6175_2 = smnxToleranceItem.UpperValue;
               break;
            case SmnxToleranceItem.DeltaItemEnum.UNKNOWN_IN_COLIBRI:
               ProgressInfo(LiteralsResx.SMNX_DELTAS_IN_COLIBRI_UNKNOWN);
               break;
         }
      }

      /// <summary>
      /// The converter's error message is reported, but the date it returned is used anyway.
      /// </summary>
      private DateTime GetCreationDate(SmnxBaseData sample, CultureInfo cultureInfoToUse)
      {
         if (!smnxConverter.GetCreationDate(sample, cultureInfoToUse, out var creationDate, out var errorMessage))
         {
            ProgressInfo(errorMessage);
         }
         return creationDate;
      }

      private double[] GetConvertedSpectrum(SmnxBaseData sampleBaseData, bool isStandard, out SpectrumFormat targetSpectrumFormat)
      {
         // The requested format follows the default conditions row, or SpectrumFormat.R4001031
         // when there is none; the converter reports the format actually used through
         // targetSpectrumFormat.
         var targetSpectrumFormatToBeFilledToAvoidColibriExceptions = DefaultSpectrumConditionsRow != null
            ? SpectrumFormat.GetSpectrumFormat(DefaultSpectrumConditionsRow.FirstValue, DefaultSpectrumConditionsRow.Step, DefaultSpectrumConditionsRow.ValuesCount)
            : SpectrumFormat.R4001031;
         var spectrum = smnxConverter.GetConvertedSpectrum(sampleBaseData, currentSamplesAndStandards, isStandard, targetSpectrumFormatToBeFilledToAvoidColibriExceptions, true,
            out targetSpectrumFormat, out var errorMessage);
         // Messages are shown even when a spectrum is returned; a null spectrum is what callers
         // treat as failure.
         if (!string.IsNullOrEmpty(errorMessage))
         {
            ProgressInfo(errorMessage);
         }
         return spectrum;
      }

      private ConditionsModel GetDefaultSpectrumConditionsModel()
      {
         return AsSpectrumConditionsModel(DefaultSpectrumConditionsRow);
      }

      /// <summary>
      /// Mode and Geometry are copied directly; the nullable columns become null when unset, and
      /// the cut-off becomes an empty int?.
      /// </summary>
      private static ConditionsModel AsSpectrumConditionsModel(ISpectrumConditionsRow spectrumConditionsRow)
      {
         var spectrumConditionsModel = new ConditionsModel
         {
            Mode = spectrumConditionsRow.Mode,
            Geometry = spectrumConditionsRow.Geometry,
            Specular = spectrumConditionsRow.IsSpecularNull() ? null : spectrumConditionsRow.Specular,
            InstrumentSupplier = spectrumConditionsRow.IsInstrumentSupplierNull() ? null : spectrumConditionsRow.InstrumentSupplier,
            InstrumentType = spectrumConditionsRow.IsInstrumentTypeNull() ? null : spectrumConditionsRow.InstrumentType,
            InstrumentSerialNumber = spectrumConditionsRow.IsInstrumentSerialNumberNull() ? null : spectrumConditionsRow.InstrumentSerialNumber,
            Aperture = spectrumConditionsRow.IsApertureNull() ? null : spectrumConditionsRow.Aperture,
            CutOff = spectrumConditionsRow.IsCutOffNull() ? new int?() : spectrumConditionsRow.CutOff
         };
         return spectrumConditionsModel;
      }

      /// <summary>
      /// Builds the conditions model for a record, joins its fields and the spectrum format into a
      /// key, and returns the cached row for that key or creates a new one in the SampleBO. Every
      /// spectrum with the same conditions and format therefore points to one row.
      /// </summary>
      private SpectrumConditionsRow GetSpectrumConditionsRow(SampleBO sampleBo, SmnxBaseData sampleBaseData, SpectrumFormat targetSpectrumFormat, bool isStandard)
      {
         var conditionsModelForSmnxBaseData = SmnxConverter.GetConditionsModel(sampleBaseData, currentSamplesAndStandards, isStandard, SpectrumConditionsPrefix, GetDefaultSpectrumConditionsModel(), conditionsTargetMapping);

         var keyBuilder = new[]
         {
            conditionsModelForSmnxBaseData.Mode,
            conditionsModelForSmnxBaseData.Geometry,
            conditionsModelForSmnxBaseData.Specular,
            targetSpectrumFormat.FirstValue.ToString(),
            targetSpectrumFormat.Step.ToString(),
            targetSpectrumFormat.ValuesCount.ToString(),
            conditionsModelForSmnxBaseData.InstrumentSupplier,
            conditionsModelForSmnxBaseData.InstrumentType,
            conditionsModelForSmnxBaseData.InstrumentSerialNumber,
            conditionsModelForSmnxBaseData.OriginInfo,
            conditionsModelForSmnxBaseData.Aperture,
            conditionsModelForSmnxBaseData.CutOff.ToString(),
            conditionsModelForSmnxBaseData.Origin
         };

         // Null parts add nothing to the joined key.
         var key = string.Concat(keyBuilder);
         if (spectrumConditionsCache != null && spectrumConditionsCache.ContainsKey(key))
         {
            var unLinkedSpectrumConditionsRow = spectrumConditionsCache[key];
            // A cached row may not belong to this SampleBO's table; when no row with its OID
            // exists there, a copy with the same OID and values is added, but the cached row
            // itself is returned.
            var isLinked = sampleBo.SpectrumConditions.Contains(unLinkedSpectrumConditionsRow);
            if (!isLinked)
            {
               var spectrumConditionsRow = sampleBo.SpectrumConditions.FindBySpectrumConditions_OID(unLinkedSpectrumConditionsRow.SpectrumConditions_OID);
               if (spectrumConditionsRow == null)
               {
                  sampleBo.SpectrumConditions.AddSpectrumConditionsRow(unLinkedSpectrumConditionsRow.SpectrumConditions_OID, unLinkedSpectrumConditionsRow.Mode,
                     unLinkedSpectrumConditionsRow.Geometry, unLinkedSpectrumConditionsRow.Specular,
                     unLinkedSpectrumConditionsRow.FirstValue, unLinkedSpectrumConditionsRow.Step, unLinkedSpectrumConditionsRow.ValuesCount, unLinkedSpectrumConditionsRow.XUnit,
                     unLinkedSpectrumConditionsRow.YUnit, unLinkedSpectrumConditionsRow.Origin,
                     unLinkedSpectrumConditionsRow.InstrumentSupplier, unLinkedSpectrumConditionsRow.InstrumentType, unLinkedSpectrumConditionsRow.InstrumentSerialNumber,
                     unLinkedSpectrumConditionsRow.OriginInfo,
                     unLinkedSpectrumConditionsRow.Aperture, unLinkedSpectrumConditionsRow.CutOff, (int)unLinkedSpectrumConditionsRow.GetBandpassCorrectedState());
               }
            }
            return spectrumConditionsCache[key];
         }

         // A model without a cut-off takes the cut-off of the default conditions row.
         var cutOff = conditionsModelForSmnxBaseData.CutOff ?? DefaultSpectrumConditionsRow.CutOff;
         var newUnlinkedSpectrumConditionsRow = sampleBo.SpectrumConditions.AddSpectrumConditionsRow(SequentialGuidCreator.NewGuid(), conditionsModelForSmnxBaseData.Mode, conditionsModelForSmnxBaseData.Geometry,
            conditionsModelForSmnxBaseData.Specular,
            targetSpectrumFormat.FirstValue, targetSpectrumFormat.Step, targetSpectrumFormat.ValuesCount, LiteralsResx.nm, LiteralsResx.absolute, conditionsModelForSmnxBaseData.Origin,
            conditionsModelForSmnxBaseData.InstrumentSupplier, conditionsModelForSmnxBaseData.InstrumentType, conditionsModelForSmnxBaseData.InstrumentSerialNumber, conditionsModelForSmnxBaseData.OriginInfo,
            conditionsModelForSmnxBaseData.Aperture, cutOff, 0);
         // The bandpass state is guessed from the instrument type, UNKNOWN when none is set, and
         // replaces the 0 passed when the row was added.
         var bandpassCorrectedState = (newUnlinkedSpectrumConditionsRow.GetInstrumentType() ?? InstrumentType.UNKNOWN).GuessBandpassCorrectedState();
         newUnlinkedSpectrumConditionsRow.BandpassCorrectedState = (int)bandpassCorrectedState;

         // The cache is null before the first file starts, so rows are then created without
         // caching.
         spectrumConditionsCache?.Add(key, newUnlinkedSpectrumConditionsRow);
         return newUnlinkedSpectrumConditionsRow;
      }

      /// <summary>
      /// Converts one record into a new sample row with one Sample_Spectrum row holding its
      /// spectrum as sequence 1. Returns null when the spectrum cannot be converted or the sample
      /// row is not created.
      /// </summary>
      private SampleImpl AddSingleSample(SmnxBaseData sampleBaseData, SampleBO sampleBo, bool isStandard)
      {
         var convertedSpectrum = GetConvertedSpectrum(sampleBaseData, isStandard, out var targetSpectrumFormat);
         if (convertedSpectrum == null)
         {
            return null;
         }
         var spectrumConditionsRow = GetSpectrumConditionsRow(sampleBo, sampleBaseData, targetSpectrumFormat, isStandard);
         // The first conditions seen for each standard name are kept, so later records can be
         // given the conditions of the standard they refer to.
         if (isStandard && !conditionsTargetMapping.ContainsKey(sampleBaseData.Name))
         {
            var conditionsModel = AsSpectrumConditionsModel(spectrumConditionsRow);
            conditionsTargetMapping.Add(sampleBaseData.Name, conditionsModel);
         }
         // L, a and b are passed as 0 because AddSampleRow requires all of them; real values come
         // from CalculateLabAndColorPreview later. The creation date is parsed with the current
         // culture.
         var sampleRow = AddSampleRow(sampleBo, GetCreationDate(sampleBaseData, CultureInfo.CurrentCulture), SequentialGuidCreator.NewGuid(), sampleBaseData.Name, sampleBaseData.Comment, 0, 0, 0,
            targetSpectrumFormat.FirstValue, targetSpectrumFormat.LastValue, targetSpectrumFormat.Step, convertedSpectrum, sampleBaseData.Gloss, spectrumConditionsRow);
         return new SampleImpl(sampleBo, sampleRow);
      }

      /// <summary>
      /// The SCI record becomes the sample; the SCE spectrum is added as sequence 2 to that
      /// sample's first Sample_Spectrum row, with its own conditions row.
      /// </summary>
      private SampleImpl AddSciSceSample(SmnxBaseData targetBaseDataSci, SmnxBaseData targetBaseDataSce, SampleBO sampleBo, bool isStandard)
      {
         var sampleImpl = AddSingleSample(targetBaseDataSci, sampleBo, isStandard);
         if (sampleImpl == null)
         {
            return null;
         }
         var convertedSpectrum = GetConvertedSpectrum(targetBaseDataSce, isStandard, out var targetSpectrumFormat);
         if (convertedSpectrum == null)
         {
            return null;
         }
         var spectrumConditionsRow = GetSpectrumConditionsRow(sampleBo, targetBaseDataSce, targetSpectrumFormat, isStandard);
         var sampleSpectrumRow = sampleImpl.SampleBO.Sample.FindBySample_OID(sampleImpl.OID).GetSample_SpectrumRows();
         // Without a Sample_Spectrum row there is nothing to attach the SCE spectrum to.
         if (sampleSpectrumRow.Length == 0)
         {
            return null;
         }
         AddOverWhiteMeasurement(sampleBo, sampleImpl.SampleRow, 2, sampleImpl.CreationDate, convertedSpectrum, targetBaseDataSce.Gloss, spectrumConditionsRow, sampleSpectrumRow[0]);
         return sampleImpl;
      }

      /// <summary>
      /// The white record becomes the sample; the black spectrum gets its own conditions row and is
      /// attached as sequence 1 under the white spectrum of the first Sample_Spectrum row.
      /// </summary>
      private SampleImpl AddWhiteBlackSample(SmnxBaseData targetBaseDataWhite, SmnxBaseData targetBaseDataBlack, SampleBO sampleBo, bool isStandard)
      {
         var sampleImpl = AddSingleSample(targetBaseDataWhite, sampleBo, isStandard);
         if (sampleImpl == null)
         {
            return null;
         }
         var convertedSpectrum = GetConvertedSpectrum(targetBaseDataBlack, isStandard, out var targetSpectrumFormat);
         if (convertedSpectrum == null)
         {
            return null;
         }
         var spectrumConditionsRow = GetSpectrumConditionsRow(sampleBo, targetBaseDataBlack, targetSpectrumFormat, isStandard);
         AddOverBlackMeasurement(sampleBo, sampleImpl.SampleRow, 1, convertedSpectrum, spectrumConditionsRow);
         return sampleImpl;
      }

      /// <summary>
      /// The first record becomes the sample; every further angle is added to the first
      /// Sample_Spectrum row with sequences 2, 3 and so on, all reusing the first spectrum's
      /// conditions row.
      /// </summary>
      private SampleImpl AddMultiAngleSample(IList<SmnxBaseData> allMeasurementsForThisSample, SampleBO sampleBo, bool isStandard)
      {
         var sampleImpl = AddSingleSample(allMeasurementsForThisSample[0], sampleBo, isStandard);
         // A missing sample or a sample without a stored spectrum leaves no conditions row to
         // reuse, so the group is dropped.
         if (sampleImpl?.SampleRow == null || sampleImpl.SampleRow.GetSample_SpectrumRows().Length == 0 || sampleImpl.SampleRow.GetSample_SpectrumRows()[0].GetSpectrumRows().Length == 0)
         {
            return null;
         }
         var spectrumConditionsRow = sampleImpl.SampleRow.GetSample_SpectrumRows()[0].GetSpectrumRows()[0].SpectrumConditionsRow;
         for (var i = 1; i < allMeasurementsForThisSample.Count; i++)
         {
            var convertedSpectrum = GetConvertedSpectrum(allMeasurementsForThisSample[i], isStandard, out _);
            if (convertedSpectrum == null)
            {
               return null;
            }
            AddOverWhiteMeasurement(sampleBo, sampleImpl.SampleRow.GetSample_SpectrumRows()[0], i + 1, convertedSpectrum, allMeasurementsForThisSample[i].Gloss, spectrumConditionsRow);
         }
         return sampleImpl;
      }

      /// <summary>
      /// The first record becomes the sample; each further record gets its own conditions row and a
      /// new Sample_Spectrum row holding its spectrum as sequence 1.
      /// </summary>
      private SampleImpl AddUv100Uv0UvAdj(IList<SmnxBaseData> allMeasurementsForThisSample, SampleBO sampleBo, bool isStandard)
      {
         var sampleImpl = AddSingleSample(allMeasurementsForThisSample[0], sampleBo, isStandard);
         if (sampleImpl == null)
         {
            return null;
         }
         for (var i = 1; i < allMeasurementsForThisSample.Count; i++)
         {
            var convertedSpectrum = GetConvertedSpectrum(allMeasurementsForThisSample[i], isStandard, out var targetSpectrumFormat);
            if (convertedSpectrum == null)
            {
               return null;
            }
            var spectrumConditionsRow = GetSpectrumConditionsRow(sampleBo, allMeasurementsForThisSample[i], targetSpectrumFormat, isStandard);
            AddOverWhiteMeasurement(sampleBo, sampleImpl.SampleRow, 1, sampleImpl.CreationDate, convertedSpectrum, allMeasurementsForThisSample[i].Gloss, spectrumConditionsRow);
         }
         return sampleImpl;
      }

      /// <summary>
      /// Returns null unless the creation time, L, a, b and all three wavelength values are
      /// present. Otherwise it adds a sample row with fixed defaults, the standard type and the
      /// creation time in all date fields, clears its reference columns, and stores the spectrum as
      /// the sequence-1 white measurement in a new Sample_Spectrum row.
      /// </summary>
      private static SampleRow AddSampleRow(SampleBO sampleBo, DateTime? sampleCreationTime, Guid sampleOid, string sampleName, string comment, double? L, double? a, double? b, int? startWavelength, int? endWavelength, int? waveLengthIncrement,
          double[] spectralData, double gloss, SpectrumConditionsRow spectrumConditionsRow)
      {
         if (sampleCreationTime.HasValue)
         {
            var creationTime = sampleCreationTime.Value;

            if (L.HasValue && a.HasValue && b.HasValue && startWavelength.HasValue && endWavelength.HasValue && waveLengthIncrement.HasValue)
            {
               var sampleRow = sampleBo.Sample.AddSampleRow(sampleOid, (int)SAMPLE_TYPE.Standard, Guid.Empty, Guid.Empty, sampleName, comment, 0, 0, 0, 0, 0, 1, 0, L.Value, a.Value, b.Value, 0, 0, creationTime, creationTime,
                  0, 0.0m, false, 100, false, 100, null, 0, creationTime, 0, 0, 0, "", 0, 0, false, "");
               sampleRow.SetBacking_Sample_OIDNull();
               sampleRow.SetWhitebase_SampleOIDNull();
               sampleRow.SetFulltone_Sample_OIDNull();
               sampleRow.SetGrouping_Sample_OIDNull();
               sampleRow.SetMaster_Sample_OIDNull();
               sampleRow.SetExpirationDateNull();
               sampleRow.SetIDNull();
               try
               {
                  AddOverWhiteMeasurement(sampleBo, sampleRow, 1, creationTime, spectralData, gloss, spectrumConditionsRow);
               }
               catch (Exception)
               {
                  // A failed measurement removes the sample row again, so no sample without a
                  // spectrum stays in the dataset; the exception still reaches the caller.
                  sampleBo.Sample.RemoveSampleRow(sampleRow);
                  throw;
               }

               return sampleRow;
            }
         }
         return null;
      }

      /// <summary>
      /// Creates a Sample_Spectrum row for the sample unless an existing one is passed, stamping it
      /// with the time and the current user id and clearing the optional columns, then adds the
      /// spectrum to it.
      /// </summary>
      private static void AddOverWhiteMeasurement(SampleBO sampleBo, SampleRow sampleRowToAddMeasurementTo, int sequence, DateTime addTime, double[] spectralData, double gloss,SpectrumConditionsRow spectrumConditionsRow,
         Sample_SpectrumRow sampleSpectrumRow = null)
      {
         if (sampleSpectrumRow == null)
         {
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            sampleSpectrumRow = sampleBo.Sample_Spectrum.AddSample_SpectrumRow(SequentialGuidCreator.NewGuid(), sampleRowToAddMeasurementTo, Guid.Empty, 1, "", 0, addTime, userState.GetUserId(), 0, 0, 0);
            sampleSpectrumRow.SetSurfaceTemperatureNull();
            sampleSpectrumRow.SetUnitTemperatureNull();
            sampleSpectrumRow.SetHumidityNull();
            sampleSpectrumRow.SetSpectrum_OIDNull();
            sampleSpectrumRow.SetMeasurementIDNull();
         }

         AddOverWhiteMeasurement(sampleBo, sampleSpectrumRow, sequence, spectralData, gloss, spectrumConditionsRow);
      }

      /// <summary>
      /// Adds the spectrum as a white measurement with the given sequence and conditions row; the
      /// gloss value is stored in the extension table only when valid.
      /// </summary>
      private static void AddOverWhiteMeasurement(SampleBO sampleBo, Sample_SpectrumRow sampleSpectrumRow, int sequence, double[] spectralData, double gloss, SpectrumConditionsRow spectrumConditionsRow)
      {
         var data = new double[spectralData.Length];
         for (var i = 0; i < spectralData.Length; i++)
         {
            // Each value is divided by 100, so 45.2 is stored as 0.452.
            data[i] = spectralData[i] / 100.0;
         }
         var spectrumRow = sampleBo.Spectrum.NewSpectrumRow();
         spectrumRow.Spectrum_OID = SequentialGuidCreator.NewGuid();
         spectrumRow.SpectrumConditionsRow = spectrumConditionsRow;
         spectrumRow.Sequence = sequence;
         spectrumRow.IlluminationAngle = LiteralsResx.sml;
         spectrumRow.DetectionAngle = LiteralsResx.Constructed_by_Spectramagic_NX;
         spectrumRow.XData = SpectrumHelper.SpectrumArrayToString(SpectrumHelper.GetXData(data));
         spectrumRow.YData = SpectrumHelper.SpectrumArrayToString(data);
         spectrumRow.Label = "";
         spectrumRow.Info = "";
         spectrumRow.InstrumentCorrection = 1;
         spectrumRow.Sample_SpectrumRow = sampleSpectrumRow;
         sampleBo.Spectrum.AddSpectrumRow(spectrumRow);

         // The limit is float.MaxValue, so NaN and values at or above the largest float are not
         // stored.
         if (!double.IsNaN(gloss) && gloss < 3.4028234663852886E+38)
         {
            sampleBo.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(sampleSpectrumRow, gloss);
         }
      }

      /// <summary>
      /// Uses the first Sample_Spectrum row of the sample, which AddSampleRow created together with
      /// the white spectrum.
      /// </summary>
      private static void AddOverBlackMeasurement(SampleBO sampleBo, SampleRow sampleRowToAddMeasurementTo, int sequence, double[] spectralData, SpectrumConditionsRow spectrumConditionsRow)
      {
         AddOverBlackMeasurement(sampleBo, sampleRowToAddMeasurementTo.GetSample_SpectrumRows()[0], sequence, spectralData, spectrumConditionsRow);
      }

      /// <summary>
      /// Stores the black spectrum, scaled by 1/100 like the white one, as a child of the white
      /// spectrum with the same sequence; no gloss is stored for it.
      /// </summary>
      private static void AddOverBlackMeasurement(SampleBO sampleBo, Sample_SpectrumRow sampleSpectrumRow, int sequence, double[] spectralData, SpectrumConditionsRow spectrumConditionsRow)
      {
         var data = new double[spectralData.Length];
         for (var i = 0; i < spectralData.Length; i++)
         {
            data[i] = spectralData[i] / 100.0;
         }

         var whiteSpectrum = sampleSpectrumRow.GetWhiteSpectrum(sequence);
         if (whiteSpectrum == null)
         {
            // A black spectrum cannot exist without its white parent, so a missing one stops the
            // conversion of this sample.
            throw new Exception("Cannot add black spectrum. White spectrum missing for Sample_Spectrum: " + sampleSpectrumRow.Sample_Spectrum_OID + ", Sequence: " + sequence + "!");
         }
         var spectrumRow = sampleBo.Spectrum.NewSpectrumRow();
         spectrumRow.Spectrum_OID = SequentialGuidCreator.NewGuid();
         spectrumRow.SpectrumConditionsRow = spectrumConditionsRow;
         spectrumRow.Sequence = sequence;
         spectrumRow.IlluminationAngle = LiteralsResx.sml;
         spectrumRow.DetectionAngle = LiteralsResx.Constructed_by_Spectramagic_NX;
         spectrumRow.XData = SpectrumHelper.SpectrumArrayToString(SpectrumHelper.GetXData(data));
         spectrumRow.YData = SpectrumHelper.SpectrumArrayToString(data);
         spectrumRow.Label = "";
         spectrumRow.Info = "";
         spectrumRow.InstrumentCorrection = 1;
         spectrumRow.SpectrumRowParent = whiteSpectrum;
         sampleBo.Spectrum.AddSpectrumRow(spectrumRow);
      }

      /// <summary>
      /// Hides the base method so every message names the file, as "C:\Data\run1.mes : message";
      /// between files the message is passed on unchanged.
      /// </summary>
      private void ProgressInfo(string message, bool isAppend = true, bool isTerminated = false)
      {
         var filenameAppendix = string.IsNullOrEmpty(currentCompleteFilename) ? "" : " : ";
         base.ProgressInfo(currentCompleteFilename + filenameAppendix + message, isAppend, isTerminated);
      }

      public delegate void FileFinishedEventHandler(object sender, FileFinishedEventArgs eventArgs);

      /// <summary>
      /// Raised before each file with the number already finished, and once after the last file
      /// with the full count.
      /// </summary>
      public event FileFinishedEventHandler FileFinished;
   }
}
