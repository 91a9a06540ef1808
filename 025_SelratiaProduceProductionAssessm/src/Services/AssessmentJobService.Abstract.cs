/*
 * Holds the shared base of the assessment job services: it keeps a custom-property service and a
 * claims principal provider, declares the per-container job operations that subclasses implement,
 * and routes custom-property enrichment and lookup through the shared service. Each helper passes
 * the subclass's MapTableName as a callback, so the shared service decides which custom-property
 * context applies from the entity types it meets. The constructor is protected, so instances come
 * only from derived services that supply both dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public partial class AssessmentJobService
{
    /// <summary>
    /// Shared service that does the actual custom-property enrichment and request lookup for all
    /// three helpers below; set once in the constructor.
    /// </summary>
    private readonly IAssessmentCustomPropertyService assessmentCustomPropertyService;
    /// <summary>
    /// Supplies the current claims principal; read by the edit-sample permission check in
    /// CreatePhysicalToAssociate.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

    protected AssessmentJobService(IAssessmentCustomPropertyService assessmentCustomPropertyService, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    {
        this.assessmentCustomPropertyService = assessmentCustomPropertyService;
        this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
    }

    /// <summary>
    /// The job-step methods below take job interfaces that mark how far a job has progressed
    /// (starter, with target, with target and physical, completed), and ProcessAsync picks among
    /// them by testing which interface the current job implements.
    /// </summary>
    public abstract Task<AssessmentProcessResult> AssociateMeasurementAsync(IAssessmentIdentifier identifier, IAssessmentMeasurementSource measurementSource, CancellationToken ct = default);
    public abstract Task<IAssessmentJobBase> CreateAsync(IAssessmentRequest request, CancellationToken ct = default);
    public abstract IAssessmentTarget CreateTarget(IAssessmentTargetProperties targetProperties, IAssessmentMeasurement measurement, IlluminantObserverEnum illuminantObserverEnum, CancellationToken ct = default);
    public abstract Task<IAssessmentJobBase> AddTargetAsync(IAssessmentJobStarter jobStarter, IAssessmentTarget target, CancellationToken ct = default);
    public abstract Task<IAssessmentJobBase> AddTargetMeasurementAsync(IAssessmentJobWithNoTargetMeasurement jobWithNoTargetMeasurement, IAssessmentMeasurement measurement, CancellationToken ct = default);
    public abstract IAssessmentPhysical CreatePhysical(IAssessmentPhysicalProperties physicalProperties, IAssessmentMeasurement measurement, IAssessmentRecipeComponents? optionalRecipeComponents, IlluminantObserverEnum illuminantObserver, CancellationToken ct = default);
    public abstract Task<IAssessmentJobBase> AddPhysicalAsync(IAssessmentJobWithTarget assessmentJobWithTarget, IAssessmentPhysical physical, CancellationToken ct = default);
    public abstract Task<IAssessmentJobBase> EditPhysicalAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, IAssessmentPhysical physical, CancellationToken ct = default);
    public abstract Task<IAssessmentJobBase> CalculatePredictionAsync(IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical, IAssessmentCorrectionOptions correctionOptionsOverride, CancellationToken ct = default);
    public abstract Task<object?> GetEntityAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    /// <summary>
    /// Returns a category and an entity Oid; ProcessDetailedAsync and FindDetailedAsync put them
    /// into AssessmentProcessResult as its opening link and entity Oid.
    /// </summary>
    public abstract Task<(string Category, Guid Oid)> GetEntityOpeningInfoAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    public abstract Task<int?> GetFormulationDecimalsAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    public abstract Task ApproveWithCorrectionAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, CancellationToken ct = default);
    public abstract Task ApproveWithoutCorrectionAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, CancellationToken ct = default);
    public abstract Task<IAssessmentJobBase> RefreshAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJob, CancellationToken ct = default);
    public abstract Task UpdateAndSaveCustomPropertiesAsync(IAssessmentIdentifier identifier, IEnumerable<AssessmentCustomPropertyUpd> newCustomProperties, CancellationToken ct = default);
    public abstract Task<bool> HasValidCustomPropertiesAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    /// <summary>
    /// Callback handed to the shared custom-property service to turn the entity types involved into
    /// a context; it may return null.
    /// </summary>
    protected abstract AssessmentCustomPropertyContextEnum? MapTableName(IReadOnlyCollection<CustomPropertyEntityTypeEnum> listCustomPropertiesType);

    /// <summary>
    /// Overload for read-only type models: passes them straight to the shared service together with
    /// MapTableName.
    /// </summary>
    protected IAssessmentCustomProperty[] EnhanceCustomProperties(IReadOnlyCollection<IAssessmentCustomProperty> properties, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> existingProperties)
        => assessmentCustomPropertyService.EnhanceCustomProperties(properties, existingProperties, ListCustomPropertiesType => MapTableName(ListCustomPropertiesType));

    /// <summary>
    /// Overload for read-write models: only the Type of each model reaches the service, and models
    /// whose Type is null are dropped first, so three models of which one has no Type yield two
    /// types.
    /// </summary>
    protected IAssessmentCustomProperty[] EnhanceCustomProperties(IReadOnlyCollection<IAssessmentCustomProperty> properties, IReadOnlyCollection<CustomPropertyReadWriteModel> existingProperties)
        => assessmentCustomPropertyService.EnhanceCustomProperties(properties, existingProperties.Where(i => i.Type is not null).Select(i => i.Type!).ToList(), ListCustomPropertiesType => MapTableName(ListCustomPropertiesType));

    public abstract Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetTargetCustomPropertiesAsync(IAssessmentRequest request, CancellationToken ct = default);

    public abstract Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetSampleCustomPropertiesAsync(IAssessmentRequest request, CancellationToken ct = default);

    /// <summary>
    /// Selects the custom properties in the request's Properties that belong to the given entity
    /// type, via the shared service, passing the cancellation token through.
    /// </summary>
    protected async Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetCustomPropertiesInRequestByCustomPropertiesType(IAssessmentRequest request, CustomPropertyEntityTypeEnum customPropertiesType, CancellationToken ct = default)
        => await assessmentCustomPropertyService.GetCustomPropertiesInRequestByCustomPropertiesType(request.Properties, customPropertiesType, ListCustomPropertiesType => MapTableName(ListCustomPropertiesType), ct);
}
