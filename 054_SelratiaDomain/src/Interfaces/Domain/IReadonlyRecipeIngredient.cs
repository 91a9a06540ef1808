using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System;

namespace Selratia.Domain.Interfaces.Domain;

/// <summary>
/// Interface denoting what any <see cref="IntegratedRead"/>
/// Is not respected
/// - <see cref="IReadonlyRecipeIngredient"/>
/// - <see cref="IReadonlySolidRecipe"/>
/// </summary>
public interface IReadonlyRecipeIngredient: ISlimReadonlySolidRecipe
{
    /// <summary>
    /// <see cref="SolidRecipe"/>
    /// </summary>
    /// <returns>Sequence number of this ingredient</returns>
    int GetSequence();

    /// <summary>
    /// The OrDefault getters return a default when the stored value is missing, so a zero may mean
    /// unset.
    /// </summary>
    double GetViscosityOrDefault();

    double GetHeavyInkViscosityOrDefault();


    /// <summary>
    /// From the samples domain.
    /// Basically
    /// If <see cref="Add1"/> is a volume, it will be set to <see cref="ML"/> (1) then the <see cref="Density"/> is ignored. 
    /// </summary>
    VISCOSITY_UNIT GetViscosityUnitOrDefault();

    double GetSolvConcOrDefault();

    double GetInkConcOrDefault();

    double GetInkPasteConcOrDefault();

    double GetInkTechBinderConcOrDefault();

    double GetIngredientDensityOrDefault();

    double GetConcentrationFactorOrDefault();

    /// <summary>
    /// Concentrations and density feed ink calculations; keep them in the same units across
    /// ingredients.
    /// </summary>
    double GetIngredientConcOrDefault();

    double GetIngredientBindConcOrDefault();

    IngredientType GetIngredientType();

    ColorGroup GetIngredientColorGroup();

    /// <summary>
    /// Oid of this recipe entry, distinct from IngredientOid.
    /// </summary>
    Guid Oid { get; }

    bool GetIsFixedOrDefault();

    /// <summary>
    /// Fixed ingredients and fixed concentrations are held constant while a formulation is
    /// adjusted.
    /// </summary>
    bool GetFixFormulationConcentration();

    /// <summary>
    /// LOT number of the ingredient.
    /// </summary>
    string GetLotNo();

    string GetComment();

    /// <summary>
    /// The only setter on this read-only view.
    /// </summary>
    void SetComment(string newComment);

    string GetColorPreview();

    /// <summary>
    ///     We are trying to move away from having two properties to represent mass and volume i.e
    ///     <see cref="IReadonlySolidRecipe.GetContent(bool)" />
    ///     <see cref="IReadonlySolidRecipe.GetAddition(AmountTypeEnum)" />
    ///     This method simply makes <see cref="Solid" /> more palatable!
    /// </summary>
    double GetAmount(AmountTypeEnum amountType);
}
