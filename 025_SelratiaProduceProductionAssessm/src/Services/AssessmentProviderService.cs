/*
 * Picks the job service that handles a given assessment container type, choosing among three
 * services injected through the constructor.
 */
using System.ComponentModel;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class AssessmentProviderService : IAssessmentProviderService
{
    /// <summary>
    /// Each field is set once in the constructor and returned as-is by GetJobService, so the same
    /// instance serves every call for its container type.
    /// </summary>
    private IClassicalRecipeIAssessmentJobService classicalRecipeIAssessmentJobService;
    private IColorQualityAssessmentJobService colorQualityAssessmentJobService;
    private IClassicalStandardCreationAssessmentJobService classicalStandardCreationAssessmentJobService;

    public AssessmentProviderService(
        IClassicalRecipeIAssessmentJobService classicalRecipeIAssessmentJobService,
        IColorQualityAssessmentJobService colorQualityAssessmentJobService,
        IClassicalStandardCreationAssessmentJobService classicalStandardCreationAssessmentJobService
        )
    {
        this.classicalRecipeIAssessmentJobService = classicalRecipeIAssessmentJobService;
        this.colorQualityAssessmentJobService = colorQualityAssessmentJobService;
        this.classicalStandardCreationAssessmentJobService = classicalStandardCreationAssessmentJobService;
    }

    /// <summary>
    /// ClassicalRecipe, ColorQualityJob and ClassicalStandard each map to their own service; any
    /// other value, such as an undefined number cast to the enum, throws
    /// InvalidEnumArgumentException carrying the parameter name and the numeric value.
    /// </summary>
    public IAssessmentJobService GetJobService(AssessmentContainerTypeEnum assessmentContainerTypeEnum)
    {
        return assessmentContainerTypeEnum switch
        {
            AssessmentContainerTypeEnum.ClassicalRecipe => classicalRecipeIAssessmentJobService,
            AssessmentContainerTypeEnum.ColorQualityJob => colorQualityAssessmentJobService,
            AssessmentContainerTypeEnum.ClassicalStandard => classicalStandardCreationAssessmentJobService,
            _ => throw new InvalidEnumArgumentException(nameof(assessmentContainerTypeEnum), (int)assessmentContainerTypeEnum, typeof(AssessmentContainerTypeEnum)),
        };
    }
}
