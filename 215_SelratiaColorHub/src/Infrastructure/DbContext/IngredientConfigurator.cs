/*
 * Maps ingredients with an explicit Id key, a unique source id, and required name, SKU and preview
 * color columns, each limited to 255 characters.
 */
using Selratia.ColorHub.Domain.IngredientAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class IngredientConfigurator : BaseContextConfiguration<Ingredient>
{
    public IngredientConfigurator(EntityTypeBuilder<Ingredient> builder) : base(builder)
    {
    }

    /// <summary>
    /// One ingredient per source id; its product links are mapped in
    /// ProductIngredientContextConfigurator.
    /// </summary>
    public override void Configure()
    {
        Builder.HasKey(ingredient => ingredient.Id);

        // Saving a second ingredient with an existing SourceId fails because of this unique index.
        Builder.HasIndex(ingredient => ingredient.SourceId)
            .IsUnique();

        // IsRequired makes these columns non-nullable, so saving an ingredient with a null name,
        // SKU or preview color fails.
        Builder.Property(x => x.Name)
            .IsRequired()
            .HasMaxLength(255);

        Builder.Property(x => x.Sku)
            .IsRequired()
            .HasMaxLength(255);

        Builder.Property(x => x.PreviewRgb)
            .HasJsonConversion()
            .IsRequired()
            .HasMaxLength(255);
    }
}
