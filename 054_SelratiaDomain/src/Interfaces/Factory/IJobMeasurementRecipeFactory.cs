/*
 * Declares how JobMeasurementRecipe is built: empty, from an existing recipe, from explicit
 * parameter sets, oids and physical ingredients, or from a CQResult.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Result.Parameters;

namespace Selratia.Domain.Interfaces.Factory;

public interface IJobMeasurementRecipeFactory
{
    JobMeasurementRecipe CreateEmpty();

    JobMeasurementRecipe Create(JobMeasurementRecipe jobMeasurementRecipe);

    /// <summary>
    /// All four parameter groups, four oids and the ingredient list are required; the oids are
    /// non-nullable Guid values.
    /// </summary>
    JobMeasurementRecipe Create(CQCalculationParameters calculationParameters,
        CQFormulationParameters formulationParameters,
        CQCombinatoricsParameters combinatoricsParameters,
        CQExpertSystemParameters expertSystemParameters,
        Guid colorantSetOid,
        Guid industryOid,
        Guid subIndustryOid,
        Guid colormatchTemplateOid,
        IList<JobRecipeIngredient> physicalRecipeIngredients);

    /// <summary>
    /// The four CQResult methods share one signature and differ only in name, so the method chosen
    /// selects which part of the result is used.
    /// </summary>
    JobMeasurementRecipe CreateFromColormatchTemplate(CQResult result);
    JobMeasurementRecipe CreateFromPhysical(CQResult result);
    JobMeasurementRecipe CreateFromPredicted(CQResult result);
    JobMeasurementRecipe CreateFromPhysicalOrPredicted(CQResult result);
}
