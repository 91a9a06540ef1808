/*
 * Keys ingredient aliases on ingredient id plus product alias id, so an ingredient has one alias
 * per product alias, and limits alias names to 255 characters.
 */
using Selratia.ColorHub.Domain.PackageAggregate;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class IngredientAliasConfigurator : BaseContextConfiguration<IngredientAlias>
{
    public IngredientAliasConfigurator(EntityTypeBuilder<IngredientAlias> builder) : base(builder)
    {
    }

    public override void Configure()
    {
        Builder.HasKey(ingredientAlias => new
        {
            ingredientAlias.IngredientId,
            ingredientAlias.ProductAliasId,
        });

        Builder.Property(x => x.Name)
            .HasMaxLength(255);
    }
}
