/*
 * Turns a jb5 job read from a stream into a ColorQuality aggregate and, unless the run is a dry
 * run, saves it under a folder path that is found or created when needed. ImportAsColorQuality
 * parses the stream through the jb5 job factory and rejects jobs that have no targets. It then
 * hands the job to GetColorQualityFrom, which settles the job type and default condition and
 * branches into a single/multi-color build or a CMYK-and-spot build. Both branches turn each jb5
 * sample into a JobMeasurement through one shared spectrum conversion, gather the measurements
 * into one target and a list of sequences, and create the aggregate from a template or empty.
 * Failures are raised as exceptions rather than returned, and progress is reported at fixed
 * percentages along the way.
 */
using System.Text;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Sample.Enums;
using Selratia.Services.ImportExport.Jb5.Model;
using Selratia.Services.Interfaces;
using Selratia.Specify.Domain.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.ImportExport.Jb5;

/// <summary>
///     Jb5Importer
/// </summary>
public class Jb5Importer : IJb5Importer
{
    /// <summary>
    /// Collaborators injected through the constructor and never reassigned; each import builds its
    /// data in locals, so no per-import data is kept in fields between calls.
    /// </summary>
    private readonly IColibriLoggerSingleton log;
    private readonly IFolderRepository folderRepository;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly IJobTargetFactory jobTargetFactory;
    private readonly IJobSequenceFactory jobSequenceFactory;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IJobConditionFactory jobConditionFactory;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly IJobSubstrateFactory jobSubstrateFactory;
    private readonly IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory;
    private readonly IJobSequenceMetaDataPrintFactory jobSequenceMetaDataPrintFactory;
    private readonly IJobSequenceMetaDataFactory jobSequenceMetaDataFactory;
    private readonly IJb5JobFactory jb5JobFactory;
    /// <summary>
    /// Supplies the default illuminant and observer used when no template gives a default
    /// condition.
    /// </summary>
    private readonly IColibriStatusPoco selratiaStatusPoco;
    private readonly IUserState userState;
    private readonly IFolderFactory folderFactory;
    private readonly IUserGroupFolderFactory userGroupFolderFactory;

    public Jb5Importer(
        IColibriLoggerSingleton log,
        IFolderRepository folderRepository,
        IColorQualityFactory colorQualityFactory,
        IJobTargetFactory jobTargetFactory,
        IJobSequenceFactory jobSequenceFactory,
        IJobMeasurementFactory jobMeasurementFactory,
        IJobMeasurementDataFactory jobMeasurementDataFactory,
        IColorQualityRepository colorQualityRepository,
        IJobConditionFactory jobConditionFactory,
        ISpectrumHelper spectrumHelper,
        IJobSubstrateFactory jobSubstrateFactory,
        IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory,
        IJobSequenceMetaDataPrintFactory jobSequenceMetaDataPrintFactory,
        IJobSequenceMetaDataFactory jobSequenceMetaDataFactory,
        IJb5JobFactory jb5JobFactory,
        IColibriStatusPoco selratiaStatusPoco,
        IUserState userState,
        IFolderFactory folderFactory,
        IUserGroupFolderFactory userGroupFolderFactory)
    {
        this.log = log;
        this.folderRepository = folderRepository;
        this.colorQualityFactory = colorQualityFactory;
        this.jobTargetFactory = jobTargetFactory;
        this.jobSequenceFactory = jobSequenceFactory;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.jobMeasurementDataFactory = jobMeasurementDataFactory;
        this.colorQualityRepository = colorQualityRepository;
        this.jobConditionFactory = jobConditionFactory;
        this.spectrumHelper = spectrumHelper;
        this.jobSubstrateFactory = jobSubstrateFactory;
        this.jobMeasurementMetaDataCmykPrintFactory = jobMeasurementMetaDataCmykPrintFactory;
        this.jobSequenceMetaDataPrintFactory = jobSequenceMetaDataPrintFactory;
        this.jobSequenceMetaDataFactory = jobSequenceMetaDataFactory;
        this.jb5JobFactory = jb5JobFactory;
        this.selratiaStatusPoco = selratiaStatusPoco;
        this.userState = userState;
        this.folderFactory = folderFactory;
        this.userGroupFolderFactory = userGroupFolderFactory;
    }

    #region Imports to DB ColorQuality

