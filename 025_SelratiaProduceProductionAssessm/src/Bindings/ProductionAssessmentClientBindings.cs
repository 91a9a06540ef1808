/*
 * Registers the client's assessment services, mappers, factories, accessors and validators in a
 * dependency container, mostly under an interface. AssessmentRequestKeeper is the one scoped type,
 * so every service resolved inside the same scope shares one keeper instance. Every other
 * registration is transient and gives a fresh instance on each resolve. Some implementations are
 * also registered by their concrete class, so consumers can ask for the class itself as well as
 * its interface.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Produce.ProductionAssessment.Client.Factories;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Client.Services;
using Selratia.Produce.ProductionAssessment.Client.Validation;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Bindings;

/// <summary>
/// Internal, so it is not used directly from outside the assembly; PwiClientBindings binds it by
/// type through ISelratiaServiceCollection.
/// </summary>
internal class ProductionAssessmentClientBindings : ColibriDiBindings
{
    /// <summary>
    /// The binding infrastructure calls this with the container to fill; the method only adds
    /// registrations and resolves nothing itself.
    /// </summary>
    public override void Register(IContainer container)
    {
        // Scoped rather than transient, so collaborators resolved within one scope receive the
        // same keeper instance, while a new scope gets a new one.
        container.Register<AssessmentRequestKeeper>(LifeStyle.Scoped);
        container.Register<IAssessmentEvaluationService, AssessmentEvaluationService>(LifeStyle.Transient);
        container.Register<IAssessmentRequestDtoMapper, AssessmentRequestDtoMapper>(LifeStyle.Transient);
        container.Register<IAssessmentRequestDtoValidator, AssessmentRequestDtoValidator>(LifeStyle.Transient);
        container.Register<IProductionAssessmentMapper, ProductionAssessmentMapper>(LifeStyle.Transient);
        container.Register<IAssessmentProviderService, AssessmentProviderService>(LifeStyle.Transient);
        container.Register<IAssessmentSettingsService, AssessmentSettingsService>(LifeStyle.Transient);
        container.Register<IAssessmentRequestService, AssessmentRequestService>(LifeStyle.Transient);
        container.Register<IProductionAssessmentBffService, ProductionAssessmentBffService>(LifeStyle.Transient);
        container.Register<IAssessmentRequestDtoMapper, AssessmentRequestDtoMapper>(LifeStyle.Transient);
        container.Register<IAssessmentSearchResultDtoMapper, AssessmentSearchResultDtoMapper>(LifeStyle.Transient);
        container.Register<IAssessmentResultDtoCreator, AssessmentResultDtoCreator>(LifeStyle.Transient);
        // ClassicalRecipeAssessmentJobService is registered here as IAssessmentJobService and
        // again as IClassicalRecipeIAssessmentJobService; since both are transient, each interface
        // resolves to its own instance and the two share no per-instance state.
        container.Register<IAssessmentJobService, ClassicalRecipeAssessmentJobService>(LifeStyle.Transient);
        container.Register<IAssessmentCustomPropertyFactory, AssessmentCustomPropertyFactory>(LifeStyle.Transient);
        container.Register<IColorQualityAssessmentJobService, ColorQualityAssessmentJobService>(LifeStyle.Transient);
        container.Register<IColorQualityAssessmentJobInternalService, ColorQualityAssessmentJobInternalService>(LifeStyle.Transient);
        // Registered by concrete class with no interface, so consumers must depend on the class
        // type itself to receive these helpers.
        container.Register<JobLimitCreationService>(LifeStyle.Transient);
        container.Register<ClassicalLimitFactory>(LifeStyle.Transient);
        container.Register<ToleranceMappingService>(LifeStyle.Transient);
        container.Register<AssessmentToleranceFactory>(LifeStyle.Transient);
        container.Register<IClassicalRecipeIAssessmentJobService, ClassicalRecipeAssessmentJobService>(LifeStyle.Transient);
        container.Register<IClassicalStandardCreationAssessmentJobService, ClassicalStandardCreationAssessmentJobService>(LifeStyle.Transient);
        container.Register<IngredientMapper>(LifeStyle.Transient);
        container.Register<IColormatchTemplateService, ColormatchTemplateService>(LifeStyle.Transient);
        container.Register<IProductionAssessmentFactory, ProductionAssessmentFactory>(LifeStyle.Transient);
        container.Register<IAssessmentMeasurementSourceFactory, AssessmentMeasurementSourceFactory>(LifeStyle.Transient);
        container.Register<IClassicMapper, ClassicMapper>(LifeStyle.Transient);
        container.Register<IProductionAssessmentMapper, ProductionAssessmentMapper>(LifeStyle.Transient);
        container.Register<ICorrectionOptionsService, CorrectionOptionsService>(LifeStyle.Transient);
        container.Register<IBatchCorrectionModeService, BatchCorrectionModeService>(LifeStyle.Transient);
        container.Register<ICorrectionResultCriteriaService, CorrectionResultCriteriaService>(LifeStyle.Transient);
        container.Register<AssessmentToleranceMerger>(LifeStyle.Transient);
        container.Register<IFilterMapper, FilterMapper>(LifeStyle.Transient);
        container.Register<IGeometryMapper, GeometryMapper>(LifeStyle.Transient);
        container.Register<IAssessmentCustomPropertyTranslationService, AssessmentCustomPropertyTranslationService>(LifeStyle.Transient);
        container.Register<TargetAssessmentMeasurementService>(LifeStyle.Transient);
        container.Register<CommonAssessmentJobService>(LifeStyle.Transient);
        container.Register<IPermissionChecker, PermissionChecker>(LifeStyle.Transient);
        container.Register<IAssessmentCustomPropertyService, AssessmentCustomPropertyService>(LifeStyle.Transient);
        container.Register<IProductionAssessmentClient, ProductionAssessmentWebApiClient>(LifeStyle.Transient);
        // The BFF service can also be resolved by its concrete class; an instance obtained this
        // way is separate from one resolved through IProductionAssessmentBffService.
        container.Register<ProductionAssessmentBffService>(LifeStyle.Transient);
        container.Register<ClassicalRecipeAssessmentContainerMapper>(LifeStyle.Transient);
        container.Register<IAssessmentSampleEvaluationFactory, AssessmentSampleEvaluationFactory>(LifeStyle.Transient);
        container.Register<IColorQualityAccessor, ColorQualityAccessor>(LifeStyle.Transient);
        container.Register<IClassicalRecipeAccessor, ClassicalRecipeAccessor>(LifeStyle.Transient);
        container.Register<IClassicalSequenceCorrector, ClassicalSequenceCorrector>(LifeStyle.Transient);
        container.Register<IClassicalStandardAccessor, ClassicalStandardAccessor>(LifeStyle.Transient);

        // These two follow the same transient pattern; the extender builds request tolerances for
        // a measurement geometry, as its interface declares.
        container.Register<IArtificialAttributeExtender, ArtificialAttributeExtender>(LifeStyle.Transient);
        container.Register<IShadeToleranceConverter, ShadeToleranceConverter>(LifeStyle.Transient);
    }
}
