/*
 * Models a can with a unit, nominal, prefilled, maximum and minimum amounts, plus a list of
 * components. Each component names an ingredient and its percentage of the prefilled amount. Two
 * cans count as equal when their SourceId matches, whatever their Id or other values. The hash
 * code uses the same key, so cans behave consistently in sets and as dictionary keys.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.ColorHub.Domain.CanAggregate;

public class Can : DomainObjectWithSourceId
{
    public string Name { get; set; } = "";
    public IList<CanComponent> Components { get; private set; } = new List<CanComponent>();

    public Can()
    { }

    public Can(Guid id, Guid sourceId, string name, UnitEnum unit, double nominalAmount, double prefilledAmount, double maxAmount, double minAmount, IList<CanComponent> components) : base(id, sourceId)
    {
        Name = name;
        Unit = unit;
        NominalAmount = nominalAmount;
        PrefilledAmount = prefilledAmount;
        MaxAmount = maxAmount;
        MinAmount = minAmount;
        Components = components;
    }

    /// <summary>
    /// Generates a new sequential id. The prefilledMaxAmount argument becomes PrefilledAmount.
    /// </summary>
    public Can(Guid sourceId, string name, UnitEnum unit, double nominalAmount, double prefilledMaxAmount, double maxAmount, double minAmount, IList<CanComponent> components) : this(SequentialGuidCreatorStatic.NewGuid(), sourceId, name, unit, nominalAmount, prefilledMaxAmount, maxAmount, minAmount, components)
    {

    }

    public UnitEnum Unit { get; set; }
    public double NominalAmount { get; set; }
    public double PrefilledAmount { get; set; }
    public double MaxAmount { get; set; }
    public double MinAmount { get; set; }

    /// <summary>
    /// Compares SourceId only, so cans that differ in Id, name or amounts but share a source id are
    /// equal. Null or a non-Can argument returns false.
    /// </summary>
    public override bool Equals(object? o)
    {
        Can? other = o as Can;
        return other != null && SourceId == other.SourceId;
    }

    public override int GetHashCode()
    {
        return this.SourceId.GetHashCode();
    }
}

public class CanComponent : DomainObject
{
    /// <summary>
    /// Passes no id to a base constructor and leaves BinderId unset. It stamps both dates with the
    /// current UTC time itself.
    /// </summary>
    public CanComponent(Guid ingredientId, double percentageOfPrefilled)
    {
        this.IngredientId = ingredientId;
        this.PercentageOfPrefilled = percentageOfPrefilled;

        // default values of a DB fix
        CreationDate = DateTime.UtcNow;
        ModificationDate = DateTime.UtcNow;
    }

    public CanComponent(Guid binderId, Guid ingredientId, double percentageOfPrefilled) : this(SequentialGuidCreatorStatic.NewGuid(), binderId, ingredientId, percentageOfPrefilled)
    {
    }

    /// <summary>
    /// This is the only place BinderId gets a value, because the property has no setter. The
    /// three-argument constructor reaches this one after generating an id.
    /// </summary>
    public CanComponent(Guid id, Guid binderId, Guid ingredientId, double percentageOfPrefilled) : base(id)
    {
        BinderId = binderId;
        IngredientId = ingredientId;
        PercentageOfPrefilled = percentageOfPrefilled;
    }

    public Guid IngredientId { get; set; }
    public double PercentageOfPrefilled { get; set; }

    // Work-around for https://github.com/dotnet/efcore/issues/1936
    [NotMapped]
    public Guid BinderId { get; }
}
