/*
 * Maps the join rows between products and ingredients: a composite key of both ids and two links,
 * each of which deletes the join rows when the product or ingredient on its side is deleted.
 */
using Selratia.ColorHub.Domain.ProductAggregate;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class ProductIngredientContextConfigurator : IContextConfiguration
{
    protected readonly EntityTypeBuilder<ProductIngredient> Builder;

    public ProductIngredientContextConfigurator(EntityTypeBuilder<ProductIngredient> builder)
    {
        Builder = builder;
    }
    
    public void Configure()
    {
        // With both ids in the key, a product can list a given ingredient only once.
        Builder.HasKey(pi => new { pi.IngredientId, pi.ProductId });
        
        Builder.HasOne(pi => pi.Ingredient)
            .WithMany(i => i.ProductIngredients)
            .HasForeignKey(pi => pi.IngredientId)
            .OnDelete(DeleteBehavior.Cascade);
        
        // Product's side is the member named InternalIngredients, referred to by string rather
        // than by lambda.
        Builder.HasOne(pi => pi.Product)
            .WithMany("InternalIngredients")
            .HasForeignKey(pi => pi.ProductId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
