using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Domain
{
    /// <summary>
    /// Interface denoting what any <see cref="IntegratedRead"/>
    /// Is required to respect
    /// - <see cref="IRecipeIngredient"/>
    /// - <see cref="ISolidRecipe"/>
    /// </summary>
    public interface IRecipeIngredient : IReadonlyRecipeIngredient
    {

        void SetInkPasteConc(double val);
        void SetInkTechBinderConc(double val);

        /// <summary>
        /// Leaves an existing concentration factor unchanged.
        /// </summary>
        void SetDefaultConcentrationFactorIfIsNull();

        void SetIsFixed(bool newIsFixed);

        void SetFixFormulationConcentration(bool newFixFormulationConcentration);

        /// <summary>
        /// See <see cref="IReadonlyRecipeIngredient.GetSequence"/>
        /// </summary>
        /// <param name="newSequence"></param>
        void SetSequence(int newSequence);

        /// <summary>
        /// Amount set in the chosen mass or volume type.
        /// </summary>
        void SetAmount(double val, AmountTypeEnum amountType);
    }


}
