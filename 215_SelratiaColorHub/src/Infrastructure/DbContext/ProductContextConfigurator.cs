using Selratia.ColorHub.Domain.ProductAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

/// <summary>
/// Uses conventions only; its ingredient links are mapped in ProductIngredientContextConfigurator.
/// </summary>
public class ProductContextConfigurator : BaseContextConfiguration<Product>
{
    public ProductContextConfigurator(EntityTypeBuilder<Product> builder) : base(builder)
    {
    }
}
