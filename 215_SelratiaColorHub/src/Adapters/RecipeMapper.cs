/*
 * Converts colour recipes between the incoming import DTO, the domain PoolRecipe and several
 * outgoing POS and API DTOs. On the way in, FromColibriRecipeDto is turned into a PoolRecipe by
 * per-part mappers and stamped with the current UTC time. On the way out, most methods go through
 * MapPoolRecipeToDto, which builds lookup tables keyed by ingredient Id so that each component can
 * be given its ingredient's SKU, name and preview RGB. The production mapping starts from that
 * result and adds shade, product, collection and a Lab coordinate. Every method is static and
 * keeps no state, so calls can come in any order.
 */
using System.ComponentModel;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Tuples;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selratia.Compute.Abstractions;


namespace Selratia.ColorHub.Adapters
{
    public static class RecipeMapper
    {
        /// <summary>
        /// Thin wrapper that passes the recipe as its PoolRecipe base. The caller supplies the
        /// ingredient list separately, even though the recipe carries its own Ingredients.
        /// </summary>
        public static PosRecipeDto MapPoolRecipeWithIngredientsToDto(PoolRecipeWithIngredients poolRecipe, IList<Ingredient> ingredients, string? skuOverride)
        {
            return MapPoolRecipeToDto(poolRecipe, ingredients, skuOverride);
        }

        
        public static PosRecipeDto MapPoolRecipeToDto(PoolRecipe poolRecipe, IList<Ingredient> ingredients, string? skuOverride)
        {
            // Only the recipe is checked here. A null ingredients list fails later, in
            // ToDictionary.
            Selratia.Framework.Architecture.Check.ArgumentNullCheck(poolRecipe, nameof(poolRecipe), nameof(MapPoolRecipeToDto));

            // Three parallel lookups keyed by ingredient Id. ToDictionary throws ArgumentException
            // when two ingredients share an Id, so the list must be unique by Id.
            Dictionary<Guid, string> oidToSkuMap = ingredients.ToDictionary(i => i.Id, i => i.Sku);
            Dictionary<Guid, string> oidToNameMap = ingredients.ToDictionary(i => i.Id, i => i.Name);
            Dictionary<Guid, Rgb> oidToRgbMap = ingredients.ToDictionary(i => i.Id, i => i.PreviewRgb);
            
            // The DTO's SKU is the override that was passed in, not poolRecipe.Sku. Components are
            // sorted by ascending Sequence, so stored sequences 3, 1, 2 come out in the order 1,
            // 2, 3.
            return new PosRecipeDto
            (
                skuOverride,
                (from i in poolRecipe.Components
                        orderby i.Sequence
                        select RecipeComponentMapper.Map(i, oidToSkuMap, oidToNameMap, oidToRgbMap)).ToArray(),
                poolRecipe.SourceName,
                poolRecipe.Contrast,
                poolRecipe.Opacity,
                poolRecipe.Id,
                poolRecipe.SourceSequence,
                (from i in poolRecipe.Properties select new PosRecipePropertyDto(i.PropertyTypeId, i.Value)).ToArray(),
                poolRecipe.SourceId);
        }

        public static PosRecipeDto MapWithProperties(PoolRecipeWithIngredients poolRecipe, string? skuOverride)
        {
            // The component lookups are built from the recipe's own Ingredients rather than from a
            // caller-supplied list.
            PosRecipeDto result = MapPoolRecipeToDto(poolRecipe, poolRecipe.Ingredients, skuOverride);
            // Properties is replaced with a new array projected from the same recipe's properties.
            result.Properties = poolRecipe.Properties.Select(p => new PosRecipePropertyDto(p.PropertyTypeId, p.Value)).ToArray();

            return result;
        }

        /// <summary>
        /// The list is built eagerly. The first recipe that fails throws RecipeCreationException
        /// from the single-recipe Map and stops the whole list.
        /// </summary>
        public static List<PoolRecipe> Map(IEnumerable<FromColibriRecipeDto> fromSelratiaRecipes, IngredientMap ingredientMap)
        {
            return fromSelratiaRecipes.Select(r => Map(r, ingredientMap)).ToList();
        }

