/*
 * Holds a color-evaluation job as an aggregate root: its measurement setup, saving settings,
 * tolerances, target colors and preview widgets, with some changes gated on JobStatus. Measurement
 * control, measurement settings and pass/fail strategy can only be changed while the job is in
 * Setup, and moving to Production needs at least one target. ConditionsMatch compares a
 * measurement's geometry, filter and aperture against MeasurementControl, with wildcard and
 * missing values passing. RestoreFromHistory rebuilds the job's state from a JobHistory snapshot
 * and keeps existing target objects whose ids reappear in it. ResetIdentity calls the base reset
 * and then zeroes JobDisplayId.
 */
using Selratia.Framework.Domain;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Common.Exceptions.TargetColors;
using Selvera.Evaluation.Domain.Models.JobAggregate.History;
using Selvera.Evaluation.Domain.Models.TemplateAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.Extensions;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using Selratia.Compute.Abstractions.Enums;

using System.ComponentModel.DataAnnotations;

using System.Transactions;

using Selratia.Framework.SequentialGuids;

namespace Selvera.Evaluation.Domain.Models.JobAggregate
{
    /// <summary>
    /// The primary constructor assigns every settable property from its parameters, while Targets,
    /// Tolerances and PreviewWidgetDefinitions start as new empty lists and are filled later
    /// through the setters or RestoreFromHistory.
    /// </summary>
    public class Job(Guid id, int jobDisplayId, string jobName, JobTypeEnum jobType, JobStatusEnum jobStatus, string createdBy, string lastModifiedBy,
        PassFailStrategyEnum passFailStrategy, bool jobLimitsOverrideTargetLimits, Guid folderId, bool locked,
        JobMeasurementControl measurementControl, Dictionary<string, string> customProperties,
        JobMeasurementSettings measurementSettings, JobSavingSettings savingSettings, string templateName = "") : AggregateRoot<Guid>(id)
    {
        /// <summary>
        /// Private setter; in this class it only changes through ResetIdentity, which sets it to 0,
        /// the same value the id-generating constructor passes.
        /// </summary>
        public int JobDisplayId { get; private set; } = jobDisplayId;

        /// <summary>
        /// Init-only and not taken by any constructor, so it keeps the default Guid unless an
        /// object initializer sets it at creation.
        /// </summary>
        public Guid UserGroupOid { get; init; }

        public string JobName { get; set; } = jobName;

        public JobTypeEnum JobType { get; set; } = jobType;

        public JobStatusEnum JobStatus { get; set; } = jobStatus;

        public string CreatedBy { get; set; } = createdBy;

        public string LastModifiedBy { get; set; } = lastModifiedBy;

        public PassFailStrategyEnum PassFailStrategy { get; private set; } = passFailStrategy;

        public bool JobLimitsOverrideTargetLimits { get; private set; } = jobLimitsOverrideTargetLimits;

        public Guid FolderId { get; set; } = folderId;

        public bool Locked { get; set; } = locked;

        public JobMeasurementControl MeasurementControl { get; set; } = measurementControl;

        public JobMeasurementSettings MeasurementSettings { get; set; } = measurementSettings;

        public JobSavingSettings SavingSettings { get; set; } = savingSettings;

        public string TemplateName { get; private set; } = templateName;

        /// <summary>
        /// Declared nullable although every constructor takes a non-null dictionary;
        /// SetCustomProperties stores whatever reference it is given, while RestoreFromHistory
        /// always leaves a non-null copy.
        /// </summary>
        public Dictionary<string, string>? CustomProperties { get; set; } = customProperties;

        /// <summary>
        /// Replaced as a whole by RestoreFromHistory and emptied in place by ClearTargets;
        /// SetJobStatus reads its Count before allowing Production.
        /// </summary>
        public List<TargetColor> Targets { get; private set; } = new();

        /// <summary>
        /// The distinct IlluminantObserver values of these entries form IlluminantObservers.
        /// </summary>
        public List<ToleranceIlluminantLimit> Tolerances { get; private set; } = new();

        public List<JobPreviewWidgetDefinition> PreviewWidgetDefinitions { get; set; } = new();

        public static readonly int MaxNameLength = 255;
        public static readonly int MaxUserLength = 255;

        /// <summary>
        /// Creates a new job: the id comes from SequentialGuidCreator and JobDisplayId starts at 0.
        /// </summary>
        public Job(string jobName, JobTypeEnum jobType, JobStatusEnum jobStatus, string createdBy, string lastModifiedBy,
            PassFailStrategyEnum passFailStrategy, bool jobLimitsOverrideTargetLimits, Guid folderId, bool locked,
            JobMeasurementControl measurementControl, Dictionary<string, string> customProperties,
            JobMeasurementSettings measurementSettings, JobSavingSettings savingSettings, string templateName = "")
            : this(SequentialGuidCreator.NewGuid(), 0, jobName, jobType, jobStatus, createdBy, lastModifiedBy, passFailStrategy, jobLimitsOverrideTargetLimits,

            folderId, locked, measurementControl, customProperties,
            measurementSettings, savingSettings, templateName)
        { }

        /// <summary>
        /// Takes an existing id and display id but passes null for measurement control, measurement
        /// settings and saving settings, so those properties stay null until they are assigned
        /// afterwards.
        /// </summary>
        public Job(Guid id, int jobDisplayId, string jobName, JobTypeEnum jobType, JobStatusEnum jobStatus, string createdBy, string lastModifiedBy,
            PassFailStrategyEnum passFailStrategy,
            bool jobLimitsOverrideTargetLimits, Guid folderId, bool locked, Dictionary<string, string> customProperties, string templateName = "")
            : this(id, jobDisplayId, jobName, jobType, jobStatus, createdBy, lastModifiedBy, passFailStrategy, jobLimitsOverrideTargetLimits,
            folderId, locked, measurementControl: null, customProperties, measurementSettings: null, savingSettings: null, templateName)
        { }

        /// <summary>
        /// Each of geometry, filter and aperture is checked on its own, and the first mismatch
        /// returns false. A side that is unset or a wildcard never causes a mismatch. For example,
        /// a job set to D8Sci accepts a null or Wildcard geometry, but rejects D8Sce.
        /// </summary>
        public bool ConditionsMatch((CommonGeometryEnum? geometry, CommonFilterEnum? filter, string aperture) conditions)
        {

            // Passes when the job allows all geometries (Wildcard), or when the measurement gives no geometry
            // or Wildcard. Otherwise the measurement must equal the job's geometry, mapped one by one
            // between the two enums.
            if (MeasurementControl.GeometryType != GeometryTypeEnum.Wildcard &&
                conditions.geometry is not null and not CommonGeometryEnum.Wildcard &&
                (
                    MeasurementControl.GeometryType == GeometryTypeEnum.FortyFiveZero && conditions.geometry != CommonGeometryEnum.FortyFiveZero ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.D8Sci && conditions.geometry != CommonGeometryEnum.D8Sci ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.D8Sce && conditions.geometry != CommonGeometryEnum.D8Sce ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.D8SciSce && conditions.geometry != CommonGeometryEnum.D8SciSce ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.Transmission && conditions.geometry != CommonGeometryEnum.Transmission ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.D8 && conditions.geometry != CommonGeometryEnum.D8 ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.ZeroZero && conditions.geometry != CommonGeometryEnum.ZeroZero ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.DZero && conditions.geometry != CommonGeometryEnum.DZero ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.Ma3Circular && conditions.geometry != CommonGeometryEnum.Ma3Circular ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.Ma4Circular && conditions.geometry != CommonGeometryEnum.Ma4Circular ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.Ma5Planar && conditions.geometry != CommonGeometryEnum.Ma5Planar ||
                    MeasurementControl.GeometryType == GeometryTypeEnum.Ma6Planar && conditions.geometry != CommonGeometryEnum.Ma6Planar
                )
            )
            {
                return false;
            }

            // Unlike geometry, only a null filter is skipped here. A job mode other than Wildcard needs
            // the exact matching filter.
            if (MeasurementControl.MeasuringMode != MeasuringModeEnum.Wildcard &&
                conditions.filter is not null &&
                (
                    MeasurementControl.MeasuringMode == MeasuringModeEnum.M0 && conditions.filter != CommonFilterEnum.M0 ||
                    MeasurementControl.MeasuringMode == MeasuringModeEnum.M1 && conditions.filter != CommonFilterEnum.M1 ||
                    MeasurementControl.MeasuringMode == MeasuringModeEnum.M2_400 && conditions.filter != CommonFilterEnum.M2_400 ||
                    MeasurementControl.MeasuringMode == MeasuringModeEnum.M2_420 && conditions.filter != CommonFilterEnum.M2_420 ||
                    MeasurementControl.MeasuringMode == MeasuringModeEnum.M2_460 && conditions.filter != CommonFilterEnum.M2_460 ||
                    MeasurementControl.MeasuringMode == MeasuringModeEnum.M3 && conditions.filter != CommonFilterEnum.M3
                )
            )
            {
                return false;
            }

            // An aperture that IsWildcardAperture accepts on either side skips the check;
            // otherwise the strings are compared with ordinal, case-sensitive equality, so a job
            // aperture of "A" rejects a measurement aperture of "a".
            if (!MeasurementControl.Aperture.IsWildcardAperture() && !conditions.aperture.IsWildcardAperture() &&
                MeasurementControl.Aperture != conditions.aperture)
            {
                return false;

            }
            // Reached only when geometry, filter and aperture have all passed.
            return true;
        }

        /// <summary>
        /// Builds a new job-level definition from each template definition's widget type, display
        /// index and settings, then replaces the whole list; an empty input leaves an empty list.
        /// </summary>
        public void SetPreviewWidgetDefinitions(IReadOnlyList<TemplatePreviewWidgetDefinition> definitions)
        {
            PreviewWidgetDefinitions = definitions.Select(wd => new JobPreviewWidgetDefinition(
                wd.WidgetType,
                wd.DisplayIndex,
                wd.Settings)).ToList();
        }

        /// <summary>
        /// Null or empty names throw, but a whitespace-only name passes, and the length is not
        /// checked against MaxNameLength here.
        /// </summary>
        public void SetJobName(string jobName)
        {
            if (string.IsNullOrEmpty(jobName))
                throw new JobNameRequiredException();

            JobName = jobName;
        }

        /// <summary>
        /// Trace: Setup to Production passes this check; Setup to Setup throws because Setup may
        /// only go to Production; any status other than Setup to Production throws; Production back
        /// to Setup matches neither clause and is accepted.
        /// </summary>
        public void SetJobStatus(JobStatusEnum newStatus)
        {

            if ((JobStatus == JobStatusEnum.Setup && newStatus != JobStatusEnum.Production)
                || (newStatus == JobStatusEnum.Production && JobStatus != JobStatusEnum.Setup))
            {
                throw new JobStatusTransitionNotAllowedException(Id);
            }

            // Production also needs at least one target, so a Setup job with an empty Targets list
            // throws here even though the transition itself is allowed.
            if (newStatus == JobStatusEnum.Production && Targets.Count == 0)
            {
                throw new JobHasNoTargetException(Id);
            }

            JobStatus = newStatus;
        }

        /// <summary>
        /// Stored without any check; nothing in this class calls it automatically when other
        /// properties change.
        /// </summary>
        public void SetLastModifiedBy(string userName)
        {
            LastModifiedBy = userName;
        }

        /// <summary>
        /// Stores the caller's list instance itself, so later changes the caller makes to that list
        /// also show up in this job.
        /// </summary>
        public void SetTolerances(List<ToleranceIlluminantLimit> tolerances)
        {
            Tolerances = tolerances;
        }

        /// <summary>
        /// Measurement conditions are locked once the job leaves Setup; any other status throws
        /// before the assignment.
        /// </summary>
        public void SetMeasurementControl(JobMeasurementControl measurementControl)
        {
            if (JobStatus is not JobStatusEnum.Setup)
            {
                throw new InvalidJobStateForOperationException(Id);
            }

            MeasurementControl = measurementControl;
        }

        /// <summary>
        /// Same Setup-only guard as SetMeasurementControl.
        /// </summary>
        public void SetMeasurementSettings(JobMeasurementSettings measurementSettings)
        {
            if (JobStatus is not JobStatusEnum.Setup)
            {
                throw new InvalidJobStateForOperationException(Id);
            }

            MeasurementSettings = measurementSettings;
        }

        /// <summary>
        /// Overload that stores the given job-level list as is, unlike the template overload, which
        /// builds new definitions.
        /// </summary>
        public void SetPreviewWidgetDefinitions(List<JobPreviewWidgetDefinition> previewWidgetDefinitions)
        {
            PreviewWidgetDefinitions = previewWidgetDefinitions;
        }

        /// <summary>
        /// Replaces the reference outright; a null argument leaves CustomProperties null.
        /// </summary>
        public void SetCustomProperties(Dictionary<string, string> customProperties)
        {
            CustomProperties = customProperties;
        }
        /// <summary>
        /// Setup-only, like the measurement setters.
        /// </summary>
        public void SetPassFailStrategy(PassFailStrategyEnum passFailStrategy)
        {
            if (JobStatus is not JobStatusEnum.Setup)
            {
                throw new InvalidJobStateForOperationException(Id);
            }

            PassFailStrategy = passFailStrategy;
        }

        /// <summary>
        /// Has no status guard, unlike SetPassFailStrategy, so this flag can change in any status.
        /// </summary>
        public void SetJobLimitsOverrideTargetLimits(bool jobLimitsOverrideTargetLimits)
        {
            JobLimitsOverrideTargetLimits = jobLimitsOverrideTargetLimits;
        }

        /// <summary>
        /// Writes the history values straight into the properties, so JobStatus is restored without
        /// the transition rules of SetJobStatus; JobDisplayId, UserGroupOid, TemplateName and
        /// LastModifiedBy are not touched.
        /// </summary>
        public void RestoreFromHistory(JobHistory history)
        {
            JobName = history.JobName;
            JobType = history.JobType;
            JobStatus = history.JobStatus;
            CreatedBy = history.CreatedBy;
            PassFailStrategy = history.PassFailStrategy;
            JobLimitsOverrideTargetLimits = history.JobLimitsOverrideTargetLimits;
            FolderId = history.FolderId;
            Locked = history.Locked;

            // A null dictionary in history becomes an empty one; otherwise the entries are copied
            // into a new dictionary, so later edits to the job do not change the history's
            // dictionary.
            CustomProperties = history.CustomProperties is null
                ? new Dictionary<string, string>()
                : new Dictionary<string, string>(history.CustomProperties);

            // New measurement-control, measurement-settings and saving-settings objects are built
            // field by field from the snapshot, rather than keeping the snapshot's own objects.
            MeasurementControl = new JobMeasurementControl(
                history.MeasurementControl.GeometryType,
                history.MeasurementControl.MeasuringMode,
                history.MeasurementControl.ApplyMeasurementConditionsFromTarget,
                history.MeasurementControl.Aperture,
                history.MeasurementControl.GlossSubtractionTarget,
                history.MeasurementControl.GlossSubtractionBatch);

            MeasurementSettings = new JobMeasurementSettings(
                history.MeasurementSettings.OverBlackAndWhite,
                history.MeasurementSettings.Averaging,
                history.MeasurementSettings.RequiredAverageNumber);

            SavingSettings = new JobSavingSettings(
                history.SavingSettings.JobPath,
                history.SavingSettings.SubPathSchema,
                history.SavingSettings.JobNameSchema,
                history.SavingSettings.MeasurementNameSchema);

            // Rebuilds each illuminant/observer tolerance with a new list of limit configurations,
            // carrying over every limit field including outer and inner bounds and parameters.
            Tolerances = history.Tolerances.Select(t => new ToleranceIlluminantLimit(
                t.IlluminantObserver,
                t.LimitConfigurations.Select(lc => new ToleranceIlluminantLimitConfiguration(
                    lc.LimitAttributeType,
                    lc.ParentLimitAttributeType,
                    lc.KeyAttributeForJobResult,
                    lc.ManualEditedInnerLimitValues,
                    lc.InnerLimitPercentOfLimit,
                    lc.LimitValue,
                    lc.LowerOuter, lc.LowerInner, lc.UpperInner, lc.UpperOuter,
                    lc.Parameters)).ToList()
            )).ToList();

            // Recreated from the snapshot in the same order; the previous list is dropped.
            PreviewWidgetDefinitions = history.PreviewWidgetDefinitions.Select(w => new JobPreviewWidgetDefinition(
                w.WidgetType,
                w.DisplayIndex,
                w.Settings)).ToList();

            // Lookup of the current targets by Id, used to reuse targets that still exist
            var currentTargetsById = Targets.ToDictionary(t => t.Id);

            // The new Targets list follows the order of history.Targets. A current target whose Id
            // matches a history TargetId is updated and kept, a history entry with no match
            // becomes a new TargetColor, and current targets missing from history are dropped.
            // ToDictionary above throws if two current targets share an Id.
            Targets = history.Targets.Select(t =>
            {
                // Unlike the job-level dictionary, a null target dictionary stays null instead of
                // becoming empty.
                var customProps = t.CustomProperties is null
                    ? null
                    : new Dictionary<string, string>(t.CustomProperties);

                // ToList gives the measurement its own lists of color coordinates over white and
                // over black.
                var measurementColor = new TargetMeasurement(
                    t.ReflectanceSpectrumOverWhite, t.ReflectanceSpectrumOverBlack,
                    t.ColorCoordinatesOverWhite.ToList(), t.ColorCoordinatesOverBlack.ToList(),
                    t.Viewing, t.MeasurementDeviceParams, t.SerialNumber, t.InstrumentType, t.Gloss, t.SurfaceTemperature, t.AmbientTemperature);

                // The target's tolerances are rebuilt the same way as the job-level tolerances
                // above.
                var tolerances = t.Tolerances.Select(tol => new ToleranceIlluminantLimit(tol.IlluminantObserver,
                    tol.LimitConfigurations.Select(lc => new ToleranceIlluminantLimitConfiguration(
                        lc.LimitAttributeType, 
                        lc.ParentLimitAttributeType,
                        lc.KeyAttributeForJobResult,
                        lc.ManualEditedInnerLimitValues,
                        lc.InnerLimitPercentOfLimit,
                        lc.LimitValue, 
                        lc.LowerOuter, lc.LowerInner, lc.UpperInner, lc.UpperOuter, 
                        lc.Parameters)).ToList()
                    )).ToList();

                // Matching on the history TargetId lets the same TargetColor instance be reused,
                // updated in place with the restored values.
                if (currentTargetsById.TryGetValue(t.TargetId, out var existingTarget))
                {
                    existingTarget.RestoreFromHistory(t.ColorName, t.Notes, customProps, measurementColor, tolerances, t.ExternalColorId);
                    return existingTarget;
                }

                // A target absent from the current job is created with this job's Id and the
                // creation date recorded in history.
                return new TargetColor(Id, t.ColorName, t.Notes, measurementColor, tolerances, customProps, t.ExternalColorId, t.TargetCreationDate);
            }).ToList();
        }

        /// <summary>
        /// Each read builds a new list from the distinct observers in Tolerances, in first-seen
        /// order: tolerances for X, Y, X yield [X, Y]; no tolerances yield an empty list.
        /// </summary>
        public IList<IlluminantObserverEnum> IlluminantObservers
        {
            get
            {
                List<IlluminantObserverEnum> result = new List<IlluminantObserverEnum>();

                result.AddRange(Tolerances.Select(t => t.IlluminantObserver)
                                                    .Distinct());

                return result;
            }
        }

        /// <summary>
        /// Empties the list in place with no status check, so a Production job can be left with no
        /// targets.
        /// </summary>
        public void ClearTargets()
        {
            Targets.Clear();
        }

        /// <summary>
        /// Returns the first target with the given Id, or throws TargetColorNotFoundException when
        /// there is none.
        /// </summary>
        public TargetColor GetTargetById(Guid targetId)
        {
            return Targets.FirstOrDefault(t => t.Id == targetId)
                ?? throw new TargetColorNotFoundException(targetId);
        }

        /// <summary>
        /// Same list as IlluminantObservers, but an empty result, meaning no tolerances, throws
        /// NoMeasurementIlluminantsException.
        /// </summary>
        public IList<IlluminantObserverEnum> GetIlluminantObservers()
        {
            IList<IlluminantObserverEnum> result = IlluminantObservers;

            return result.Count != 0
                ? result
                : throw new NoMeasurementIlluminantsException(Id);
        }

        /// <summary>
        /// Runs the base reset first, then zeroes JobDisplayId so the job carries the same display
        /// id as a freshly created one.
        /// </summary>
        public override void ResetIdentity(DateTime date)
        {
            base.ResetIdentity(date);
            JobDisplayId = 0;
        }
    }
}