    /// <summary>
    /// Parses synchronously through ImportAsColorQuality, then either saves the result or only
    /// reports success for a dry run. The method returns true on both paths. Any failure in
    /// parsing, folder creation or saving comes out as an exception, so callers should not expect a
    /// false result.
    /// </summary>
    public async Task<bool> ImportIntoDbAsColorQualityAsync(Stream jb5Stream,
        string jobName,
        string targetFolderPath,
        bool dryRun,
        bool overwrite,
        ColorQuality template = null,
        CancellationToken cancellationToken = default,
        IProgress<ProgressInformation> progress = default)
    {
        log.DebugFormat("ImportIntoDbAsync {0}", jobName);

        // The parse runs before the dry-run check, so a dry run still validates the whole file,
        // including the spectrum-condition compatibility check.
        var cq = ImportAsColorQuality(jb5Stream, jobName, template, cancellationToken, progress);

        log.DebugFormat("{0} imported from jb5 file. -> next: save in DB", cq.Name);
        // Reports 90 of 100. The parse itself has already reported 1 and 80, and 85 when
        // PantoneLive samples are present.
        progress?.Report(new ProgressInformation(string.Format(LiteralsResx.ZImportedFromJb5, cq.Name), ProgressInfoType.Ok, 0, 90, 100));

        if (!dryRun)
        {
            // create/get the folder
            Folder folder = await FolderRepositoryExtension.TryCreateFolderPathAndGetLeafFolderAsync(
                    folderRepository,
                    userState,
                    targetFolderPath,
                    FolderType.ColorQuality,
                    new FolderCreationOption(default(FolderCreationGroupInheritanceEnum)),
                    log,
                    folderFactory,
                    userGroupFolderFactory,
                    cancellationToken)
                .ConfigureAwait(false);

            // Must be set before SaveAsync so the aggregate is stored under the leaf folder.
            cq.FolderOid = folder.Oid;

            await colorQualityRepository.SaveAsync(cq, cancellationToken).ConfigureAwait(false);

            log.InfoFormat("{0} saved in DB in {1}", cq.Name, targetFolderPath);
            progress?.Report(new ProgressInformation(string.Format(LiteralsResx.ZJb5SavedInDB, cq.Name, targetFolderPath)));

            return true;
        }

        // Nothing is written on this path; the built ColorQuality is discarded after the report.
        log.DebugFormat("{0} dry run success", cq.Name);
        progress?.Report(new ProgressInformation(
            string.Format(LiteralsResx.ZJb5DryRunSuccess, cq.Name)));

        return true;
    }

    /// <summary>
    /// Builds the ColorQuality in memory without touching storage. A null stream throws
    /// ArgumentNullException. A stream the factory cannot turn into a job, or a job with zero
    /// targets, throws Jb5ImportFailedException carrying the job name.
    /// </summary>
    public ColorQuality ImportAsColorQuality(Stream jb5Stream, string jobName, ColorQuality template, CancellationToken cancellationToken = default, IProgress<ProgressInformation> progress = null)
    {
        if (jb5Stream == null)
        {
            throw new ArgumentNullException(nameof(jb5Stream));
        }

        progress?.Report(
            new ProgressInformation(
                string.Format(
                    LiteralsResx.ImportFromJb5Started,
                    jobName),
                ProgressInfoType.Ok, 0, 1, 100));

        // The null-conditional access turns both a null factory result and a null Jb5Job into the
        // same failure below.
        var jb5Job = jb5JobFactory
            .CreateFromStream(jb5Stream, jobName, string.Empty, null, progress, cancellationToken)?.Jb5Job;

        if (jb5Job == null)
        {
            throw new Jb5ImportFailedException(jobName);
        }

        // no targets. Not supported
        if (jb5Job.Targets.Count < 1)
        {
            // Both conversion branches index into the targets, and the CMYK branch takes a Max
            // over them, which throws on an empty list. Rejecting such jobs here gives a named
            // import failure instead.
            log.Error("No target detected..");
            throw new Jb5ImportFailedException(jobName);
        }

        progress?.Report(new ProgressInformation(LiteralsResx.Jb5FileDataConversionStarted, ProgressInfoType.Ok, 0, 80, 100));

        return GetColorQualityFrom(jb5Job, template, progress);
    }

    #endregion

    #region JB5 to CqJob

