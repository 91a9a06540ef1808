/*
 * Builds SolidRecipe entries, each carrying a sequence number and an ingredient. The overloads
 * work from raw ingredient fields, a colorant-set Ingredient with FormulationParameters, a
 * combinatorics Ingredient, another SolidRecipe, or a JobRecipeIngredient with an AmountType. The
 * last two sources also have list forms.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISolidRecipeFactory : IEntityFactoryBase<SolidRecipe>
{
    /// <summary>
    /// Raw-field overload covering ingredient identity, type and name, nullable concentrations,
    /// viscosity and its unit, price, expert rating, color data, product code, lot number, comment
    /// and ink amounts. sequence and ingredientOid are non-nullable and must be given.
    /// </summary>
    SolidRecipe Create(
        int sequence,
        Guid ingredientOid,
        IngredientType ingredientType,
        string ingredientName,
        double? concentration,
        double? ingredientBindConc,
        double? ingredientConc,
        double? ingredientDensity,
        double? formulationConcentration,
        double? formulationConcentration1,
        double? viscosity,
        double? solvConc,
        double? inkConc,
        VISCOSITY_UNIT? unit,
        EXPERTSYSTEM_RATING? expertRating,
        decimal? ingredientPrice,
        bool? isFixed,
        string colorPreview,
        string colorIndex,
        ColorGroup? ingredientColorGroup,
        double? inkPasteConc,
        string productCode,
        string lotNo,
        string comment,
        bool? fixFormulationConcentration,
        double? heavyInkAmount,
        double? pasteInkAmount,
        double? printReadyInkAmount,
        double? transientConcentrationFactor,
        double? volumetricContent
    );

    /// <summary>
    /// Two imported namespaces each supply an Ingredient type, so both are written fully qualified
    /// to keep these overloads apart and unambiguous.
    /// </summary>
    SolidRecipe Create(
        int sequence,
        Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient ingredient,
        FormulationParameters formulationParameters,
        double? concentration,
        double? formulationConcentration,
        double? formulationConcentration1,
        bool? isFixed,
        string comment,
        bool? fixFormulationConcentration
    );

    /// <summary>
    /// Combinatorics-ingredient overload. It adds the heavy, paste and print-ready ink amounts but
    /// takes no plain concentration or comment.
    /// </summary>
    SolidRecipe Create(
        int sequence,
        Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.Ingredient ingredient,
        double? formulationConcentration1,
        bool? isFixed,
        bool? fixFormulationConcentration,
        double? heavyInkAmount,
        double? pasteInkAmount,
        double? printReadyInkAmount);

    /// <summary>
    /// The single and list forms share the name Create; the list form takes an IList and returns a
    /// new List.
    /// </summary>
    SolidRecipe Create(SolidRecipe solidRecipe);

    List<SolidRecipe> Create(IList<SolidRecipe> solidRecipes);

    /// <summary>
    /// Takes AmountType here, not the AmountTypeEnum used by the sample and standard factories.
    /// </summary>
    SolidRecipe Create(JobRecipeIngredient jobRecipeIngredient, AmountType amountType);

    List<SolidRecipe> Create(IList<JobRecipeIngredient> jobRecipeIngredients, AmountType amountType);

    SolidRecipe CreateSolidRecipe();
}
