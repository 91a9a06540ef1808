/*
 * Builds QC jobs, with their standards, physical samples and measurements, from an import file,
 * and builds property and spectrum-condition rows from exported sample data. XmlToQcJob reads the
 * file into an ExportQCJobDS, either directly as XML or through a stylesheet transform. For each
 * job row it clones a template, adds that job's standards, then adds its physical samples paired
 * to those standards, and saves the job unless this is a test import. TestXmlToQcJob resolves a
 * stylesheet and an import file through the settings or a dialog first, and then runs the same
 * import as a test. AddSampleRowToSampleBoFromExportSampleRow and
 * AddSpectrumToSampleBoFromExportColorCoordinateRow turn each imported sample row and colour row
 * into SampleDS rows, sharing a per-job map from imported sample IDs to new OIDs.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.XSLT;
using DevExpress.XtraEditors;
using Environment = System.Environment;
using ServiceLocator = Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.ImportExportUI
{
    public partial class ImporterExporter
    {
        #region PropertiesDs
        /// <summary>
        /// Loads the RESULT and RESULTSEQUENCE property types, then adds one property row owned by
        /// recipeOid for each recipe property whose Name matches a loaded type ID. A row whose name
        /// matches no loaded type is dropped without any message, so the result can hold fewer
        /// properties than propertiesRows.
        /// </summary>
        private PropertiesDS CreatePropertiesDs(Guid recipeOid, ExportRecipeDS.PropertiesRow[] propertiesRows)
        {
            var propertiesDs = new PropertiesDS();
            // The numbered criteria rows select the type categories that GetPropertyType loads,
            // and FindByPropertyType_ID below searches only that PropertyType table. A category
            // left out here therefore makes all of its properties disappear from the result.
            propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(1, CustomPropertiesType.RESULT.Name, Guid.Empty);
            propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(2, CustomPropertiesType.RESULTSEQUENCE.Name, Guid.Empty);
            // The data object is disposed as soon as the types are loaded; the dataset itself
            // keeps the loaded rows.
            using (var customPropertiesDo = new CustomPropertiesDO())
            {
                customPropertiesDo.GetPropertyType(propertiesDs);
            }

            foreach (var row in propertiesRows)
            {
                var type = propertiesDs.PropertyType.FindByPropertyType_ID(row.Name);
                if (type != null)
                {
                    // Each property gets a fresh sequential OID and the default sequence, so two
                    // recipe rows with the same type become two separate properties, not one
                    // merged property.
                    var propertyRow = propertiesDs.Property.AddPropertyRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), type, recipeOid, CustomPropertyConstants.DEFAULT_SEQUENCE, row.Value, true, true, Guid.Empty, Guid.Empty);
                    // No colour quality / job measurement link (as CustomPropertyContainerImpl copies an unlinked property).
                    propertyRow.SetColorQualityOidNull();
                    propertyRow.SetJobMeasurementOidNull();
                }
            }

            return propertiesDs;
        }

        /// <summary>
        /// Same pattern as the recipe overload, with four categories. Here each property's owner is
        /// looked up by its old SampleID in sampleIds, which maps the exported sample IDs to the
        /// OIDs of the newly created samples.
        /// </summary>
        private PropertiesDS CreatePropertiesDs(Dictionary<string, Guid> sampleIds, ExportSampleDS exportSampleDs)
        {
            var propertiesDs = new PropertiesDS();
            propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(1, CustomPropertiesType.STANDARD.Name, Guid.Empty);
            propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(2, CustomPropertiesType.SAMPLE.Name, Guid.Empty);
            propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(3, CustomPropertiesType.SUBSTRATE.Name, Guid.Empty);
            propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(4, CustomPropertiesType.CATALOG.Name, Guid.Empty);
            using (var customPropertiesDo = new CustomPropertiesDO())
            {
                customPropertiesDo.GetPropertyType(propertiesDs);
            }

            foreach (var row in exportSampleDs.CustomProperties)
            {
                // Example: if sampleIds holds "S1" → G, a property row with SampleID "S1" is
                // attached to G, while a row for "S9", which is absent from the map, is skipped
                // with its value lost.
                if (sampleIds.TryGetValue(row.SampleID, out var sampleOid))
                {
                    var type = propertiesDs.PropertyType.FindByPropertyType_ID(row.PropertyTypeId);
                    if (type != null)
                    {
                        var propertyRow = propertiesDs.Property.AddPropertyRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), type, sampleOid, CustomPropertyConstants.DEFAULT_SEQUENCE, row.PropertyValue, true, true, Guid.Empty, Guid.Empty);
                    // No colour quality / job measurement link (as CustomPropertyContainerImpl copies an unlinked property).
                    propertyRow.SetColorQualityOidNull();
                    propertyRow.SetJobMeasurementOidNull();
                    }
                }
            }

            return propertiesDs;
        }
        #endregion

        #region Samples

        /// <summary>
        /// Adds nothing: it returns the first target sample whose SampleCode equals the source
        /// SampleID, or null when none matches or the table is empty.
        /// </summary>
        private static SampleDS.SampleRow SetSampleRow(SampleDS targetSampleDs, ExportSampleDS.SampleRow sourceSampleRow)
        {
            foreach (var sampleRow in targetSampleDs.Sample)
            {
                if (sampleRow.SampleCode == sourceSampleRow.SampleID)
                {
                    return sampleRow;
                }
            }

            return null;
        }

        /// <summary>
        /// Reuses an existing conditions row only when all nine fields match exactly; otherwise it
        /// appends a new one. A null Filter is compared and stored as cutoff 0 and a null Aperture
        /// as "", so a source without a filter matches a stored row with cutoff 0.
        /// </summary>
        private static SampleDS.SpectrumConditionsRow SetSpectrumconditions(SampleDS targetSampleDs, ExportSampleDS.SampleRow sourceSampleRow)
        {
            var cutOff = sourceSampleRow.IsFilterNull() ? 0 : sourceSampleRow.Filter;
            var aperture = sourceSampleRow.IsApertureNull() ? "" : sourceSampleRow.Aperture;

            foreach (var spectrumConditions in targetSampleDs.SpectrumConditions)
            {
                if (spectrumConditions.Geometry == sourceSampleRow.Geometry && spectrumConditions.Specular == sourceSampleRow.SpecularComponent &&
                    spectrumConditions.ValuesCount == sourceSampleRow.ValuesCount &&
                    spectrumConditions.FirstValue == sourceSampleRow.FirstValue && spectrumConditions.Step == sourceSampleRow.Step &&
                    spectrumConditions.InstrumentType == sourceSampleRow.SpectroType &&
                    spectrumConditions.InstrumentSerialNumber == sourceSampleRow.SpectroID && spectrumConditions.Aperture == aperture && spectrumConditions.CutOff == cutOff)
                {
                    return spectrumConditions;
                }
            }

            // The measurement type comes from the geometry prefix: "Trans 10" or "transmission"
            // lowercased starts with "trans" and gives "Transmission", while "d/8" gives
            // "Reflectance". The unit, mode and kind are fixed as "nm", "absolute" and "Measured".
            var result = targetSampleDs.SpectrumConditions.AddSpectrumConditionsRow(
                Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                sourceSampleRow.Geometry.ToLower().StartsWith("trans") ? "Transmission" : "Reflectance",
                sourceSampleRow.Geometry,
                sourceSampleRow.SpecularComponent,
                sourceSampleRow.FirstValue, sourceSampleRow.Step, sourceSampleRow.ValuesCount, "nm", "absolute", "Measured", "",
                sourceSampleRow.SpectroType, sourceSampleRow.SpectroID, "", aperture, cutOff, 0);

            // Only a newly added row gets a guessed bandpass state, from its instrument type or
            // UNKNOWN when none is recognised; a row reused by the loop above keeps the state it
            // has.
            var bandpassCorrectedState = Spectrometer.Abstractions.Constants.BandpassCorrectedStateExtensions.GuessBandpassCorrectedState(result.GetInstrumentType() ?? Spectrometer.Abstractions.Constants.InstrumentType.UNKNOWN);
            result.BandpassCorrectedState = (int)bandpassCorrectedState;
            return result;
        }
        #endregion

        /// <summary>
        /// Checks the stylesheet and the import file in the settings, prompts through
        /// ExportImportConfigForm for whichever is missing, and then imports with isTestImport set.
        /// That builds the jobs without saving them and returns the same summary text. A chosen
        /// stylesheet is written back to the settings, because XmlToQcJob reads the stylesheet and
        /// its options only from there.
        /// </summary>
        public string TestXmlToQcJob(ProgressBarControl progressBar)
        {
            var settings = UserSettings.Instance;
            var styleSheetFilename = settings.ImportQcJobStyleSheet;
            if (string.IsNullOrEmpty(styleSheetFilename) || !File.Exists(styleSheetFilename))
            {
                // A missing stylesheet matters only for non-XML sample formats; with XML the file
                // can be read without one, so no prompt is shown.
                if (settings.ImportSampleFormat != IMPORT_FORMATS.XML)
                {
                    var styleSheet = ExportImportConfigForm.GetStyleSheet(styleSheetFilename);
                    if (styleSheet != null)
                    {
                        settings.ImportQcJobStyleSheet = styleSheet;
                        ImportExportSettings.LoadQcJobImportSettingsFromStyleSheet(styleSheet);
                    }
                    else
                    {
                        return LiteralsResx.NO_IMPORT_STYLESHEET_DEFINED;
                    }
                }
            }

            var importFile = settings.ImportQcJobFile;
            if (string.IsNullOrEmpty(importFile) || !File.Exists(importFile))
            {
                // The prompt receives the stylesheet name read at the start. A null result falls
                // through to the NO_IMPORTFILE_DEFINED message.
                importFile = ExportImportConfigForm.GetQcJobImportFile(styleSheetFilename);
            }

            if (importFile != null)
            {
                // No folder and no worker are passed, so the built jobs get no parent folder from
                // here, and progress goes only to the progress bar.
                return XmlToQcJob(null, null, importFile, progressBar, true);
            }

            return LiteralsResx.NO_IMPORTFILE_DEFINED;
        }

        /// <summary>
        /// Passes an empty file name, so the overload below falls back to settings.ImportQcJobFile.
        /// </summary>
        public string XmlToQcJob(FolderDS.FolderRow folderRow, BackgroundWorker worker, ProgressBarControl progressBar = null, bool isTestImport = false)
        {
            return XmlToQcJob(folderRow, worker, string.Empty, progressBar, isTestImport);
        }

        /// <summary>
        /// Returns either an error literal, when the file or the needed stylesheet is missing, or a
        /// summary of how many jobs were read and imported, with the names of failed jobs. Jobs are
        /// processed one at a time and one failed save does not stop the rest.
        /// </summary>
        public string XmlToQcJob(FolderDS.FolderRow folderRow, BackgroundWorker worker, string importQcJobFile, ProgressBarControl progressBar = null, bool isTestImport = false)
        {
            var settings = UserSettings.Instance;

            if (string.IsNullOrEmpty(importQcJobFile))
            {
                importQcJobFile = settings.ImportQcJobFile;
            }

            if (string.IsNullOrEmpty(importQcJobFile) || !File.Exists(importQcJobFile))
            {
                return LiteralsResx.NO_IMPORTFILE_DEFINED;
            }

            var importQcJobStyleSheet = settings.ImportQcJobStyleSheet;

            // The flag is set only when no stylesheet file exists and ImportSampleFormat is XML;
            // in that case the file is read directly as ExportQCJobDS XML. A missing stylesheet
            // with any other format ends the import here.
            var styleSheetAvailable = false;
            if (string.IsNullOrEmpty(importQcJobStyleSheet) || !File.Exists(importQcJobStyleSheet))
            {
                if (settings.ImportSampleFormat != IMPORT_FORMATS.XML)
                {
                    return LiteralsResx.NO_IMPORT_STYLESHEET_DEFINED;
                }

                styleSheetAvailable = true;
            }

            var datasetImportedQcJobs = new ExportQCJobDS();
            if (styleSheetAvailable)
            {
                // no stylesheet is available and the standard format should be able to be read as well
                datasetImportedQcJobs.ReadXml(importQcJobFile);
            }
            else
            {
                // a stylesheet is available, the extern format is read and transformed to the XmlToTable format using the XSLT
                var transformator = new TypedDataSetXSLTransformer<ExportQCJobDS>
                                        {
                                            ImportFormat = settings.ImportQcJobFormat,
                                            LineSeparator = settings.ImportQcJobLineSeparator,
                                            ElementSeparator = settings.ImportQcJobElementSeparator,
                                            MainElements = settings.ImportQcJobMainElements,
                                            IgnoreLines = settings.ImportQcJobIgnoreLines,
                                            UseFirstLine = settings.ImportQcJobUseFirstLine,
                                            NumberOfLines = settings.ImportQcJobNumberOfLines
                                        };
                // The stylesheet has to be loaded before TransformFile. The transformed dataset
                // replaces the empty one created above.
                transformator.Load(importQcJobStyleSheet);
                datasetImportedQcJobs = transformator.TransformFile(importQcJobFile);
            }

            // The bar advances one step per job. Its maximum is the job count, so a file with no
            // jobs leaves the range at 0 to 0.
            if (progressBar != null)
            {
                progressBar.Properties.Step = 1;
                progressBar.Properties.PercentView = true;
                progressBar.Properties.Maximum = datasetImportedQcJobs.Job.Count;
                progressBar.Properties.Minimum = 0;
            }

            // Decides, per standard, whether an existing database sample is reused or a new
            // standard is built from the file.
            var standardMode = settings.ImportQcJobStandardMode;

            var failedImports = new List<string>();
            var succeededImports = new List<string>();
            // One timestamp shared by the job's modification date, the sample creation and
            // expiration fallbacks and the measurement dates, so all rows written by one import
            // carry the same time.
            var now = DateTime.UtcNow;
            var jobRepository = ServiceLocator.ObjectFactory.Create<IJobRepository>();

            // Counts processed jobs; used only for the worker's percentage.
            var i = 0;

            foreach (var importedJobRow in datasetImportedQcJobs.Job)
            {
                // Maps each imported SampleId to the OID of the sample row created for it. It is
                // new for every job, so a FulltoneSampleId resolves only to a sample created
                // earlier within the same job.
                var oldNewSampleIdDictionary = new Dictionary<string, Guid>();

                var importedJobId = importedJobRow.JobId;

                JobImpl templateBo = null;

                // A TemplateId is looked up only among jobs in QcTemplate folders. If none
                // matches, or the row has no TemplateId, or GetJobIfExists yields nothing, the
                // default template is used below.
                if (!importedJobRow.IsTemplateIdNull())
                {
                    var jobFilterSet = new JobFilterSet();
                    jobFilterSet.AddId(importedJobRow.TemplateId);
                    jobFilterSet.AddFolderType(FolderType.QcTemplate);
                    var template = jobRepository.GetByFilter(jobFilterSet, CancellationToken.None).FirstOrDefault();
                    templateBo = (JobImpl)ColibriBusinessObjectFactory.GetJobIfExists(template?.Oid);
                }

                if (templateBo == null)
                {
                    templateBo = (JobImpl)ColibriBusinessObjectFactory.GetDefaultJobTemplate();
                }

                // The job starts as a copy of the template and then gets the imported fields.
                // FolderType is forced to QcJob so the copy is not treated as another template.
                var jobBo = (JobImpl)templateBo.CreateJobFromTemplate();
                jobBo.FolderType = FolderType.QcJob;
                jobBo.Name = importedJobRow.Name;
                jobBo.Memo = importedJobRow.IsMemoNull() ? string.Empty : importedJobRow.Memo;

                // A missing creation date takes the current UTC time at this moment, not the
                // shared now; a date from the file is taken unchanged as the local creation date.
                if (importedJobRow.IsCreationDateNull())
                {
                    jobBo.CreationDateLocal = DateTime.UtcNow;
                }
                else
                {
                    jobBo.CreationDateLocal = importedJobRow.CreationDate;
                }

                jobBo.ModificationDate = now;
                // The job keeps the imported JobId, the same key used below to pick this job's
                // Sample and ColorCoordinate rows.
                jobBo.ID = importedJobId;
                jobBo.QCMethodName = importedJobRow.IsQCMethodNameNull() ? string.Empty : importedJobRow.QCMethodName;

                // Without a ColibriUser the current user's ID is used; this name is also stamped
                // on every measurement added to the job.
                jobBo.UserName = importedJobRow.IsColibriUserNull() ? ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId() : importedJobRow.ColibriUser;

                // Without a folder row the parent folder stays whatever the template copy set.
                if (folderRow != null)
                {
                    jobBo.ParentFolder_OID = folderRow.Folder_OID;
                }

                // dependentStandards is keyed by the imported standard SampleId. colorPairs maps a
                // (job position, physical sample) key to that sample's standard.
                var dependentStandards = new Dictionary<string, SampleImpl>();
                var colorPairs = new Dictionary<Tuple<int, SampleImpl>, SampleImpl>();

                // First pass: only rows of this job whose type is Standard, so that the second
                // pass can resolve StandardId references against them.
                foreach (var importedSampleRow in datasetImportedQcJobs.Sample)
                {
                    if (importedSampleRow.JobId == importedJobId && importedSampleRow.SampleType == (int)SAMPLE_TYPE.Standard)
                    {
                        var importedStandardId = importedSampleRow.SampleId;

                        var sampleBo = new SampleBO();

                        SampleDS.SampleRow standardSampleRow = null;
                        // Database mode looks up by SampleCode first and by Name only if the code
                        // found nothing or was empty. An empty code leaves sampleBo as the fresh,
                        // empty SampleBO above, so the check falls through to the name lookup.
                        if (standardMode == ImportQcJobStandardMode.TakeStdFromDb)
                        {
                            if (!importedSampleRow.IsSampleCodeNull() && !string.IsNullOrEmpty(importedSampleRow.SampleCode))
                            {
                                sampleBo = Samples.GetSamplesBySampleCode(importedSampleRow.SampleCode);
                            }

                            if (sampleBo.Sample == null || sampleBo.Sample.Count == 0)
                            {
                                if (!importedSampleRow.IsNameNull() && !string.IsNullOrEmpty(importedSampleRow.Name))
                                {
                                    sampleBo = Samples.GetSamplesByName(importedSampleRow.Name);
                                }
                            }

                            // No match by code or by name skips the standard entirely. Its
                            // physical samples then find no parent below and are not added to the
                            // job.
                            if (sampleBo?.Sample == null || sampleBo.Sample.Count == 0)
                            {
                                continue;
                            }

                            // With several matches the first Standard-type row wins, and otherwise
                            // the first row. For example, matches typed [Real, Standard, Standard]
                            // pick the second row.
                            if (sampleBo.Sample.Count == 1)
                            {
                                standardSampleRow = sampleBo.Sample[0];
                            }
                            else if (sampleBo.Sample.Count > 1)
                            {
                                // if more samples use the first one with the right type
                                foreach (var matchSampleRow in sampleBo.Sample)
                                {
                                    if (matchSampleRow.SampleType == (int)SAMPLE_TYPE.Standard)
                                    {
                                        standardSampleRow = matchSampleRow;
                                        break;
                                    }
                                }

                                if (standardSampleRow == null)
                                {
                                    standardSampleRow = sampleBo.Sample[0];
                                }
                            }
                        }
                        else
                        {
                            standardSampleRow = AddSampleRowToSampleBoFromExportSampleRow(sampleBo, importedSampleRow, SAMPLE_TYPE.Standard, now, oldNewSampleIdDictionary);

                            // substrate measurements
                            foreach (var colorRow in datasetImportedQcJobs.ColorCoordinate)
                            {
                                // Only colour rows carrying both this job's ID and this standard's
                                // imported ID are attached; rows missing either ID are ignored.
                                if (!colorRow.IsJobIdNull() && colorRow.JobId == importedJobId && !colorRow.IsSampleIdNull() && colorRow.SampleId == importedStandardId)
                                {
                                    AddSpectrumToSampleBoFromExportColorCoordinateRow(sampleBo, standardSampleRow, colorRow, now, jobBo.UserName);
                                }
                            }
                        }

                        // Wraps the chosen row in a SampleImpl and adds it to the job.
                        var dependenStandard = new SampleImpl(sampleBo, standardSampleRow);
                        jobBo.AddDependentStandard(dependenStandard, false);

                        // Dictionary.Add throws when two standards in one job share a SampleId.
                        // That happens outside the try below, so the exception leaves XmlToQcJob
                        // and ends the whole import.
                        dependentStandards.Add(importedStandardId, dependenStandard);
                    }
                }

                // physical samples and measurements
                var currentIndex = 1;
                // Second pass: physical (Real) samples of this job, each built from the file with
                // its own measurements.
                foreach (var importedSampleRow in datasetImportedQcJobs.Sample)
                {
                    if (importedSampleRow.JobId == importedJobId && importedSampleRow.SampleType == (int)SAMPLE_TYPE.Real)
                    {
                        int matchIndex;
                        // Example: rows without an Index get positions 1, 2, 3 in file order,
                        // while an explicit Index of 0 becomes position 1, because the file count
                        // starts at zero and the job count starts at one.
                        if (importedSampleRow.IsIndexNull())
                        {
                            matchIndex = currentIndex;
                            currentIndex++;
                        }
                        else
                        {
                            matchIndex = importedSampleRow.Index + 1;
                        }

                        var importedSampleId = importedSampleRow.SampleId;

                        var physicalSampleBo = new SampleBO();

                        // Passing the per-job map lets a FulltoneSampleId point at a standard or
                        // sample created earlier in this job.
                        var physicalSampleRow = AddSampleRowToSampleBoFromExportSampleRow(physicalSampleBo, importedSampleRow, SAMPLE_TYPE.Real, now, oldNewSampleIdDictionary);

                        // measurements
                        foreach (var colorRow in datasetImportedQcJobs.ColorCoordinate)
                        {
                            if (!colorRow.IsJobIdNull() && colorRow.JobId == importedJobId && !colorRow.IsSampleIdNull() && colorRow.SampleId == importedSampleId)
                            {
                                AddSpectrumToSampleBoFromExportColorCoordinateRow(physicalSampleBo, physicalSampleRow, colorRow, now, jobBo.UserName);
                            }
                        }

                        // The parent is found by StandardId among the standards created in the
                        // first pass. A sample without a StandardId, or whose standard was
                        // skipped, is never paired and so never added to the job.
                        SampleImpl parentStandard = null;
                        foreach (var pair in dependentStandards)
                        {
                            if (!importedSampleRow.IsStandardIdNull() && pair.Key == importedSampleRow.StandardId)
                            {
                                parentStandard = pair.Value;
                                break;
                            }
                        }

                        if (parentStandard != null)
                        {
                            colorPairs.Add(new Tuple<int, SampleImpl>(matchIndex, new SampleImpl(physicalSampleBo, physicalSampleRow)), parentStandard);
                        }
                    }
                }

                // Lab values and the colour preview are calculated for both sides of each pair
                // before adding. A standard shared by several samples is recalculated once per
                // pair.
                foreach (var pair in colorPairs)
                {
                    var physicalSample = pair.Key.Item2;
                    physicalSample.CalculateLabAndColorPreview();
                    var standard = pair.Value;
                    standard.CalculateLabAndColorPreview();

                    var backingIndex = pair.Key.Item1;
                    if (!isTestImport)
                    {
                        // Skipped in a test import, so the test builds the samples but attaches
                        // none of them to the job.
                        jobBo.AddPhysicalSample(true, physicalSample, standard, false, false, backingIndex, true);
                    }
                }

                // Each job is saved in its own try: a failure is logged, the name is listed as
                // failed, and the loop goes on. The order is passed info, colour preview, folder
                // access taken from the parent folder, then save.
                if (!isTestImport)
                {
                    try
                    {
                        jobBo.CalculatePassedInfo();
                        jobBo.CalculateColorPreview();
                        jobBo.AddFolderAccessFromParentFolder();
                        jobBo.Save(true);
                        succeededImports.Add(jobBo.Name);
                    }
                    catch (Exception e)
                    {
                        Log?.Error(e);
                        failedImports.Add(jobBo.Name);
                    }
                }
                else
                {
                    // A test import counts every job it builds as a success without saving
                    // anything.
                    succeededImports.Add(jobBo.Name);
                }

                i++;

                progressBar?.PerformStep();
                progressBar?.Update();

                if (worker != null && worker.WorkerReportsProgress)
                {
                    // Integer percentage: for example, after 3 of 8 jobs, 300 / 8 gives 37. The
                    // count cannot be zero here, because the loop is running over those rows.
                    worker.ReportProgress((100 * i) / datasetImportedQcJobs.Job.Count);
                }
            }

            // Produces a count line and a success line, then a blank line and one line per failed
            // name. Example: 5 jobs with "J2" failing gives 5, then 4, then "J2".
            var result = $"{LiteralsResx.NumberOfQcJobs} {datasetImportedQcJobs.Job.Count}" + Environment.NewLine +
                         LiteralsResx.SUCCESSFULLY_IMPORTED + succeededImports.Count + Environment.NewLine + Environment.NewLine +
                         failedImports.Aggregate(string.Empty, (current, t) => current + t + Environment.NewLine);

            // Both progress displays are reset to zero once the summary is built.
            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(0);
            }

            if (progressBar != null)
            {
                progressBar.EditValue = 0;
            }

            return result;
        }

        /// <summary>
        /// Adds one measurement of an imported QC job to the sample: the reverse of what ExportQCJobEnterprise
        /// writes into a ColorCoordinate row. The conditions come from the row's Geometry, SpecularComponent and
        /// InstrumentType and the wavelength grid from the number of values; Spectrum (at Angle) and Spectrum2..6
        /// (at Angle2..6, multi-angle) become over-white spectra, SpectrumOverBlack the over-black spectrum of
        /// the first one. A row without a spectrum adds nothing (its colour values alone cannot be stored).
        /// </summary>
        private void AddSpectrumToSampleBoFromExportColorCoordinateRow(SampleBO sampleBo, SampleDS.SampleRow sampleRow, ExportQCJobDS.ColorCoordinateRow colorRow, DateTime now, string userName)
        {
            if (colorRow.IsSpectrumNull() || colorRow.Spectrum.Trim().Length == 0)
            {
                return;
            }

            var geometry = colorRow.IsGeometryNull() ? string.Empty : colorRow.Geometry;
            var geometryType = Selratia.Spectrometer.Abstractions.Constants.GeometryType.GetGeometryType(geometry);
            // If no format is recognised from the values, the first value and step are stored as 0
            // and the count is the number of parsed values. For example, 31 values give a count of
            // 31 with start 0 and step 0.
            var firstValues = Selratia.Computation.SpectrumCalc.SpectrumHelper.SpectrumStringToArray(colorRow.Spectrum);
            var format = Selratia.Computation.SpectrumCalc.SpectrumHelper.GetSpectrumFormat(firstValues);

            // Each colour row gets its own new conditions row; unlike SetSpectrumconditions, no
            // matching row is reused. The measurement type is left empty.
            var conditionRow = sampleBo.SpectrumConditions.AddSpectrumConditionsRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                string.Empty,
                geometry,
                colorRow.IsSpecularComponentNull() ? string.Empty : colorRow.SpecularComponent,
                format == null ? 0 : format.FirstValue,
                format == null ? 0 : format.Step,
                format == null ? firstValues.Length : format.ValuesCount,
                string.Empty, string.Empty, string.Empty, string.Empty,
                colorRow.IsInstrumentTypeNull() ? string.Empty : colorRow.InstrumentType,
                string.Empty, string.Empty, string.Empty, 0, 0);

            // One measurement row per colour row; every spectrum added below hangs under it. A
            // missing Count is stored as 0.
            var sampleSpectrumRow = sampleBo.Sample_Spectrum.AddSample_SpectrumRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                sampleRow,
                Guid.Empty,
                (int)SPECTRUM_SEQUENCE.SAMPLE,
                string.Empty,
                colorRow.IsCountNull() ? 0 : colorRow.Count,
                now,
                userName,
                0, 0, 0);
            // The environment values and the spectrum link are not in the import, so they are set
            // to DB null rather than left at defaults.
            sampleSpectrumRow.SetSurfaceTemperatureNull();
            sampleSpectrumRow.SetUnitTemperatureNull();
            sampleSpectrumRow.SetHumidityNull();
            sampleSpectrumRow.SetSpectrum_OIDNull();

            // The angle of each spectrum gives its sequence within the geometry; without a known geometry or
            // angle the spectra are numbered in their order.
            int SequenceOf(string angleColumn, int position)
            {
                // The angle is converted to a sequence through the geometry type. Without a known
                // geometry, or without that angle column, the spectrum's position is used, so
                // Spectrum2..6 get 2..6 and Spectrum gets 1.
                if (geometryType != null && !colorRow.IsNull(angleColumn))
                {
                    return geometryType.GetSequenceFromAspecularAngle((int)colorRow[angleColumn]);
                }
                return position;
            }

            var overWhiteRow = sampleBo.Spectrum.AddSpectrumRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                conditionRow, SequenceOf("Angle", 1), string.Empty, string.Empty, string.Empty,
                colorRow.Spectrum, string.Empty, string.Empty, 1d, sampleSpectrumRow, null);

            if (!colorRow.IsSpectrumOverBlackNull() && colorRow.SpectrumOverBlack.Trim().Length > 0)
            {
                // The over-black spectrum shares the conditions and sequence of the over-white one
                // and names it as its parent row.
                sampleBo.Spectrum.AddSpectrumRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                    conditionRow, overWhiteRow.Sequence, string.Empty, string.Empty, string.Empty,
                    colorRow.SpectrumOverBlack, string.Empty, string.Empty, 1d, sampleSpectrumRow, overWhiteRow);
            }

            // Empty Spectrum columns are skipped without renumbering the rest. For example, with
            // only Spectrum and Spectrum3 and no geometry, the sequences are 1 and 3.
            for (var angle = 2; angle <= 6; angle++)
            {
                var spectrumColumn = "Spectrum" + angle;
                if (colorRow.IsNull(spectrumColumn) || ((string)colorRow[spectrumColumn]).Trim().Length == 0)
                {
                    continue;
                }
                sampleBo.Spectrum.AddSpectrumRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                    conditionRow, SequenceOf("Angle" + angle, angle), string.Empty, string.Empty, string.Empty,
                    (string)colorRow[spectrumColumn], string.Empty, string.Empty, 1d, sampleSpectrumRow, null);
            }
        }

        /// <summary>
        /// Creates a new sample row from an imported row, using 0, "", false or the shared now for
        /// missing values. It then records the imported SampleId → new OID, so that later rows in
        /// the same job can refer to this sample.
        /// </summary>
        private SampleDS.SampleRow AddSampleRowToSampleBoFromExportSampleRow(SampleBO sampleBo, ExportQCJobDS.SampleRow sampleRow, SAMPLE_TYPE sampleType, DateTime now, IDictionary<string, Guid> sampleIdAndOidDictionary)
        {
            var fulltoneSampleOid = Guid.Empty;
            // A FulltoneSampleId resolves only if that sample was registered earlier in the map;
            // otherwise the link stays Guid.Empty.
            if (!sampleRow.IsFulltoneSampleIdNull() && sampleIdAndOidDictionary.TryGetValue(sampleRow.FulltoneSampleId, out Guid fulltoneSampleOId))
            {
                fulltoneSampleOid = fulltoneSampleOId;
            }

            var sampleRow2 = sampleBo.Sample.AddSampleRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                (int)sampleType,
                sampleRow.IsBacking_Sample_OIDNull() ? Guid.Empty : sampleRow.Backing_Sample_OID,
                sampleRow.IsWhitebase_SampleOIDNull() ? Guid.Empty : sampleRow.Whitebase_SampleOID,
                sampleRow.IsNameNull() ? string.Empty : sampleRow.Name,
                sampleRow.IsMemoNull() ? string.Empty : sampleRow.Memo,
                sampleRow.IsContrastNull() ? 0.0 : sampleRow.Contrast,
                sampleRow.IsThicknessNull() ? 0.0 : sampleRow.Thickness,
                sampleRow.IsViscosityNull() ? 0.0 : sampleRow.Viscosity,
                sampleRow.IsTopcoatNull() ? 0.0 : sampleRow.Topcoat,
                sampleRow.IsTiterNull() ? 0.0 : sampleRow.Titer,
                sampleRow.IsTechnologyNull() ? 0 : sampleRow.Technology,
                sampleRow.IsContactNull() ? 0 : sampleRow.Contact,
                sampleRow.IsLNull() ? 0.0 : sampleRow.L,
                sampleRow.IsaNull() ? 0.0 : sampleRow.a,
                sampleRow.IsbNull() ? 0.0 : sampleRow.b,
                sampleRow.IsCNull() ? 0.0 : sampleRow.C,
                sampleRow.IshNull() ? 0.0 : sampleRow.h,
                sampleRow.IsOffset_LNull() ? 0.0 : sampleRow.Offset_L,
                sampleRow.IsOffset_aNull() ? 0.0 : sampleRow.Offset_a,
                sampleRow.IsOffset_bNull() ? 0.0 : sampleRow.Offset_b,
                sampleRow.IsOffset_CNull() ? 0.0 : sampleRow.Offset_C,
                sampleRow.IsOffset_hNull() ? 0.0 : sampleRow.Offset_h,
                sampleRow.IsOffset_GlossNull() ? 0.0 : sampleRow.Offset_Gloss,
                sampleRow.IsCreationDateNull() ? now : sampleRow.CreationDate,
                now,
                sampleRow.IsExpertRatingNull() ? 0 : sampleRow.ExpertRating,
                sampleRow.IsColorPreviewNull() ? string.Empty : sampleRow.ColorPreview,
                sampleRow.IsPriceNull() ? 0.0M : sampleRow.Price,
                !sampleRow.IsSelectedCalibrationNull() && sampleRow.SelectedCalibration,
                sampleRow.IsBatchAmountNull() ? 0.0 : sampleRow.BatchAmount,
                !sampleRow.IsMetallicNull() && sampleRow.Metallic,
                sampleRow.IsBreakdownLevelNull() ? 0.0 : sampleRow.BreakdownLevel,
                fulltoneSampleOid,
                sampleRow.IsGrouping_Sample_OIDNull() ? Guid.Empty : sampleRow.Grouping_Sample_OID,
                sampleRow.SampleId,
                sampleRow.IsMaster_Sample_OIDNull() ? Guid.Empty : sampleRow.Master_Sample_OID,
                sampleRow.IsStatusNull() ? 0 : sampleRow.Status,
                sampleRow.IsExpirationDateNull() ? now : sampleRow.ExpirationDate,
                sampleRow.IsConcentrationNull() ? 0.0 : sampleRow.Concentration,
                sampleRow.IsSubstrateFactorNull() ? 0.0 : sampleRow.SubstrateFactor,
                sampleRow.IsRenderCorrectionNull() ? 0.0 : sampleRow.RenderCorrection,
                sampleRow.IsSampleCodeNull() ? string.Empty : sampleRow.SampleCode,
                sampleRow.IsFormulationTypeNull() ? 0 : sampleRow.FormulationType,
                sampleRow.IsColorimetrySampleTypeNull() ? 0 : sampleRow.ColorimetrySampleType,
                !sampleRow.IsManuallyChangedNull() && sampleRow.ManuallyChanged,
                sampleRow.IsRecipeInfoNull() ? string.Empty : sampleRow.RecipeInfo,
                sampleRow.IsSEWarningNull() ? string.Empty : sampleRow.SEWarning,
                sampleRow.IsSharedBlob_OIDNull() ? Guid.Empty : sampleRow.SharedBlob_OID,
                sampleRow.IsSharedBlobDataNull() ? string.Empty : sampleRow.SharedBlobData,
                0.0,
                null,
                Guid.Empty,
                0.0,
                0.0);
            // These link columns are set to DB null after creation, so the backing, whitebase,
            // grouping, master and shared-blob values copied from the file and the expiration
            // fallback are not kept. The fulltone link is cleared only when the file gives no
            // FulltoneSampleId.
            sampleRow2.SetFormulationParametersOidNull();
            sampleRow2.SetBacking_Sample_OIDNull();
            sampleRow2.SetWhitebase_SampleOIDNull();
            if (sampleRow.IsFulltoneSampleIdNull())
            {
                sampleRow2.SetFulltone_Sample_OIDNull();
            }

            sampleRow2.SetGrouping_Sample_OIDNull();
            sampleRow2.SetMaster_Sample_OIDNull();
            sampleRow2.SetSharedBlob_OIDNull();
            sampleRow2.SetSharedBlobDataNull();
            sampleRow2.SetExpirationDateNull();
            // TryAdd keeps the first mapping, so if a SampleId repeats within a job, later
            // references resolve to the first sample created with that ID.
            sampleIdAndOidDictionary.TryAdd(sampleRow.SampleId, sampleRow2.Sample_OID);
            return sampleRow2;
        }
    }
}
