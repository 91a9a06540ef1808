/*
 * Declares the internal service that creates, fills, saves, loads and deletes ColorQuality jobs
 * and derives their tolerances. A job is made from a template, either by the template's Oid or
 * from an already loaded template plus a business id. It is then passed to
 * InitializeAndSaveColorQualityJobAsync together with an assessment request and a group type.
 * Custom properties are built one at a time by CreatePropertyAsync, and the resulting models are
 * handed over as one collection to SetCustomPropertiesAsync.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IColorQualityAssessmentJobInternalService
    {
        Task<ColorQuality> CreateFromTemplateOidAsync(Guid templateOid, CancellationToken ct = default);

        ColorQuality CreateColorQualityFromTemplate(ColorQuality template, string businessId);

        Task InitializeAndSaveColorQualityJobAsync(ColorQuality colorQualityJob, IAssessmentRequest request,
            AssessmentGroupTypeEnum assessmentGroupType, CancellationToken ct = default);

        JobTarget CreateJobTarget(ColorQuality colorQuality);

        Task<CustomPropertyReadWriteModel> CreatePropertyAsync(IAssessmentCustomProperty customProperty, CancellationToken ct = default);
        Task SetCustomPropertiesAsync(ColorQuality job, IReadOnlyCollection<CustomPropertyReadWriteModel> optionalCustomProperties);

        Task SaveJobAsync(ColorQuality colorQualityJob, CancellationToken ct);

        Task<bool> DeleteColorQualityAsync(ColorQuality colorQualityJob, CancellationToken cancellationToken = default);

        Task<ColorQuality> AddTargetMeasurementsAsync(ColorQuality colorQualityJob, IEnumerable<Sample> standards, CancellationToken cancellationToken = default);

        Task<ColorQuality> GetEntityInternalAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);

        Task<IList<ColorQuality>> FindColorQualityJobsAsync(string batchId, CancellationToken cancellationToken);

        Task<ColorQuality> GetColorQualityFullLoadedAsync(string batchId, CancellationToken cancellationToken);
        IReadOnlyCollection<IAssessmentTolerance> CreateTolerances(ColorQuality job);
        /// <summary>
        /// Returns each tolerance paired with a JobCondition, whereas CreateTolerances returns the
        /// tolerances alone.
        /// </summary>
        IReadOnlyCollection<(JobCondition Condition, IAssessmentTolerance Tolerance)> CreateTolerancesWithSourceConditions(ColorQuality job);
        /// <summary>
        /// Takes the job settings along with the limit, so limits are built from both inputs rather
        /// than from the limit alone.
        /// </summary>
        IReadOnlyCollection<IAssessmentToleranceLimit> CreateToleranceLimits(JobLimit jobLimit, JobSettings jobSettings);
    }
}
