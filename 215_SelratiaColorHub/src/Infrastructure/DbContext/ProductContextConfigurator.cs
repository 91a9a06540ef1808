using Selratia.ColorHub.Domain.ProductAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class ProductContextConfigurator : BaseContextConfiguration<Product>
{
    public ProductContextConfigurator(EntityTypeBuilder<Product> builder) : base(builder)
    {
    }

    /// <summary>
    /// Product names are unique; the can ids are one text column. Its ingredient links are
    /// mapped in ProductIngredientContextConfigurator.
    /// </summary>
    public override void Configure()
    {
        Builder.HasKey(product => product.Id);

        Builder.HasIndex(product => product.Name)
            .IsUnique();

        Builder.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(50);

        Builder.Property(x => x.TemplateName)
            .IsRequired()
            .HasMaxLength(255);

        Builder.Property(x => x.Cans)
            .HasJsonConversion()
            .IsRequired(false)
            .HasMaxLength(2000);
    }
}
