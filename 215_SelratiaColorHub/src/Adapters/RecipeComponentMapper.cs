/*
 * Builds POS component DTOs from recipe components by looking up SKU, name and preview colour per
 * ingredient id in three caller-supplied dictionaries. In the other direction, it turns an
 * imported component into a domain component by resolving the ingredient's source id to a hub
 * ingredient id through an ingredient map.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Tuples;
using Selratia.Framework.Architecture;

namespace Selratia.ColorHub.Adapters;

public static class RecipeComponentMapper
{
    public static PosRecipeComponentDto Map(RecipeComponent recipeComponent,
        Dictionary<Guid, string> oidToSkuMap,
        Dictionary<Guid, string> oidToNameMap,
        Dictionary<Guid, Domain.ColorAggregate.Rgb> oidToRgbMap)
    {
        // All four arguments are checked before any lookup, so a null dictionary fails here rather
        // than at TryGetValue.
        Check.ArgumentNullCheck(recipeComponent, nameof(recipeComponent), nameof(Map));
        Check.ArgumentNullCheck(oidToSkuMap, nameof(oidToSkuMap), nameof(Map));
        Check.ArgumentNullCheck(oidToNameMap, nameof(oidToNameMap), nameof(Map));
        Check.ArgumentNullCheck(oidToRgbMap, nameof(oidToRgbMap), nameof(Map));

        // All three lookups use the ingredient id, not the component id. The first missing entry
        // throws a plain Exception, so when an ingredient is absent from every map, only the SKU
        // error is reported.
        if (!oidToSkuMap.TryGetValue(recipeComponent.IngredientId, out var sku))
            throw new Exception($"Could not find SKU for ingredient OID '{recipeComponent.IngredientId}'.");

        if (!oidToNameMap.TryGetValue(recipeComponent.IngredientId, out var name))
            throw new Exception($"Could not find name for ingredient OID '{recipeComponent.IngredientId}'.");

        if (!oidToRgbMap.TryGetValue(recipeComponent.IngredientId, out var color))
            throw new Exception($"Could not find ingredient color preview for ingredient OID '{recipeComponent.IngredientId}'.");

        PosRgbDto rgbDto = RgbMapper.ToRgbDto(color);

        return new PosRecipeComponentDto(
            sku,
            recipeComponent.Amount,
            name,
            recipeComponent.Id,
            recipeComponent.IngredientId,
            rgbDto,
            recipeComponent.Sequence);
    }

    public static RecipeComponent Map(FromColibriRecipeComponentDto recipeComponent, IngredientMap ingredientMap)
    {
        // Only the resolved hub id, the sequence and the amount carry over; the source oid itself
        // is not stored on the new component.
        var ingredientId = ingredientMap.Get(recipeComponent.IngredientSourceOid).Id;

        var rc = new RecipeComponent(
            ingredientId: ingredientId,
            sequence: recipeComponent.Sequence,
            amount: recipeComponent.Amount
        );

        return rc;
    }
}
