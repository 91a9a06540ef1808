/*
 * Defines formulation calculations built around an IPartialFormulation, which is created either
 * from a colorant set preview or from an industry id with optional solvent and binder names plus a
 * coating type. The CalculateBatch and CalculateSolids overloads then take that formulation
 * together with a source such as a result, a recipe, one or more samples or intermediate results.
 * Batch additions, conversion of amounts to user units and cost calculation over intermediate
 * results complete the service.
 */
using System.Collections.Generic;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Interfaces.Computation;

public interface IFormulationService
{
    IPartialFormulation CreatePartialFormulation(
        ICommonColorantSetPreview colorantSet,
        CoatingTypeEnum coatingTypeEnum);


    /// <summary>
    /// Nullable solvent and binder names allow a formulation to be created without either.
    /// </summary>
    IPartialFormulation CreatePartialFormulation(Guid industryOid, string? solventName, string? technicalBinderName,
        CoatingTypeEnum coatingTypeEnum);

    /// <summary>
    /// The batch overloads differ by source; here and in the Recipe overload the source may be
    /// null.
    /// </summary>
    void CalculateBatch(
        IPartialFormulation thisFormulation,
        Result? result);

    void CalculateBatch(
        IPartialFormulation thisFormulation,
        Sample sample,
        FormulationParameters formulationParameters,
        bool volumetric);

    void CalculateBatch(
        IPartialFormulation thisFormulation,
        IList<Sample> samples,
        FormulationParameters formulationParameters,
        bool volumetric);

    /// <summary>
    /// Takes the ISamplePoco abstraction rather than the Sample entity used by the list and
    /// single-sample overloads.
    /// </summary>
    void CalculateBatchForSingleSample(
        IPartialFormulation thisFormulation,
        ISamplePoco sampleRow,
        FormulationParameters fP,
        bool volumetric);

    void CalculateBatch(
        IPartialFormulation thisFormulation,
        Recipe? recipe);

    void CalculateBatch(
        IPartialFormulation thisFormulation,
        IList<IntermediateResult> intermediateResults,
        FormulationParameters formulationParameters,
        bool volumetric);

    /// <summary>
    /// Unlike the batch version, this overload's Result parameter is non-nullable.
    /// </summary>
    void CalculateSolids(
        IPartialFormulation thisFormulation,
        Result result);

    void CalculateSolids(
        IPartialFormulation thisFormulation,
        IList<Sample> samples,
        FormulationParameters fP,
        bool volumetric);

    void CalculateSolids(
        IPartialFormulation thisFormulation,
        IList<IntermediateResult> intermediateResults,
        FormulationParameters fP,
        bool volumetric);

    /// <summary>
    /// Solids counterpart of CalculateBatchForSingleSample, with identical parameters.
    /// </summary>
    void CalculateSolidsForSingleSample(
        IPartialFormulation thisFormulation,
        ISamplePoco sample,
        FormulationParameters fP,
        bool volumetric);


    /// <summary>
    /// Needs only an industry id holder, not a full formulation; the corrected recipe is passed as
    /// a Sample.
    /// </summary>
    void CalculateBatchAddition(
        IHasIndustryOid thisFormulation,
        ICollection<Sample> physicalSamples,
        Sample correctedRecipe,
        FormulationParameters fP);

    void CalculateBatchAddition(
        IHasIndustryOid thisFormulation,
        Sample physicalSample,
        Sample correctedRecipe,
        FormulationParameters fP);


    /// <param name="amountToConvert"> String containing amounts in solid amounts</param>
    /// <param name="formulationType">kind of amounts: volume or weight?</param>
    string ConvertToUserUnits(double amountToConvert, FORMULATION_TYPE formulationType,
        double ingredientDensity, IFormulationParametersUnitsReadonly initializedUnitsRow, string? formatString);

    /// <summary>
    /// Numeric counterpart of ConvertToUserUnits: it takes the same inputs without the format
    /// string and returns a double.
    /// </summary>
    double GetWeightVolumeConvertedAmount(double amountToConvert, FORMULATION_TYPE formulationType,
        double ingredientDensity, IFormulationParametersUnitsReadonly initializedUnitsRow);

    void CalculateCost(IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices, ColorantSet colorantSet,
        FormulationParameters formulationParameters, List<IntermediateResult> intermediateResults,
        bool requireAbsoluteCost, bool isVolumetric);

    /// <summary>
    /// Extends the overload above with a dictionary from Guid to double, named as the absolute cost
    /// per solid recipe row.
    /// </summary>
    void CalculateCost(IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices, ColorantSet colorantSet,
        FormulationParameters formulationParameters, List<IntermediateResult> intermediateResults,
        IDictionary<Guid, double> absoluteCostPerSolidRecipeRows, bool requireAbsoluteCost, bool isVolumetric);

}
