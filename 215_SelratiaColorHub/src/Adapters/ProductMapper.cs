/*
 * Projects a product onto a POS product DTO, copying its id, name, source id and template name.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Domain.ProductAggregate;

namespace Selratia.ColorHub.Adapters;

public static class ProductMapper
{
    public static PosProductDto Map(Product product)
    {
        return new PosProductDto(product.Id, product.Name, product.SourceId, product.TemplateName);
    }
}
