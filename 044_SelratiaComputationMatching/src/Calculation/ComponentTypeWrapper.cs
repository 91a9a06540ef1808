/*
 * Maps an ingredient to the component type the scientific engine expects, based on its ingredient
 * type, colour group and effect type. Both public overloads end in one private switch, and the
 * indexed overload forces position 0 to Raw.
 */
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Computation.Matching.Calculation
{
    public class ComponentTypeWrapper
    {
        public static ComponentType GetComponentType(IReadOnlyCommonIngredient ingredient)
        {
            return GetComponentType(ingredient.IngredientType, ingredient.ColorGroup, (EffectType?)ingredient.Effect, ingredient.GetName());
        }

        /// <summary>
        /// Position 0 always counts as Raw, whatever type the ingredient has.
        /// </summary>
        public static ComponentType GetComponentType(IIngredientSet.IIngredient ingredient, int index) => 0 == index ? ComponentType.Raw : GetComponentType(ingredient.IngredientType, ingredient.ColorGroup, ingredient.Effect, ingredient.Name);

        /// <summary>
        /// Metallic needs a mica-based or non-mica effect; any other effect, null included, throws
        /// an exception that names the ingredient. Primary becomes white, black or colorant
        /// depending on its colour group, and every type not listed here becomes a colorant.
        /// </summary>
        private static ComponentType GetComponentType(IngredientType ingredientType, ColorGroup? colorGroup, EffectType? effectType, string name)
        {
            switch (ingredientType)
            {
                case IngredientType.Metallic:
                    switch (effectType)
                    {
                        case EffectType.MicaBased:
                            return ComponentType.PEARL;
                        case EffectType.NonMica:
                            return ComponentType.METALLIC;
                        default:
                            throw new ApplicationException("Invalid effect type for the ingredient: '" + name + "'.");
                    }

                case IngredientType.Raw:
                    return ComponentType.Raw;
                case IngredientType.Primary:
                    switch ((ColorGroup?)colorGroup)
                    {
                        case ColorGroup.White:
                            return ComponentType.WHITE;
                        case ColorGroup.Black:
                            return ComponentType.BLACK;
                        default:
                            return ComponentType.COLORANT;
                    }

                case IngredientType.Formula:
                    // Formulas are real globals (not solids)
                    return ComponentType.Formula;

                default:
                    return ComponentType.COLORANT;
            }
        }
    }
}
