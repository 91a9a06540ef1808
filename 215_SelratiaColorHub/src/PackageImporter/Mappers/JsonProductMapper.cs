/*
 * Converts products from the package JSON model into the domain entity, and from the API DTO into
 * the JSON model. A name that is null or empty falls back to the template name on import and to
 * the plain name on export. The caller supplies the ingredient SKUs for export.
 */
using System;
using System.Collections.Generic;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers;

public static class JsonProductMapper
{
    public static Product ToEntity(JsonProduct product)
    {
        return new Product(
            sourceId: product.SourceOid,
            templateName: product.TemplateName,
            name: string.IsNullOrEmpty(product.Name) ? product.TemplateName : product.Name,
            components: new List<Guid>()
        );
    }

    public static JsonProduct ToJson(ProductApiDto product, List<string> ingredientSkus)
    {
        string name = string.IsNullOrEmpty(product.NameOverride) ? product.Name : product.NameOverride;

        return new JsonProduct(
            sourceOid: product.SourceId,
            name: name,
            templateName: product.TemplateName,
            ingredientSkus: ingredientSkus);
    }
}
