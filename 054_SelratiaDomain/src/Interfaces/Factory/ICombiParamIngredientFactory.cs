/*
 * Declares how Ingredient entities of the combinatorics-parameters blob are built, each tied to an
 * IngredientGroup given as an object or by int id. Overloads build one from an existing
 * Ingredient, a SolidRecipe, a colorant-set Ingredient, or a full list of limits, flags,
 * concentrations and amounts. Dedicated methods build a solvent and a technical binder from
 * amounts alone, and CreateEmpty takes no arguments.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICombiParamIngredientFactory : IEntityFactoryBase<Ingredient>
    {
        Ingredient Create(Ingredient combiParamIngredient);
        /// <summary>
        /// Solvent and technical binder take identical parameters, a group plus five doubles, so
        /// the caller chooses the kind by method name rather than by an IngredientType argument.
        /// </summary>
        Ingredient CreateSolvent(IngredientGroup ingredientGroup,
            double concentration,
            double formulationConcentration,
            double heavyInkAmount,
            double pasteInkAmount,
            double printReadyInkAmount);
        Ingredient CreateTechnicalBinder(IngredientGroup ingredientGroup,
            double concentration,
            double formulationConcentration,
            double heavyInkAmount,
            double pasteInkAmount,
            double printReadyInkAmount);

        /// <summary>
        /// These two overloads differ only in their source; the colorant-set Ingredient is named by
        /// full namespace to keep it apart from this blob's Ingredient type.
        /// </summary>
        Ingredient Create(IngredientGroup ingredientGroup, SolidRecipe solidRecipe, int sequence);
        Ingredient Create(IngredientGroup ingredientGroup, Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient ingredient, int sequence);

        /// <summary>
        /// Carries a concentration range as lowConcLimit and upperConcLimit, three separate pot
        /// flags, and a fix flag paired with fixConc; price alone is decimal, all amounts and
        /// concentrations are doubles.
        /// </summary>
        Ingredient Create(IngredientGroup ingredientGroup,
            Guid ingredientOid,
            IngredientType ingredientType,
            string ingredientName,
            ColorGroup ingredientColorGroup,
            string colorPreview,
            decimal price,
            bool inCalculation,
            bool mandatory,
            double lowConcLimit,
            double upperConcLimit,
            bool  pot1,bool pot2,bool pot3,
            bool fix,
            double fixConc,
            double inStockAmount,
            double pasteConcentration,
            double formulationConcentration,
            double density,
            double heavyInkAmount,
            double pasteInkAmount,
            int sequence,
            double prInkAmount,
            bool useLeftoverAsColorant,
            bool fixFormulationConcentration);

        /// <summary>
        /// Same parameter list as the overload above, except that the group is given by its int id.
        /// </summary>
        Ingredient Create(int ingredientGroupId,
            Guid ingredientOid,
            IngredientType ingredientType,
            string ingredientName,
            ColorGroup ingredientColorGroup,
            string colorPreview,
            decimal price,
            bool inCalculation,
            bool mandatory,
            double lowConcLimit,
            double upperConcLimit,
            bool pot1, bool pot2, bool pot3,
            bool fix,
            double fixConc,
            double inStockAmount,
            double pasteConcentration,
            double formulationConcentration,
            double density,
            double heavyInkAmount,
            double pasteInkAmount,
            int sequence,
            double prInkAmount,
            bool useLeftoverAsColorant,
            bool fixFormulationConcentration);

        Ingredient CreateEmpty();
    }
}
