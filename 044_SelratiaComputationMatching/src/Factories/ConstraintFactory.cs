/*
 * Static helpers that build the scientific engine's constraint and relation DTOs from caller
 * values, holding no state, so they can be called in any order. Concentrations arrive as
 * percentages and are divided by 100 into fractions, while amounts pass through unscaled.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Factories
{
    public static class ConstraintFactory
    {
        /// <summary>
        /// Pairs one index with a ratio; a list of these can serve as the parents of
        /// GetIngredientRelation.
        /// </summary>
        public static ItemRatioDto GetIngredientRatio(
            int index,
            double ratio)
        {
            return new ItemRatioDto(index, ratio);
        }

        public static ItemRelationDto GetIngredientRelation(
            int index,
            List<ItemRatioDto> parents)
        {
            return new ItemRelationDto(index, parents);
        }

        public static ConstraintDto GetFixedIngredientAmountConstraint(int index, double amount)
        {
            return new ConstraintDto([index], new AbsoluteValueDto(amount));
        }

        /// <summary>
        /// Percent bounds become fractions, e.g. 5 and 20 become 0.05 and 0.20.
        /// </summary>
        public static ConstraintDto GetRelativeComponentBoundsConstraints(int index, double lowerConcentrationBound, double upperConcentrationBound)
        {
            return new ConstraintDto(
                [index],
                new RelativeRangeDto(lowerConcentrationBound / 100, upperConcentrationBound / 100, []));
        }

        /// <summary>
        /// One constraint spans every given index; lower and upper amounts are passed unscaled.
        /// </summary>
        public static ConstraintDto GetAbsoluteBoundsConstraints(int[] indices, double lowerAmountBound, double upperAmountBound)
        {
            return new ConstraintDto(indices, new AbsoluteRangeDto(lowerAmountBound, upperAmountBound));
        }

        public static ConstraintDto GetRelativeFixedComponentsConstraint(
            int index,
            double concentration)
        {
            // A concentration of 12.5 becomes a fixed relative value of 0.125.
            return new ConstraintDto([index], new RelativeValueDto(concentration / 100, Array.Empty<int>()));
        }

        /// <summary>
        /// Builds the same DTO shape as GetFixedIngredientAmountConstraint.
        /// </summary>
        public static ConstraintDto GetAbsoluteFixedComponentsConstraint(
            int index,
            double amount)
        {
            return new ConstraintDto([index], new AbsoluteValueDto(amount));
        }

        /// <summary>
        /// Same percent-to-fraction scaling as the component bounds, but one range covers the whole
        /// binder index set.
        /// </summary>
        public static ConstraintDto GetPigmentLoadRangeConstraints(int[] binderIndices, double lowerConcentrationBound,
            double upperConcentrationBound)
        {
            return new ConstraintDto(
                binderIndices,
                new RelativeRangeDto(lowerConcentrationBound / 100, upperConcentrationBound / 100, []));
        }

        public static ConstraintDto GetFixedPigmentLoadConstraints(int[] binderIndices, double concentration)
        {
            return new ConstraintDto(
                binderIndices,
                new RelativeValueDto(concentration / 100, Array.Empty<int>()));
        }

        /// <summary>
        /// Tags the indices with the Ingredients domain; the component variant below differs only
        /// in that tag.
        /// </summary>
        public static AbsoluteValueConstraintDto GetIngredientAbsoluteValueConstraint(int[] indices, double value)
        {
            return new AbsoluteValueConstraintDto(indices, new AbsoluteValueDto(value), ConstraintDomain.Ingredients);
        }
        public static AbsoluteValueConstraintDto GetComponentAbsoluteValueConstraint(int[] indices, double value)
        {
            return new AbsoluteValueConstraintDto(indices, new AbsoluteValueDto(value), ConstraintDomain.Components);
        }
    }
}
