/*
 * Stores one link between a recipe, a product and a target color, together with two metamerism
 * values and three color-difference values. The constructors fill in all of these values except
 * DeltaECMC.
 */
namespace Selratia.ColorHub.Domain.AssignmentAggregate;

public class ColorAssignment : DomainObject
{
    public ColorAssignment()
    {
    }

    /// <summary>
    /// Generates a new sequential id and hands it to the id-taking constructor, so both paths set
    /// the same seven values.
    /// </summary>
    public ColorAssignment(Guid recipeId, Guid productId, Guid targetColorId, double metamerism, double metamerism2, double deltaE2000, double deltaE76) : this(SequentialGuidCreatorStatic.NewGuid(), recipeId, productId, targetColorId, metamerism, metamerism2, deltaE2000, deltaE76)
    {

    }
    /// <summary>
    /// DeltaECMC is not a parameter here. It keeps the double default of 0 until it is assigned
    /// through its setter.
    /// </summary>
    public ColorAssignment(Guid id, Guid recipeId, Guid productId, Guid targetColorId, double metamerism, double metamerism2, double deltaE2000, double deltaE76) : base(id)
    {
        this.RecipeId = recipeId;
        this.ProductId = productId;
        this.TargetColorId = targetColorId;
        this.Metamerism = metamerism;
        this.Metamerism2 = metamerism2;
        this.DeltaE2000 = deltaE2000;
        this.DeltaE76 = deltaE76;
    }
    public Guid RecipeId { get; set; }
    public Guid ProductId { get; set; }
    public Guid TargetColorId { get; set; }
    public double Metamerism { get; set; }
    public double Metamerism2 { get; set; }
    public double DeltaE2000 { get; set; }
    public double DeltaE76 { get; set; }
    public double DeltaECMC { get; set; }
}
