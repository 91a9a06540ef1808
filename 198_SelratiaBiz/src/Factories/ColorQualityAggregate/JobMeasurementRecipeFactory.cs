/*
 * Creates JobMeasurementRecipe entities from a CQResult, from an existing recipe, or from explicit
 * parameters. Every path ends in the public nine-argument Create. The CQResult paths choose which
 * sample supplies the ingredients: none, the physical sample, the predicted sample, or the
 * physical sample when its dosages sum above zero. Ingredient lists always come from
 * jobRecipeIngredientFactory. The four parameter factories and sumLimitsFactory are used only to
 * build the defaults for an empty recipe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobMeasurementRecipeFactory : EntityFactoryBase<JobMeasurementRecipe>, IJobMeasurementRecipeFactory
{
    private readonly IJobRecipeIngredientFactory jobRecipeIngredientFactory;
    private readonly ICalculationParametersFactory calculationParametersFactory;
    private readonly IFormulationParametersFactory formulationParametersFactory;
    private readonly ICombinatoricsParametersFactory combinatoricsParametersFactory;
    private readonly IExpertSystemParametersFactory expertSystemParametersFactory;
    private readonly ISumLimitsFactory sumLimitsFactory;

    public JobMeasurementRecipeFactory(
        IJobRecipeIngredientFactory jobRecipeIngredientFactory,
        ICalculationParametersFactory calculationParametersFactory,
        IFormulationParametersFactory formulationParametersFactory,
        ICombinatoricsParametersFactory combinatoricsParametersFactory,
        IExpertSystemParametersFactory expertSystemParametersFactory,
        ISumLimitsFactory sumLimitsFactory)
    :base()
    {
        this.jobRecipeIngredientFactory = jobRecipeIngredientFactory;
        this.calculationParametersFactory = calculationParametersFactory;
        this.formulationParametersFactory = formulationParametersFactory;
        this.combinatoricsParametersFactory = combinatoricsParametersFactory;
        this.expertSystemParametersFactory = expertSystemParametersFactory;
        this.sumLimitsFactory = sumLimitsFactory;
    }

    /// <summary>
    /// Each empty parameter set is converted to its CQ form; the combinatorics conversion also
    /// needs sumLimitsFactory. All ids are Guid.Empty and the ingredient list is empty.
    /// </summary>
    public JobMeasurementRecipe CreateEmpty()
    {
        return Create(calculationParametersFactory.CreateEmpty().ToCQCalculationParameters(), formulationParametersFactory.CreateEmpty().ToCQFormulationParameters(), combinatoricsParametersFactory.CreateEmpty().ToCQCombinatoricsParameters(sumLimitsFactory), expertSystemParametersFactory.CreateEmpty().ToCQExpertSystemParameters(), Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, new List<JobRecipeIngredient>());
    }

    /// <summary>
    /// With no sample, the null-conditional chain in the private Create hands
    /// jobRecipeIngredientFactory a null ingredient array.
    /// </summary>
    public JobMeasurementRecipe CreateFromColormatchTemplate(CQResult result)
    {
        NullCheck(result, nameof(result));
        return Create(result, null);
    }

    /// <summary>
    /// Takes the ingredients from the result's physical sample.
    /// </summary>
    public JobMeasurementRecipe CreateFromPhysical(CQResult result)
    {
        return Create(result, result.PhysicalSample);
    }

    /// <summary>
    /// Takes the ingredients from the result's predicted sample.
    /// </summary>
    public JobMeasurementRecipe CreateFromPredicted(CQResult result)
    {
        return Create(result, result.PredictedSample);
    }

    /// <summary>
    /// The physical sample is used only when its solid-recipe concentrations sum above zero.
    /// Example: concentrations 2.5 and 0 choose physical, while all zeros or no solid recipes sum
    /// to 0 and fall back to predicted.
    /// </summary>
    public JobMeasurementRecipe CreateFromPhysicalOrPredicted(CQResult result)
    {
        NullCheck(result, nameof(result));
        if (result.PhysicalSample != null)
        {
            double? dosageSum = result.PhysicalSample.SolidRecipes.Sum(i => i.Concentration);
            if (dosageSum > 0)
            {
                return CreateFromPhysical(result);
            }
        }
        return CreateFromPredicted(result);
    }

    /// <summary>
    /// Shared by the CQResult paths. Ingredients come from the given sample, and parameters and ids
    /// come from the result.
    /// </summary>
    private JobMeasurementRecipe Create(CQResult result, Produce.Cq.Entities.Sample.CQSample? sample)
    {
        NullCheck(result, nameof(result));
        var amountType = result.GetAmountType();
        // Ingredients are the sample's ordered non-zero solid recipes for the result's amount
        // type, and that same amount type goes to the ingredient factory.
        var jobRecipeIngredients = jobRecipeIngredientFactory.Create(sample?.GetOrderedNonZeroSolidRecipesPoco(amountType.Enum)?.ToArray(), amountType);
        // Missing colorant set, industry and sub-industry ids become Guid.Empty. The result's own
        // Oid is stored as the colormatch template id.
        var jobMeasurementRecipe = Create(result.CalculationParameters, result.FormulationParameters, result.CombinatoricsParameters, result.ExpertSystemParameters, result.ColorantSetOid ?? Guid.Empty, result.IndustryOid ?? Guid.Empty, result.SubIndustryOid ?? Guid.Empty, result.Oid, jobRecipeIngredients);
        // A target contrast that is neither null nor NaN overrides TargetContrast. The with
        // expression assigns a modified copy to the recipe, so result.CalculationParameters itself
        // is not changed.
        if (result.TargetSample?.Contrast is not null and not double.NaN)
        {
            jobMeasurementRecipe.CalculationParameters = jobMeasurementRecipe.CalculationParameters with
            {
                TargetContrast = result.TargetSample.Contrast.Value
            };
        }
        return jobMeasurementRecipe;
    }

    /// <summary>
    /// Each ingredient is rebuilt through the ingredient factory. Parameters and ids are passed on
    /// exactly as the source recipe holds them.
    /// </summary>
    public JobMeasurementRecipe Create(JobMeasurementRecipe jobMeasurementRecipe)
    {
        NullCheck(jobMeasurementRecipe, nameof(jobMeasurementRecipe));
        var jobRecipeIngredients = new List<JobRecipeIngredient>();
        foreach (var jobRecipeIngredient in jobMeasurementRecipe.Ingredients)
        {
            jobRecipeIngredients.Add(jobRecipeIngredientFactory.Create(jobRecipeIngredient));
        }
        return Create(jobMeasurementRecipe.CalculationParameters, jobMeasurementRecipe.FormulationParameters, jobMeasurementRecipe.CombinatoricsParameters, jobMeasurementRecipe.ExpertSystemParameters, jobMeasurementRecipe.ColorantSetOid, jobMeasurementRecipe.IndustryGuid, jobMeasurementRecipe.SubIndustryGuid, jobMeasurementRecipe.ColormatchTemplateOid, jobRecipeIngredients);
    }

    /// <summary>
    /// Final assembly step for every other overload. It null-checks the parameter sets,
    /// colorantSetOid and the ingredient list, then sets all fields on a new recipe.
    /// </summary>
    public JobMeasurementRecipe Create(CQCalculationParameters calculationParameters, CQFormulationParameters formulationParameters, CQCombinatoricsParameters combinatoricsParameters, CQExpertSystemParameters expertSystemParameters, Guid colorantSetOid, Guid industryOid, Guid subIndustryOid, Guid colormatchTemplateOid, IList<JobRecipeIngredient> physicalRecipeIngredients)
    {
        NullCheck(calculationParameters, nameof(calculationParameters));
        NullCheck(formulationParameters, nameof(formulationParameters));
        NullCheck(combinatoricsParameters, nameof(combinatoricsParameters));
        NullCheck(expertSystemParameters, nameof(expertSystemParameters));
        NullCheck(colorantSetOid, nameof(colorantSetOid));
        NullCheck(physicalRecipeIngredients, nameof(physicalRecipeIngredients));
        var jobMeasurementRecipe = Create();
        jobMeasurementRecipe.AddIngredients(physicalRecipeIngredients);
        jobMeasurementRecipe.CalculationParameters = calculationParameters;
        jobMeasurementRecipe.FormulationParameters = formulationParameters;
        jobMeasurementRecipe.CombinatoricsParameters = combinatoricsParameters;
        jobMeasurementRecipe.ExpertSystemParameters = expertSystemParameters;
        jobMeasurementRecipe.ColorantSetOid = colorantSetOid;
        jobMeasurementRecipe.IndustryGuid = industryOid;
        jobMeasurementRecipe.SubIndustryGuid = subIndustryOid;
        jobMeasurementRecipe.ColormatchTemplateOid = colormatchTemplateOid;
        return jobMeasurementRecipe;
    }
}