        public static List<PosRecipeDto> Map(this IEnumerable<PoolRecipeWithIngredients> fromSelratiaRecipes, IngredientMap ingredientMap)
        {
            // Each recipe uses its own Sku as the override. Lookups come from ingredientMap, not
            // from the recipe's Ingredients, and GetIngredients is called once per recipe.
            return fromSelratiaRecipes.Select(r => MapPoolRecipeToDto(r, ingredientMap.GetIngredients(), r.Sku)).ToList();
        }

        public static List<PosRecipeDto> Map(this IEnumerable<PoolRecipe> fromSelratiaRecipes, IngredientMap ingredientMap)
        {
            return fromSelratiaRecipes.Select(r => MapPoolRecipeToDto(r, ingredientMap.GetIngredients(), r.Sku)).ToList();
        }

        public static PoolRecipe Map(FromColibriRecipeDto fromSelratiaRecipe, IngredientMap ingredientMap)
        {
            // Any failure inside the sub-mappers, such as an unknown quality value, is rethrown
            // below as RecipeCreationException. It carries the recipe's name and SKU, with the
            // original exception as the inner one.
            try {
                Selratia.Framework.Architecture.Check.ArgumentNullCheck(fromSelratiaRecipe, nameof(fromSelratiaRecipe), nameof(Map));

                // One timestamp is taken, so the creation and modification dates of a newly
                // imported recipe are identical.
                DateTime date = DateTime.UtcNow;

                return new PoolRecipe(
                    fromSelratiaRecipe.SourceId,
                    fromSelratiaRecipe.SourceName,
                    fromSelratiaRecipe.SourceSequence,
                    fromSelratiaRecipe.Opacity,
                    fromSelratiaRecipe.Thickness,
                    fromSelratiaRecipe.SpectralData,
                    UnitEnumMapper.DtoToUnitEnum(fromSelratiaRecipe.Unit),
                    fromSelratiaRecipe.ColorCoordinates.Select(RecipeColorCoordinateMapper.Map).ToList(),
                    fromSelratiaRecipe.Components.Select(c => RecipeComponentMapper.Map(c, ingredientMap)).ToList(),
                    fromSelratiaRecipe.Properties.Select(PropertyMapper.Map).ToList(),
                    RgbMapper.Map(fromSelratiaRecipe.Rgb),
                    RecipeQualityMapper.MapToRecipeQuality(fromSelratiaRecipe.RecipeQuality),
                    MeasurementGeometryMapper.Map(fromSelratiaRecipe.MeasurementGeometry),
                    date,
                    date,
                    fromSelratiaRecipe.Sku,
                    fromSelratiaRecipe.Contrast,
                    fromSelratiaRecipe.SampleSourceId,
                    fromSelratiaRecipe.BandpassCorrected.ConvertToDomain());
            }catch(Exception e)
            {
                throw new RecipeCreationException(fromSelratiaRecipe.SourceName, fromSelratiaRecipe.Sku, e);
            }
        }

        /// <summary>
        /// Fills only the three identifying fields. Every other member keeps the default that
        /// PoolRecipe's parameterless construction gives it.
        /// </summary>
        public static PoolRecipe MapToLightweight(FromColibriRecipeDto dto)
        {
            return new PoolRecipe
            {
                SourceId = dto.SourceId,
                SourceName = dto.SourceName,
                SourceSequence = dto.SourceSequence
            };
        }
        /// <summary>
        /// Built straight from the incoming DTO, so no ingredient map or domain recipe is needed.
        /// </summary>
        public static PosRecipeDto MapToPreviewDto(FromColibriRecipeDto dto)
        {
            return new PosRecipeDto
            {
                Sku = dto.Sku,
                SourceName = dto.SourceName,
                SourceId = dto.SourceId,
                SequenceNumber = dto.SourceSequence,
                Contrast = dto.Contrast,
                Opacity = dto.Opacity,
                RecipeId = Guid.Empty, // Preview-only DTO
                Properties = dto.Properties.Select(property => new PosRecipePropertyDto(
                    property.PropertyTypeId,
                    property.Value
                )).ToList(),
                RecipeComponents = new List<PosRecipeComponentDto>() // Preview-only DTO
            };
        }


