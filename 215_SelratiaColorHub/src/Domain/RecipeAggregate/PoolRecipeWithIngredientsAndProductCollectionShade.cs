/*
 * Extends a pool recipe with the product, collection and shade it was matched against, and the
 * colour difference to that shade. Every recipe argument goes to the PoolRecipeWithIngredients
 * base unchanged. The last four values are kept here.
 */
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.CanAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.RecipeAggregate
{
    public class PoolRecipeWithIngredientsAndProductCollectionShade : PoolRecipeWithIngredients
    {
        /// <summary>
        /// The ingredients are spread into a new collection with [.. ingredients] before reaching
        /// the base, so the base gets its own collection rather than the caller's list. Nullable
        /// values such as opacity, sku, contrast and bandpassCorrected are forwarded as given.
        /// </summary>
        public PoolRecipeWithIngredientsAndProductCollectionShade(Guid id,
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
            MeasurementGeometryEnum measurementGeometry,
            IList<Ingredient> ingredients,
            DateTime creationDate,
            DateTime modificationDate,
            string? sku,
            double? contrast,
            Guid sampleSourceId,
            Product product,
            Collection collection, 
            ShadeRgbDto shade,
            double deltaE,
            HubBandpassCorrectedState? bandpassCorrected) : base(id, sourceId, sourceName, sourceSequence, opacity, thickness, spectralData, unit, coordinates, components, properties, previewRgb, qualityEnum, measurementGeometry, [.. ingredients], creationDate, modificationDate, sku, contrast, sampleSourceId, bandpassCorrected)
        {
            Product = product;
            Collection = collection;
            Shade = shade;
            // DeltaE is stored as supplied. Nothing here computes it from the recipe or the shade.
            DeltaE = deltaE;
        }

        public Product Product { get; set; }
        public Collection Collection { get; set; }
        public ShadeRgbDto Shade { get; set; }
        public double DeltaE { get; set; }
    }
}
