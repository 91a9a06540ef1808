/*
 * Extends PoolRecipeWithIngredients with one mutable flag, HasDifferentProperties; every other
 * constructor argument goes to the base constructor unchanged. CreateRecipesResult keeps objects
 * of this type in its AlreadyExistingRecipes list.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.RecipeAggregate
{
    public class DuplicatePoolRecipeWithIngredients : PoolRecipeWithIngredients
    {
        /// <summary>
        /// Takes the base's arguments plus hasDifferentProperties, which sits between ingredients
        /// and creationDate in this list but is not passed on, so callers follow this parameter
        /// order rather than the base's.
        /// </summary>
        public DuplicatePoolRecipeWithIngredients(
            Guid id,
            Guid sourceId,
            string sourceName,
            int sourceSequence,
            double? opacity,
            double thickness,
            double[] spectralData,
            UnitEnum unit,
            IList<RecipeColorCoordinate> coordinates, 
            IList<RecipeComponent> components,
            IList<RecipeProperty> properties,
            Rgb previewRgb,
            RecipeQualityEnum qualityEnum,
            MeasurementGeometryEnum measGeometryTypeEnum,
            IList<Ingredient> ingredients,
            bool hasDifferentProperties,
            DateTime creationDate,
            DateTime modificationDate,
            string sku,
            double? contrast,
            Guid sampleSourceId,
            HubBandpassCorrectedState? bandpassCorrected
            ) : 
            base(id, sourceId,sourceName, sourceSequence, opacity, thickness, spectralData, unit, coordinates, components, 
                properties, previewRgb, qualityEnum, measGeometryTypeEnum, ingredients, creationDate, modificationDate,sku, contrast, sampleSourceId, bandpassCorrected)
        {
            HasDifferentProperties = hasDifferentProperties;
        }

        /// <summary>
        /// Has a public setter, so the flag can change after construction.
        /// </summary>
        public bool HasDifferentProperties { get; set; }












    }
}