        public static PosProductionRecipeDto MapProductionRecipeDto(this PoolRecipeWithIngredientsAndProductCollectionShade poolRecipe, Color shadeColor, String skuOverride,IlluminantObserverEnum defaultIllObs)
        {
            // The intermediate DTO is used only for its ordered components and properties; the
            // other production fields, apart from the SKU override, are read straight from the pool recipe.
            PosRecipeDto poScaleRecipeDto = MapPoolRecipeToDto(poolRecipe, poolRecipe.Ingredients, skuOverride);
            // Properties is re-projected from the pool recipe, replacing the array the
            // intermediate DTO was built with.
            poScaleRecipeDto.Properties =
                poolRecipe.Properties.Select(
                        p => new PosRecipePropertyDto(p.PropertyTypeId, p.Value)).
                    ToArray();

            // A single colour DTO is shared by the shade's color field and by the top-level
            // shadeColor.
            Selratia.ColorHub.Abstractions.Dtos.ColorDto colorDto = ColorMapper.Map(shadeColor);

            // Every shade field is read from poolRecipe.Shade except sourceId, which comes from
            // the shadeColor argument.
            PosShadeDto shadeDto = new(
                id: poolRecipe.Shade.Id,
                name: poolRecipe.Shade.Name,
                rgb: new PosRgbDto(
                    poolRecipe.Shade.PreviewRgb.R,
                    poolRecipe.Shade.PreviewRgb.G,
                    poolRecipe.Shade.PreviewRgb.B
                ),
                sku: poolRecipe.Shade.Sku,
                colorId: poolRecipe.Shade.ColorId,
                modificationDate: poolRecipe.Shade.ModificationDate,
                description: poolRecipe.Shade.Description,
                properties: poolRecipe.Shade.CustomProperties.ToList(),
                collectionId: poolRecipe.Shade.CollectionId,
                brandItemId: poolRecipe.Shade.BrandItemId,
                color: colorDto,
                sourceId: shadeColor.SourceId,
                tolerances: poolRecipe.Shade.Tolerances,
                offsetL: poolRecipe.Shade.OffsetL,
                offsetA: poolRecipe.Shade.OffsetA,
                offsetB: poolRecipe.Shade.OffsetB,
                offsetGloss: poolRecipe.Shade.OffsetGloss
            );

            PosProductDto productDto = ProductMapper.Map(poolRecipe.Product);

            // Takes the recipe's coordinate for the requested illuminant/observer and casts it to
            // CieLabCoordinate before converting it to a DTO.
            ColorCoordinateDto coordinate = ColorCoordinateMapper.ToCoordinateDto((CieLabCoordinate)poolRecipe.GetColorCoordinateForIlluminantObserver(defaultIllObs));

            return new PosProductionRecipeDto
            (
                sku: skuOverride,
                recipeComponents: poScaleRecipeDto.RecipeComponents.ToArray(),
                sourceName: poolRecipe.SourceName,
                contrast: poolRecipe.Contrast,
                opacity: poolRecipe.Opacity,
                recipeId: poolRecipe.Id,
                sequenceNumber: poolRecipe.SourceSequence,
                properties: poScaleRecipeDto.Properties.ToArray(),
                product: productDto,
                collectionName: poolRecipe.Collection.Name,
                shade: shadeDto,
                colorCoordinates: coordinate,
                thickness: poolRecipe.Thickness,
                deltaE: poolRecipe.DeltaE,
                spectralData: poolRecipe.SpectralData,
                creationDate: poolRecipe.CreationDate,
                shadeColor: colorDto,
                sourceId: poolRecipe.SourceId
            );
        }

