using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Represents the constraint definition for a recipe of different VOCs to prediction. 
    /// Recipe constraints define an n-n relationship among components (input vectors) and 
    /// ingredients (usually), target properties (vectors to be predicted). A constraint 
    /// specifies the bounds for each component/ingredient. Note that a relationship specifies 
    /// that the items in the recipe with different indexes may be in a certain ratio, but
    /// the sum of items in every ratio must equal 1. A relationship might warn that the 
    /// predictor attaches some item at a certain concentration point to a list of items
    /// in some ratio. 
    /// </summary>
    /// <since>1.2.0</since>
    /// <param name="component_constraints">The constraints for the vocs in the recipe.</param>
    /// <param name="ingredient_constraints">The constraints for the ingredients in the recipe.</param>
    /// <param name="component_relations">he relations for the vocs in the recipe.</param>
    /// <param name="ingredient_relations">The relations for the ingredients in the recipe.</param>
    public record RecipeConstraintsDto(
       List<ConstraintDto> component_constraints,
        List<ConstraintDto> ingredient_constraints,
        List<ItemRelationDto> component_relations,
        List<ItemRelationDto> ingredient_relations
   ) {}
}
