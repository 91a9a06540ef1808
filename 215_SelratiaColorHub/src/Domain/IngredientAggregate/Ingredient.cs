/*
 * Describes a mixable ingredient (name, SKU, type, density, color group, RGB preview), and
 * IngredientWithAmount adds a fixed quantity to it. Equality and hashing use SourceId alone, so
 * collections, Distinct and dictionary keys treat ingredients from the same source as one
 * regardless of Id or any other field.
 */
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.Domain.IngredientAggregate;

public class Ingredient : DomainObjectWithSourceId
{
    public string Name { get; set; } = string.Empty;
    public string Sku { get; set; } = string.Empty;
    public Rgb PreviewRgb { get; set; } = new Rgb(0, 0, 0);

    public Ingredient()
    {
    }

    public Ingredient(Guid id, Guid sourceId, string name, string sku, IngredientTypeEnum typeEnum, double density,
        Rgb rgb, ColorGroupEnum groupEnum, bool discontinued)
        : base(id, sourceId)
    {
        Name = name;
        Sku = sku;
        Type = typeEnum;
        Density = density;
        PreviewRgb = rgb;
        Group = groupEnum;
        Discontinued = discontinued;
    }

    public Ingredient(Guid sourceId, string name, string sku, IngredientTypeEnum typeEnum, double density, Rgb rgb,
        ColorGroupEnum groupEnum, bool discontinued) 
        : this(SequentialGuidCreatorStatic.NewGuid(), sourceId, name, sku, typeEnum, density, rgb, groupEnum, discontinued)
    {
    }

    public ColorGroupEnum Group { get; set; }
    public IngredientTypeEnum Type { get; set; }

    public double Density { get; set; }
    public bool Discontinued { get; set; }

    /// <summary>
    /// Links to the products that hold this ingredient; loaded by EF Core only.
    /// </summary>
    public List<ProductAggregate.ProductIngredient>? ProductIngredients { get; set; }

    /// <summary>
    /// Only SourceId is compared, so an IngredientWithAmount equals a plain Ingredient or another
    /// IngredientWithAmount with the same SourceId even when the amounts differ.
    /// </summary>
    public override bool Equals(object? o)
    {
        if (o is not Ingredient other)
            return false;
        return this.SourceId == other.SourceId;
    }

    /// <summary>
    /// Kept consistent with Equals: hashing SourceId alone ensures that equal ingredients land in
    /// the same hash bucket.
    /// </summary>
    public override int GetHashCode()
    {
        return SourceId.GetHashCode();
    }

    /// <summary>
    /// Copies every field, Id included, into a new object; ProductIngredients is not carried over.
    /// </summary>
    public IngredientWithAmount ToIngredientWithAmount(double amount) 
        => new IngredientWithAmount(Id, SourceId, Name, Sku, Type, Density, PreviewRgb, Group, 
            Discontinued, amount);
}

public class IngredientWithAmount(Guid id, Guid sourceId, string name, string sku, IngredientTypeEnum type,
        double density, Rgb previewRgb, ColorGroupEnum group, bool discontinued, double amount)
    : Ingredient(id, sourceId, name, sku, type, density, previewRgb, group, discontinued)
{
    public double Amount { get; } = amount;
}
