/*
 * Declares how Ingredient entities are built: Copy from an IReadOnlyIngredient, two long
 * CreateIngredient overloads, and parameterless methods for an empty ingredient, a solvent, a
 * technical binder and CreateIngredient_of_ColorantSetAggregate. Unlike most factories here it
 * does not extend IEntityFactoryBase.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IIngredientFactory
    {
        Ingredient Copy(IReadOnlyIngredient ingredient);

        /// <summary>
        /// Nearly every scalar is nullable, so density, concentrations, limits, price, flags and
        /// dates may be left unset; related data comes in as lists of optical data, calibration
        /// Samples, viscosities and expert-key links.
        /// </summary>
        Ingredient CreateIngredient(
        Guid ingredientOid,
        IngredientType ingredientType,
        string name,
        string productCode,
        string tradeName,
        double? density,
        double? bindConc,
        double? conc,
        double? inkPasteConc,
        decimal? globalPrice,
        string colorIndex,
        string displayColorOverWhiteBlack,
        ColorGroup? colorGroup,
        double? minConc,
        double? maxConc,
        string memo,
        string lotNo,
        int? translationCode,
        double? titer,
        int? effect,
        bool? special,
        bool? isConcCorr,
        DateTime? creationDate,
        DateTime? modificationDate,
        bool? isTransparent,
        bool? approved,
        string aliasName,
        double? strength,
        List<OpticalData> opticalDataList,
        List<Sample> calibrationSamples,
        List<Viscosity> viscosityList,
        List<Ingredient_ExpertKey> ingredientExpertKeys);

        /// <summary>
        /// Same list as the overload above without ingredientOid, so the caller supplies no Guid
        /// for the new ingredient.
        /// </summary>
        Ingredient CreateIngredient(IngredientType ingredientType,
        string name,
        string productCode,
        string tradeName,
        double? density,
        double? bindConc,
        double? conc,
        double? inkPasteConc,
        decimal? globalPrice,
        string colorIndex,
        string displayColorOverWhiteBlack,
        ColorGroup? colorGroup,
        double? minConc,
        double? maxConc,
        string memo,
        string lotNo,
        int? translationCode,
        double? titer,
        int? effect,
        bool? special,
        bool? isConcCorr,
        DateTime? creationDate,
        DateTime? modificationDate,
        bool? isTransparent,
        bool? approved,
        string aliasName,
        double? strength,
        List<OpticalData> opticalDataList,
        List<Sample> calibrationSamples,
        List<Viscosity> viscosityList,
        List<Ingredient_ExpertKey> ingredientExpertKeys);
        Ingredient CreateEmptyIngredient();
        /// <summary>
        /// Solvent and technical binder take no arguments here, unlike the combinatorics-parameters
        /// counterparts that need a group and amounts.
        /// </summary>
        Ingredient CreateSolvent();
        Ingredient CreateTechnicalBinder();


        Ingredient CreateIngredient_of_ColorantSetAggregate();
    }
}
