using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// The definition of a combination of components for an ingredient, as well as the ingredients
    /// </summary>
    /// <param name="model">The chosen model which will be used for the calculation</param>
    /// <param name="format">In case of weight ratios of pigments, the format defines the format. This value depends on the format chosen in Forest Color, but, typically, the highest value is used to achieve maximum precision.</param>
    /// <param name="components">The components of an ingredient</param>
    /// <param name="component_unit">The unit of the concentrations in this set of ingredients.</param>
    /// <param name="ingredient_unit">The unit of measurement of the ingredient amounts of these ingredient.</param>
    /// <param name="densities">The densities of all components</param>
    /// <param name="ingredients">The set of ingredients for this ingredient class</param>
    public record IngredientSetDto(PredictionModel model, int format, List<ComponentDto> components, Unit component_unit, Unit ingredient_unit, double[] densities, List<IngredientDto> ingredients)
    {
        /// <summary>
        /// With excludeSolvent the constraint applies to components rather than ingredients,
        /// counting every component whose type is not SOLVENT.
        /// </summary>
        public AbsoluteValueConstraintDto GetAbsoluteValueConstraint(double amount, bool excludeSolvent)
        {
            if (!excludeSolvent)
            {
                return GetAbsoluteValueIngredientConstraint(amount, (_) => true);
            }
            else
            {
                return GetAbsoluteValueComponentConstraint(amount, (c) => c.config.component_type != ComponentType.SOLVENT);
            }                
        }

        public AbsoluteValueConstraintDto GetAbsoluteValueIngredientConstraint(double amount, Predicate<IngredientDto> isIngredientIncluded)
        {
            // Keeps the positions of the included ingredients in list order; the -1 marker is only
            // a filter value and never reaches the result.
            return new AbsoluteValueConstraintDto(
                ingredients.Select((x, index) => isIngredientIncluded(x) ? index : -1)
                    .Where((index) => index != -1).ToArray(),
                new AbsoluteValueDto(amount), ConstraintDomain.Ingredients);
        }

        public AbsoluteValueConstraintDto GetAbsoluteValueComponentConstraint(double amount, Predicate<ComponentDto> isComponentIncluded)
        {
            return new AbsoluteValueConstraintDto(
                components.Select((x, index) => isComponentIncluded(x) ? index : -1)
                    .Where((index) => index != -1).ToArray(),
                new AbsoluteValueDto(amount), ConstraintDomain.Components);
        }

        public double[] ToComponentConcentrationArray(List<PredictedComponentConcentrationDto> componentConcentrations)
        {
            // Throws if two components share a guid, or if an input id is not among the
            // components.
            var mapping = components.Select((c, index) => (c.config.guid, index)).ToDictionary(c => c.guid, c => c.index);
            // Components with no supplied concentration stay at zero; a repeated id keeps its last
            // value.
            var concentration = new double[components.Count];
            foreach (var (id, value) in componentConcentrations)
            {
                concentration[mapping[id]] = value;
            }

            return concentration;
        }
 
        public double[] ToIngredientAmountArray(List<IngredientAmountDto> ingredientAmounts)
        {
            // Each ingredient id must be unique and every supplied id must exist in the set, or
            // the dictionary lookup throws.
            var mapping = ingredients.Select((c, index) => (c.id, index)).ToDictionary(c => c.id, c => c.index);
            var amounts = new double[ingredients.Count];
            foreach (var (id, amount) in ingredientAmounts)
            {
                amounts[mapping[id]] = amount;
            }

            return amounts;
        }

        /// <summary>
        /// Sums amount times concentration into each component slot, e.g. amounts 2 and 3 with
        /// concentrations 0.5 and 0.1 for one component give 1.3.
        /// </summary>
        public double[] ToComponentAmountArray(List<IngredientAmountDto> ingredientAmounts)
        {
            var ingredientAmountsAsArray = ToIngredientAmountArray(ingredientAmounts);
            var componentAmounts = new double[components.Count];
            // Zip pairs each ingredient with its amount by position, which is why
            // ToIngredientAmountArray produces one entry per ingredient in list order.
            foreach (var (ingredient, amount) in ingredients.Zip(ingredientAmountsAsArray))
            {
                foreach (var componentConcentration in ingredient.component_concentrations)
                {
                    // Each concentration's index must be a valid position in components, or this
                    // throws.
                    componentAmounts[componentConcentration.index] += amount * componentConcentration.concentration;
                }
            }

            return componentAmounts;
        }
    }
        
    /// <summary>
    /// The concentration of an ink component
    /// </summary>
    /// <param name="component_id">The ID of the component the concentration belongs to</param>
    /// <param name="concentration">The concentration of the ink component</param>
    public record InkComponentConcentrationDto(Guid component_id, double concentration);
}
