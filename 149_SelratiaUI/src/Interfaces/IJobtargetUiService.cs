/*
 * Applies preview elements or measured samples to job measurements keyed by patch id, under a
 * given limit template, condition and job type. Both asynchronous methods take a view model, a
 * model getter returning IHasId, the full set of conditions, a cancellation token, and two
 * callbacks named for after one model and after all models are set.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces;

public interface IJobTargetUiService
{
    /// <summary>
    /// Selection variant: unlike the measured variant, it also takes a nullable JobMeasurement
    /// filter, a nullable integer id generator and an addCondition callback that receives a
    /// JobCondition.
    /// </summary>
    Task OnMultipleElementsSelectedAsync(ColibriViewModel colibriViewModel,
        Dictionary<int, JobMeasurement> patchIdJobMeasurementDictionary,
        IReadOnlyCollection<IPreviewElement> previewElements,
        JobLimitTemplate jobLimitTemplate,
        JobCondition condition,
        JobTypeEnum jobTypeEnum, Func<IHasId> modelGetter,
        Action actionAfterModelSet,
        Action actionAfterAllModelsSet,
        IReadOnlyCollection<JobCondition> allConditions,
        Func<JobMeasurement, bool>? optionalFilter,
        Func<int>? optionalIdGenerator,
        Action<JobCondition> addCondition,
        CancellationToken cancellationToken
    );

    /// <summary>
    /// Measured variant: it takes a mutable collection of AbstractSample instead of read-only
    /// preview elements.
    /// </summary>
    Task OnMultipleElementsMeasuredAsync(ColibriViewModel colibriViewModel,
        Dictionary<int, JobMeasurement> patchIdJobMeasurementDictionary,
        ICollection<AbstractSample> measuredSamples,
        JobLimitTemplate jobLimitTemplate,
        JobCondition condition,
        JobTypeEnum jobTypeEnum,
        Func<IHasId> modelGetter,
        Action actionAfterModelSet,
        Action actionAfterAllModelsSet,
        IReadOnlyCollection<JobCondition> allConditions,
        CancellationToken cancellationToken);

    /// <summary>
    /// Synchronous; builds a tooltip string from a single JobMeasurement.
    /// </summary>
    string CreatePatchTooltip(JobMeasurement measurement);
}