    /// <summary>
    /// Decides the job type and default condition, builds the aggregate through the branch for that
    /// type, then fills in conditions, evaluations and the job name. Template values win: a
    /// template's DefaultCondition skips condition building entirely, and with it the spectrum
    /// compatibility check.
    /// </summary>
    private ColorQuality GetColorQualityFrom(Jb5Job jb5Job, ColorQuality template, IProgress<ProgressInformation> progress = null)
    {
        var jobTypeEnum = jb5Job.IsPrinting ? JobTypeEnum.CmykAndSpot : JobTypeEnum.SingleMultiColor;

        // When a template is given and its job type is set, it overrides the printing flag. For
        // example, a printing job imported with a single/multi-color template goes down the
        // single/multi-color branch.
        jobTypeEnum = template?.JobTypeEnum ?? jobTypeEnum;

        JobCondition defaultJobCondition = template?.DefaultCondition;
        if (defaultJobCondition == null)
        {
            var jb5SpectrumConditions = jb5Job.SpectrumConditions;

            var defaultStdIlluminant = selratiaStatusPoco.DefaultStdIlluminant;
            var defaultStdObserver = selratiaStatusPoco.DefaultStdObserver;

            // The condition name joins a fixed prefix with the default illuminant and observer
            // values, separated by a dash.
            var name = "testCondition" + defaultStdIlluminant.Illuminant + "-" + defaultStdObserver.Observer;

            if (jb5SpectrumConditions.Count > 0)
            {
                // One candidate condition is built per spectrum condition in the file. All
                // candidates share the default illuminant, observer and name, but each carries the
                // file's geometry, instrument, serial number, filter and aperture.
                var conditions = new List<JobCondition>();
                // should be homogeneous anyway (because of the previous checks)
                // these first condition will not be used, but will be checked against default conditions
                foreach (var spectrumCondition in jb5SpectrumConditions)
                {
                    conditions.Add(jobConditionFactory.Create(
                        defaultStdIlluminant,
                        defaultStdObserver,
                        spectrumCondition.SpecularGeometry,
                        name,
                        null, null, null, null, null, null, null, null,
                        spectrumCondition.Instrument,
                        spectrumCondition.InstrumentSerialNumber,
                        null,
                        null,
                        FilterTypeCombined.TryGetFromFilterAndCutoff(spectrumCondition.Filter, null).ToColorQualityFilterType(),
                        null,
                        spectrumCondition.Aperture.Name,
                        null
                    ));
                }

                // Only the first candidate feeds the default condition. The other candidates serve
                // only as input to the compatibility check, which throws when any of them does not
                // fit the default.
                defaultJobCondition = jobConditionFactory.Create(conditions[0]);

                CheckSpectrumConditions(defaultJobCondition, conditions, jb5Job, progress);
            }
            else
            {
                // When the file has no spectrum condition, a wildcard-geometry condition with the
                // same default illuminant, observer and name is used instead.
                defaultJobCondition = jobConditionFactory.Create(
                    defaultStdIlluminant,
                    defaultStdObserver,
                    SpecularGeometryType.Wildcard,
                    name,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null
                );
            }
        }

        // Jobs with PantoneLive samples still import. The warning is logged and reported at 85
        // percent, and CreateJobMeasurementDataSingle logs each affected sample again.
        if (jb5Job.ContainsPantoneLiveSamples == true)
        {
            var message = string.Format(LiteralsResx.Jb5ContainsPantoneLiveElements, jb5Job.Name);
            log.Warn(message);
            if (progress != null)
            {
                progress.Report(new ProgressInformation(message, ProgressInfoType.Warning, currentProgress: 85));
            }
        }


        ColorQuality cq;
        // Every job type other than SingleMultiColor, including one taken from a template, goes
        // through the CMYK-and-spot branch.
        if (jobTypeEnum == JobTypeEnum.SingleMultiColor)
        {
            cq = InitialiseForSingleMultiColor(jb5Job, defaultJobCondition, template);
        }
        else
        {
            cq = InitialiseForCmykAndSpot(jb5Job, defaultJobCondition, template);
        }

        // Conditions are filled in here only when the aggregate from the branch carries none.
        if (cq.Conditions == null || cq.Conditions.Count == 0)
        {
            if (template?.Conditions != null && template.Conditions.Count > 0) // copying from template
            {
                foreach (var templateCondition in template.Conditions)
                {
                    // Template conditions are rebuilt from illuminant, observer, geometry code,
                    // specular type and name only. Every other field of the template conditions is
                    // passed as null and is not carried over.
                    cq.AddNewCondition(jobConditionFactory.Create(
                        templateCondition.StdIlluminant,
                        templateCondition.StdObserver,
                        GeometryType.GetGeometryType(templateCondition.GeometryType.Code),
                        templateCondition.SpecularType,
                        templateCondition.Name,
                        null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
                }

                cq.DefaultConditionOid = template.DefaultConditionOid;
            }
            else // create default
            {
                // Otherwise the default condition chosen above, whether built here or taken from
                // the template's DefaultCondition, becomes the single condition and the default.
                cq.AddNewCondition(defaultJobCondition);
                cq.DefaultConditionOid = defaultJobCondition.Oid;
            }
        }

        if (cq.Conditions != null)
        {
            // Runs after the condition block so evaluations are created against the final set of
            // conditions.
            cq.CreateEvaluations();
        }

        // Re-applies the target the branch already set, now that conditions and evaluations exist.
        // The log line below reads Target.ColorPreview, so a missing target would fail there.
        cq.SetTarget(cq.Target);
        log.DebugFormat("ColorQuality: {0} preview: {1} ; oid: {2}; target preview: {3}", cq.Name, cq.ColorPreview, cq.Oid, cq.Target.ColorPreview);
        // The file's job name replaces any name that came from the template or factory.
        // UpdateProperties is called last, after the name is set.
        cq.Name = jb5Job.Name;
        cq.UpdateProperties();
        return cq;
    }


    /// <summary>
    /// Stops the import when the file's spectrum conditions do not all fit the default condition.
    /// The file's list is checked as non-empty, but a single condition returns at once because
    /// there is nothing to compare. With two or more conditions that are all compatible, the list
    /// is only logged and reported. Any mismatch logs an error listing each target's sample name
    /// and spectrum condition, reports it as an error and throws Jb5ImportFailedException with that
    /// text.
    /// </summary>
    private void CheckSpectrumConditions(IFactsCondition defaultCondition, IEnumerable<JobCondition> jobConditions, Jb5Job jb5Job, IProgress<ProgressInformation> progress)
    {
        var jb5SpectrumConditions = jb5Job.SpectrumConditions;

        Check.ArgumentListIsNotNullOrEmpty(jb5SpectrumConditions, nameof(jb5SpectrumConditions), nameof(CheckSpectrumConditions));

        if (jb5SpectrumConditions.Count < 2)
        {
            return;
        }

        if (AreSpectrumConditionCompatible(defaultCondition, jobConditions))
        {
            var sb = new StringBuilder();
            sb.AppendLine(LiteralsResx.MULTIPLE_SPECTRUM_CONDITIONS);
            foreach (var spectrumCondition in jb5SpectrumConditions)
            {
                sb.AppendLine($"{spectrumCondition}");
            }
            // The local name shadows the logger field, which is why the logger is reached through
            // this.log.
            var log = sb.ToString();

            this.log.Info(log);
            if (progress != null)
            {
                progress.Report(new ProgressInformation(log));
            }
        }
        else
        {
            // cannot continue
            var sb = new StringBuilder();
            sb.AppendLine(LiteralsResx.INCOMPATIBLE_SA);
            foreach (var target in jb5Job.Targets)
            {
                sb.AppendLine($"  {target.SampleData.Name}:  {target.SampleData.SpectrumCondition}");
            }

            sb.AppendLine(LiteralsResx.IMPORT_FAILED);

            var log = sb.ToString();
            this.log.Error(log);
            if (progress != null)
            {
                progress.Report(new ProgressInformation(log, ProgressInfoType.Error));
            }

            throw new Jb5ImportFailedException(jb5Job.Name, log);
        }
    }

    /// <summary>
    /// Stops at the first condition that fails FitsFactsFilter against the default. An empty
    /// sequence counts as compatible.
    /// </summary>
    private static bool AreSpectrumConditionCompatible(IFactsCondition defaultCondition, IEnumerable<JobCondition> jobConditions)
    {
        foreach (var jobCondition in jobConditions)
        {
            if (!jobCondition.FitsFactsFilter(defaultCondition))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// With a template, the factory builds from it and receives the sequences and the target, so
    /// jobTypeEnum plays no part. Without one, an empty aggregate of jobTypeEnum gets the target
    /// first and then the sequences, which are added through the repository.
    /// </summary>
    private ColorQuality CreateColorQuality(ColorQuality template,
        JobTypeEnum jobTypeEnum,
        IList<JobSequence> jobSequences,
        JobTarget jobTarget)
    {
        if (template != null)
        {
            return colorQualityFactory.CreateFromTemplate(
                template,
                jobSequences: jobSequences,
                target: jobTarget);
        }

        var cq = colorQualityFactory.CreateEmpty(jobTypeEnum);
        cq.SetTarget(jobTarget);
        cq.AddNewSequences(colorQualityRepository, jobSequences);

        return cq;
    }

    #region Single and Multi Color

    /// <summary>
    /// Each jb5 target yields one target measurement with its index as id, and each of its trials
    /// yields a reproduction measurement with the same id. All trials sharing a Sequence number
    /// land in one JobSequence, whichever target they belong to. The target aggregate collects
    /// every target measurement, and at most one substrate is attached.
    /// </summary>
    private ColorQuality InitialiseForSingleMultiColor(Jb5Job jb5Job, IFactsCondition defaultCondition, ColorQuality template)
    {
        var jobMeasurements = new List<JobMeasurement>();
        var jobSequences = new List<JobSequence>();
        var jb5Targets = jb5Job.Targets;

        for (int i = 0; i < jb5Targets.Count; i++)
        {
            var jb5Target = jb5Targets[i];
            var measurement = CreateSingleMultiColorJobMeasurement(jb5Target.SampleData, MeasurementClassification.Target,
                i, SeSampleKind.Single);
            jobMeasurements.Add(measurement);

            // create a list of all measurements (take 100% in case of breakdown)
            List<Jb5Trial> trials = new List<Jb5Trial>();
            foreach (var jb5Measurement in jb5Target.Measurements)
            {
                switch (jb5Measurement)
                {
                    case Jb5BreakDown jb5Breakdown:
                        // An empty breakdown is logged and skipped; continue moves on to the
                        // target's next measurement.
                        if (jb5Breakdown.Measurements.Count < 1)
                        {
                            log.ErrorFormat("breakdown has no measurement");
                            continue;
                        }

                        // The highest tone level stands for the full tone. For example, keys 25,
                        // 50 and 75 log an error and use the 75 entry, while keys that reach 100
                        // use the 100 entry without an error.
                        var max = jb5Breakdown.Measurements.Keys.Max();
                        if (max != 100)
                        {
                            log.ErrorFormat(" full tone not found use: {0} level as measurement", max);
                        }

                        trials.Add(jb5Breakdown.Measurements[max]);
                        break;
                    case Jb5Trial jb5Trial:
                        trials.Add(jb5Trial);
                        break;
                    default:
                        // Unknown measurement kinds are only logged here, unlike the CMYK branch,
                        // which throws on them.
                        log.ErrorFormat("unsupported sampleType");
                        break;
                }
            }

            foreach (var trial in trials)
            {
                CreateSingleMultiColorJobMeasurementAndAddItToSequence(JobTypeEnum.SingleMultiColor,
                    defaultCondition, jobSequences, trial,
                    i, MeasurementClassification.Reproduction, SeSampleKind.Single);
            }
        }


        // Built after the loop so it receives every target measurement in target order.
        var jobTarget = jobTargetFactory.CreateTarget(JobTypeEnum.SingleMultiColor, null, jobMeasurements, defaultCondition);
        log.DebugFormat("target: {0}", jobTarget.Oid);

        var cq = CreateColorQuality(template, JobTypeEnum.SingleMultiColor, jobSequences, jobTarget);

        // substrate
        if (jb5Job.Substrates.Count > 0)
        {
            // get the first used substrate
            Jb5Substrate firstValidSubstrate = jb5Job.Substrates.FirstOrDefault(s => s.ReferenceCounter > 0) ??
                                               jb5Job.Substrates[0];

            // Prefers the first substrate with a positive ReferenceCounter and falls back to the
            // first substrate. Its measurement gets id -1, outside the range of target indices.
            var jobMeasurement = CreateSingleMultiColorJobMeasurement(firstValidSubstrate.SampleData,
                MeasurementClassification.Substrate, -1, SeSampleKind.Single);

            var jobSubstrate = jobSubstrateFactory.CreateSubstrate(jobMeasurement);
            log.DebugFormat("JB5:    substrate{0} ", jobSubstrate.Oid);
            cq.Substrate = jobSubstrate;
        }

        return cq;
    }

    /// <summary>
    /// Pairs measurement creation with sequence placement for one trial; the target index becomes
    /// the measurement id.
    /// </summary>
    private void CreateSingleMultiColorJobMeasurementAndAddItToSequence(
        JobTypeEnum jobTypeEnum,
        IFactsCondition defaultCondition,
        ICollection<JobSequence> sequences,
        Jb5Measurement jb5Trial,
        int targetIndex,
        MeasurementClassification classification, SeSampleKind? kubelkaMunkTransform)
    {
        var jobMeasurement = CreateSingleMultiColorJobMeasurement(
            jb5Trial.SampleData,
            classification,
            targetIndex,
            kubelkaMunkTransform
        );

        AddSingleMultiColorMeasurementToSequence(jobTypeEnum, defaultCondition, sequences, jb5Trial, jobMeasurement);
    }

    /// <summary>
    /// Searches the sequences for one whose Sequence number matches the trial. When none exists, it
    /// creates a sequence seeded with this measurement; otherwise it appends the measurement to the
    /// match. The search is linear per trial.
    /// </summary>
    private void AddSingleMultiColorMeasurementToSequence
    (
        JobTypeEnum jobTypeEnum,
        IFactsCondition defaultCondition,
        ICollection<JobSequence> sequences,
        Jb5Measurement jb5Trial,
        JobMeasurement measurement)
    {
        var jobSequence = sequences.FirstOrDefault(s => s.Sequence == jb5Trial.Sequence);
        if (jobSequence is null)
        {
            jobSequence = jobSequenceFactory.CreateSequence(jobTypeEnum, null, new[] { measurement }, defaultCondition);
            // The factory is not given the number, so it is set right after creation. Without it,
            // later trials with the same number would not find this sequence and would each start
            // a new one.
            jobSequence.Sequence = jb5Trial.Sequence;
            sequences.Add(jobSequence);
        }
        else
        {
            jobSequence.AddMeasurement(measurement, defaultCondition);
        }

        log.InfoFormat("JB5:    measurement {0} sequence {1}", jobSequence.Oid, jb5Trial.Sequence);
    }

    /// <summary>
    /// Wraps the converted spectrum through the measurement-data factory and passes its Data to the
    /// measurement factory, keeping the sample's date as the creation date. No print metadata is
    /// attached, unlike CreateJobCmykMeasurement.
    /// </summary>
    private JobMeasurement CreateSingleMultiColorJobMeasurement(Jb5SampleData sampleData, MeasurementClassification measurementClassification, int id, SeSampleKind? kubelkaMunkTransform)
    {
        var jmdSingle = CreateJobMeasurementDataSingle(sampleData);
        var jmd = jobMeasurementDataFactory.Create(jmdSingle);
        var jobMeasurement = jobMeasurementFactory.Create(jmd.Data, jobMeasurementMetaData: null, thicknessInMm: null, concentration: null, measurementClassification: measurementClassification, colorStandard: null, id: id, name: sampleData.Name, creationDate: sampleData.Date, modificationDate: null, memo: null, kubelkaMunkBoundaryCondition: kubelkaMunkTransform, jobMeasurementEvaluations: null, customProperties: null, businessId: null);
        // The sample name is set again only when non-empty, so an empty sample name never replaces
        // what the factory assigned.
        if (!string.IsNullOrEmpty(sampleData.Name))
        {
            jobMeasurement.Name = sampleData.Name;
        }

        return jobMeasurement;
    }

    #endregion Single and Multi Color

    #region Cmyk and Spot

    /// <summary>
    /// The target is built first because that step fills cmykInfos with one entry per target index
    /// and moves substrateIndex past the substrate it used. The sequences then look up those infos
    /// by index and start at the next substrate. Swapping the two calls would leave the dictionary
    /// empty, and the lookups in CreateJobSequences would throw KeyNotFoundException.
    /// </summary>
    private ColorQuality InitialiseForCmykAndSpot(Jb5Job jb5Job, IFactsCondition defaultCondition, ColorQuality template)
    {
        var cmykInfos = new Dictionary<int, CmykInfo>();
        int substrateIndex = 0;

        var jobTarget = CreateCmykTarget(jb5Job, JobTypeEnum.CmykAndSpot, defaultCondition, cmykInfos, ref substrateIndex, SeSampleKind.Single);

        var jobSequences = CreateJobSequences(jb5Job, JobTypeEnum.CmykAndSpot, defaultCondition, cmykInfos, substrateIndex, jobTarget, SeSampleKind.Single);

        return CreateColorQuality(template, JobTypeEnum.CmykAndSpot, jobSequences, jobTarget);
    }

    /// <summary>
    /// Classifies each target by its lowercased sample name. A name containing cyan, magenta,
    /// yellow or black, or c100, m100, y100 or k100, becomes that ink at 100 percent tagged
    /// DuoColor; any other name becomes a SpotColor with all four inks at 0. Checks run in that
    /// order, so "Black C100" is classed as cyan. The info is stored under the target index, and a
    /// null sample name throws NullReferenceException.
    /// </summary>
    private JobTarget CreateCmykTarget(Jb5Job jb5Job, JobTypeEnum jobTypeEnum, IFactsCondition defaultCondition, IDictionary<int, CmykInfo> cmykInfos, ref int substrateIndex, SeSampleKind? kubelkaMunkTransform)
    {
        var jobMeasurements = new List<JobMeasurement>();
        var jb5Targets = jb5Job.Targets;

        for (int i = 0; i < jb5Targets.Count; i++)
        {
            var jb5Target = jb5Targets[i];
            var name = jb5Target.SampleData.Name.ToLower();
            if (name.Contains("cyan") || name.Contains("c100"))
            {
                var cmykInfo = new CmykInfo(100, 0, 0, 0, 100, PrintMeasurementClassification.DuoColor, -1);
                cmykInfos[i] = cmykInfo;
                jobMeasurements.Add(CreateJobCmykMeasurement(
                    jb5Target.SampleData, cmykInfo, MeasurementClassification.Target, i, kubelkaMunkTransform));
            }
            else if (name.Contains("magenta") || name.Contains("m100"))
            {
                var cmykInfo = new CmykInfo(0, 100, 0, 0, 100, PrintMeasurementClassification.DuoColor, -1);
                cmykInfos[i] = cmykInfo;
                jobMeasurements.Add(CreateJobCmykMeasurement(jb5Target.SampleData, cmykInfo, MeasurementClassification.Target, i, kubelkaMunkTransform));
            }
            else if (name.Contains("yellow") || name.Contains("y100"))
            {
                var cmykInfo = new CmykInfo(0, 0, 100, 0, 100, PrintMeasurementClassification.DuoColor, -1);
                cmykInfos[i] = cmykInfo;
                jobMeasurements.Add(CreateJobCmykMeasurement(jb5Target.SampleData, cmykInfo, MeasurementClassification.Target, i, kubelkaMunkTransform));
            }
            else if (name.Contains("black") || name.Contains("k100"))
            {
                var cmykInfo = new CmykInfo(0, 0, 0, 100, 100, PrintMeasurementClassification.DuoColor, -1);
                cmykInfos[i] = cmykInfo;
                jobMeasurements.Add(CreateJobCmykMeasurement(jb5Target.SampleData, cmykInfo, MeasurementClassification.Target, i, kubelkaMunkTransform));
            }
            else
            {
                var cmykInfo = new CmykInfo(0, 0, 0, 0, 100, PrintMeasurementClassification.SpotColor, -1);
                cmykInfos[i] = cmykInfo;
                jobMeasurements.Add(CreateJobCmykMeasurement(jb5Target.SampleData, cmykInfo, MeasurementClassification.Target, i, kubelkaMunkTransform));
            }
        }

        // Uses at most one substrate, the one at substrateIndex. Its id equals the target count,
        // so it follows the target ids, and the ref increment tells the caller that this substrate
        // was consumed.
        if (jb5Job.Substrates.Count > substrateIndex)
        {
            var jb5Substrate = jb5Job.Substrates[substrateIndex];
            var spotCmykInfo = new CmykInfo(0, 0, 0, 0, 100, PrintMeasurementClassification.Undefined, -1);
            jobMeasurements.Add(CreateJobCmykMeasurement(
                jb5Substrate.SampleData, spotCmykInfo, MeasurementClassification.Substrate, jb5Job.Targets.Count, kubelkaMunkTransform));
            substrateIndex++;
        }

        var jobTarget = jobTargetFactory.CreateTarget(jobTypeEnum, null, jobMeasurements, defaultCondition);
        // An empty print metadata object is attached and given the target's oid.
        // CreateJobSequences later reads it back and passes it through the metadata factory for
        // each sequence.
        var metaDataPrint = jobSequenceMetaDataPrintFactory.CreateEmpty();
        var metaData = jobSequenceMetaDataFactory.Create(metaDataPrint);
        jobTarget.SetJobSequenceMetaData(metaData);
        metaData.Oid = jobTarget.Oid;
        log.DebugFormat("target: {0}", jobTarget.Oid);

        return jobTarget;
    }

    /// <summary>
    /// Per-target print description: ink percentages, breakdown level, print classification and
    /// full-tone id, copied into each measurement's CMYK print metadata. Every construction in this
    /// class sets the breakdown to 100 and the full-tone id to -1.
    /// </summary>
    private struct CmykInfo
    {
        public readonly double Cyan;
        public readonly double Magenta;
        public readonly double Yellow;
        public readonly double Black;
        public readonly double? Breakdown;
        public readonly PrintMeasurementClassification PrintMeasurementClassification;
        public readonly int FulltoneId;

        public CmykInfo(double cyan, double magenta, double yellow, double black, double? breakdown, PrintMeasurementClassification printMeasurementClassification, int fulltoneId)
        {
            Cyan = cyan;
            Magenta = magenta;
            Yellow = yellow;
            Black = black;
            Breakdown = breakdown;
            PrintMeasurementClassification = printMeasurementClassification;
            FulltoneId = fulltoneId;
        }
    }

    /// <summary>
    /// Create job sequence tone series for each jb5 tone
    /// </summary>
    private List<JobSequence> CreateJobSequences(Jb5Job jb5Job,
        JobTypeEnum jobType,
        IFactsCondition defaultCondition,
        IReadOnlyDictionary<int, CmykInfo> cmykInfos,
        int substrateIndex,
        AbstractJobSequence jobTarget,
        SeSampleKind? kubelkaMunkTransform)
    {
        // The sequence count is the largest measurement count among the targets, and sequence iSeq
        // takes the iSeq-th measurement of each target that has one. For example, targets with 3,
        // 1 and 2 measurements give three sequences holding 3, 2 and 1 reproduction measurements
        // before substrates. Max needs at least one target, which ImportAsColorQuality guarantees.
        var jobSequences = new List<JobSequence>();
        var nbMeasurements = jb5Job.Targets.Max(t => t.Measurements.Count);
        for (int iSeq = 0; iSeq < nbMeasurements; iSeq++)
        {
            var jobMeasurements = new List<JobMeasurement>();

            // for each target create measurement
            for (int iTarget = 0; iTarget < jb5Job.Targets.Count; iTarget++)
            {
                var jb5Target = jb5Job.Targets[iTarget];
                if (jb5Target.Measurements.Count > iSeq)
                {
                    switch (jb5Target.Measurements[iSeq])
                    {
                        case Jb5BreakDown jb5Breakdown:
                            {
                                // An empty breakdown is logged and that target is left out of this
                                // sequence; continue here applies to the loop over targets.
                                if (jb5Breakdown.Measurements.Count < 1)
                                {
                                    log.ErrorFormat("breakdown has no measurement");
                                    continue;
                                }

                                // Same full-tone rule as the single/multi-color branch: the
                                // highest level present is used.
                                var max = jb5Breakdown.Measurements.Keys.Max();
                                if (max != 100)
                                {
                                    log.ErrorFormat(" full tone not found use: {0} level as measurement", max);
                                }

                                var jb5Measurement = jb5Breakdown.Measurements[max];
                                // The reproduction keeps the target's CMYK info and index as its
                                // id, tying it to the matching target measurement.
                                jobMeasurements.Add(CreateJobCmykMeasurement(jb5Measurement.SampleData,
                                    cmykInfos[iTarget],
                                    MeasurementClassification.Reproduction, iTarget, kubelkaMunkTransform));
                                break;
                            }
                        case Jb5Trial jb5Trial:
                            jobMeasurements.Add(CreateJobCmykMeasurement(jb5Trial.SampleData, cmykInfos[iTarget],
                                MeasurementClassification.Reproduction
                                , iTarget, kubelkaMunkTransform));
                            break;
                        default:
                            log.ErrorFormat("unsupported sampleType");
                            // Unlike the single/multi-color branch, an unknown measurement kind
                            // aborts the whole import here.
                            throw new ArgumentOutOfRangeException("unsupported sampleType");
                    }
                }
            }

            // add also the substrate
            if (jb5Job.Substrates.Count > substrateIndex)
            {
                // Each sequence takes the next unused substrate in file order; substrateIndex is a
                // local copy of the caller's value. With three substrates, the target takes the
                // first, sequences 0 and 1 take the second and third, and later sequences get
                // none.
                var jb5Substrate = jb5Job.Substrates[substrateIndex];
                var spotCmykInfo = new CmykInfo(0, 0, 0, 0, 100, PrintMeasurementClassification.Undefined, -1);
                jobMeasurements.Add(CreateJobCmykMeasurement(
                    jb5Substrate.SampleData, spotCmykInfo, MeasurementClassification.Substrate,
                    jb5Job.Targets.Count, kubelkaMunkTransform));
                substrateIndex++;
            }

            // create the series
            var jobSequence = jobSequenceFactory.CreateSequence(jobType, null, jobMeasurements, defaultCondition);
            // Reads the metadata attached in CreateCmykTarget. When it is present, each sequence
            // gets its own object built from it by the factory.
            var printSequenceMetaData = jobTarget.GetMetaDataAs<AbstractJobSequenceMetaData>();
            if (printSequenceMetaData != null)
            {
                jobSequence.SetJobSequenceMetaData(jobSequenceMetaDataFactory.Create(printSequenceMetaData));
            }

            jobSequences.Add(jobSequence);
        }

        return jobSequences;
    }

    /// <summary>
    /// Uses the same spectrum conversion as the single/multi-color path, with three differences:
    /// the JobMeasurementDataSingle goes to the measurement factory directly, the print metadata
    /// carries the CMYK info, and the creation date is left null.
    /// </summary>
    private JobMeasurement CreateJobCmykMeasurement(Jb5SampleData sampleData, CmykInfo cmykInfo, MeasurementClassification measurementClassification, int id, SeSampleKind? kubelkaMunkTransform)
    {
        var jmdSingle = CreateJobMeasurementDataSingle(sampleData);
        var printMeasurementMetaData = jobMeasurementMetaDataCmykPrintFactory.Create(cmykInfo.Cyan,
            cmykInfo.Magenta, cmykInfo.Yellow, cmykInfo.Black, cmykInfo.Breakdown, cmykInfo.PrintMeasurementClassification,
            cmykInfo.FulltoneId, 0, 0, null, null, null, null);

        var jobMeasurement = jobMeasurementFactory.Create(jmdSingle, printMeasurementMetaData, thicknessInMm: null, concentration: null, measurementClassification: measurementClassification, colorStandard: null, id: id, name: sampleData.Name, creationDate: null, modificationDate: null, memo: null, kubelkaMunkBoundaryCondition: kubelkaMunkTransform, jobMeasurementEvaluations: null, customProperties: null, businessId: null);
        if (!string.IsNullOrEmpty(sampleData.Name))
        {
            jobMeasurement.Name = sampleData.Name;
        }

        return jobMeasurement;
    }

    /// <summary>
    /// Shared by both branches: rescales the sample spectrum and converts it from
    /// SpectrumFormat.R3601043 to the default max-range format. It then maps the sample's spectrum
    /// condition (geometry, specular type, origin, instrument, serial number, aperture and filter)
    /// onto a single measurement-data record.
    /// </summary>
    private JobMeasurementDataSingle CreateJobMeasurementDataSingle(Jb5SampleData sampleData)
    {
        var condition = sampleData.SpectrumCondition;

        log.DebugFormat("SpectrumFormat {0} {1} {2} {3}", sampleData.Name, condition.FirstValue, condition.Step, condition.ValuesCount);

        var targetSpectrumFormat = SpectrumFormat.NewDefaultMaxRange;
        // Rescaling is applied to the sample's spectrum before it is read for conversion.
        spectrumHelper.RescaleFromHundred(sampleData.Spectrum);
        var spectrumFormat = spectrumHelper.ConvertSpectrumFormat(sampleData.Spectrum,
            SpectrumFormat.R3601043,
            targetSpectrumFormat);


        // PantoneLive samples are converted anyway; only an error is logged for each one.
        if (sampleData.IsFromPantoneLive)
        {
            log.ErrorFormat("sample {0} is a pantone live value: spectrum will be wrong", sampleData.Name);
        }

        // The bandpass-corrected state is inferred from the instrument rather than read from the
        // sample data.
        var jmdSingle = jobMeasurementDataFactory.CreateSingle(
            spectrumFormat,
            condition.SpecularGeometry.GetSpecularType().ToColorQualitySpecularTypeEnum(),
            condition.SpecularGeometry.GetGeometryType().ToColorQualityGeometryType(),
            condition.Origin.ToColorQualitySpectrumOriginType(),
            condition.Instrument,
            condition.InstrumentSerialNumber,
            condition.Aperture.Name,
            ColorQualityFilterType.FromId(condition.Filter.FilterId),
            gloss: null,
            surfaceTemperature: null,
            ambientTemperature: null,
            bandpassCorrectedState: condition.Instrument.GuessBandpassCorrectedState().ConvertToColorQuality()
        );

        return jmdSingle;
    }

    #endregion Cmyk and Spot

    #endregion Jb5 file to CqJob
}
