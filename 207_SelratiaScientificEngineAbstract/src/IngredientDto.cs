using System;
using System.Collections.Generic;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// The data of an Ingredient (i.e. a formulation in Forest color)
    /// </summary>
    /// <param name="id">The id of this ingredient</param>
    /// <param name="component_concentrations">The component concentrations of the components in this ingredient</param>
    public record IngredientDto(Guid id,List<ComponentConcentrationDto> component_concentrations);
}