        public static PosProductionRecipeSearchDto MapProductionRecipeSearchDto(PoolRecipe recipe)
        {
            return new PosProductionRecipeSearchDto(recipe.Id, recipe.SourceName, recipe.Sku);
        }
        
        
        /// <summary>
        /// Lookups come from the recipe's own Ingredients. Unlike MapPoolRecipeToDto, components
        /// keep their stored order and are not sorted by Sequence. Unit, quality and geometry are
        /// sent as enum names through ToString.
        /// </summary>
        public static PoolRecipeWithIngredientsDto ToPoolRecipeWithIngredientsDto(
            PoolRecipeWithIngredients recipe)
        {
            Dictionary<Guid, string> oidToSkuMap = recipe.Ingredients.ToDictionary(i => i.Id, i => i.Sku);
            Dictionary<Guid, string> oidToNameMap = recipe.Ingredients.ToDictionary(i => i.Id, i => i.Name);
            Dictionary<Guid, Rgb> oidToRgbMap = recipe.Ingredients.ToDictionary(i => i.Id, i => i.PreviewRgb);
            return new PoolRecipeWithIngredientsDto(
                recipe.Id,
                recipe.SourceId,
                recipe.SampleSourceId,
                recipe.SourceName,
                recipe.Sku,
                recipe.SourceSequence,
                recipe.Opacity,
                recipe.Contrast,
                recipe.Thickness,
                recipe.SpectralData,
                recipe.Unit.ToString(),
                recipe.Quality.ToString(),
                recipe.MeasGeometryTypeEnum.ToString(),
                new PosRgbDto(recipe.PreviewRgb.R, recipe.PreviewRgb.G, recipe.PreviewRgb.B),
                recipe.CreationDate,
                recipe.ModificationDate,
                recipe.InsertionDate,
                recipe.Coordinates.Select(RecipeColorCoordinateMapper.ToCoordinateDto).ToList(),
                recipe.Components.Select(rc => RecipeComponentMapper.Map(rc, oidToSkuMap, oidToNameMap, oidToRgbMap)).ToList(),
                recipe.Properties.Select(PropertyMapper.ToDto).ToList(),
                recipe.Ingredients.Select(IngredientMapper.Map).ToList());
        }

        public static PoolRecipeWithIngredientsAndDeltaNeedsUpdateDto MapToPoolRecipeWithIngredientsAndDeltaNeedsUpdateDto(PoolRecipeWithIngredientsAndDeltaNeedsUpdate recipe)
        {
            // A null SourceName becomes an empty string. Coordinates, components, properties and
            // ingredients are copied into new lists, but their items are passed through without
            // being mapped.
            return new PoolRecipeWithIngredientsAndDeltaNeedsUpdateDto(
                id: recipe.Id, 
                sourceId: recipe.SourceId, 
                sourceName: recipe.SourceName ?? "", 
                sourceSequence: recipe.SourceSequence, 
                opacity: recipe.Opacity, 
                thickness: recipe.Thickness, 
                spectalData: recipe.SpectralData, 
                coordinates: recipe.Coordinates.ToList(), 
                components: recipe.Components.ToList(), 
                properties: recipe.Properties.ToList(), 
                previewRgb: recipe.PreviewRgb.ToRgbDto(), 
                quality: recipe.Quality, 
                measurementGeometryEnum: recipe.MeasGeometryTypeEnum, 
                ingredients: recipe.Ingredients.ToList(),
                deltaE: recipe.DeltaE, 
                deltaE2000: recipe.DeltaE2000, 
                deltaECmc: recipe.DeltaECmc, 
                needsUpdate: recipe.NeedsUpdate, 
                creationDate: recipe.CreationDate, 
                modificationDate: recipe.ModificationDate, 
                sku: recipe.Sku, 
                contrast: recipe.Contrast, 
                sampleSourceId: recipe.SampleSourceId
            );
        }

    }
}
