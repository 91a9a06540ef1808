/*
 * Assembles a ProductApiDto for a product alias. It maps every ingredient/alias pair and every
 * can/alias pair in dictionary enumeration order.
 */
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;


namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class ProductApiMapper
{
    public static ProductApiDto Map(
        ProductAliasDetail aliasDetail,
        Dictionary<Ingredient, IngredientAlias> ingredientsDict,
        Dictionary<Can, CanAlias> canDict)
    {
        var ingredientApiDtoList = ingredientsDict.Select(ingredient =>
            IngredientApiMapper.Map(ingredient.Key, ingredient.Value)).ToList();
        var canApiDtoList = canDict.Select(can => CanApiMapper.Map(can.Key, can.Value)).ToList();

        // Id, source id, name and template come from the underlying product, and only the alias
        // name comes from aliasDetail. The collection list is always exported empty.
        return new ProductApiDto(
            aliasDetail.Entity.Product.Id,
            aliasDetail.Entity.Product.SourceId,
            aliasDetail.Entity.Product.Name,
            aliasDetail.Name, // AliasName
            ingredientApiDtoList,
            canApiDtoList,
            new List<CollectionApiDto>(),
            aliasDetail.Entity.Product.TemplateName
        );
    }
}
