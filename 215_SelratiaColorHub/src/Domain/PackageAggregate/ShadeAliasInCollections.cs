using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.ColorHub.Domain.PackageAggregate;

/// <summary>
/// Flat row joining a shade with its alias, collection alias, product alias and dealer package,
/// plus its Delta E values; only ColorId is required.
/// </summary>
public class ShadeAliasInCollections : DomainObject
{
    /// <summary>
    /// Gets or initializes the product alias identifier.
    /// </summary>
    public Guid? ProductAliasId { get; init; }
    /// <summary>
    /// Gets or sets the product's identifier.
    /// </summary>
    public Guid? ProductId { get; set; }

    /// <summary>
    /// Gets or sets the dealer package identifier associated with the shade alias.
    /// </summary>
    public Guid? DealerPackageId { get; set; }
    /// <summary>
    /// Gets or sets the name of the product alias.
    /// </summary>
    public string? ProductAliasName { get; set; }
    /// <summary>
    /// Gets or sets the collection's alias identifier.
    /// </summary>
    public Guid? CollectionAliasId { get; set; }
    /// <summary>
    /// Gets or sets the color identifier.
    /// </summary>
    public Guid ColorId { get; set; }
    /// <summary>
    /// Gets or sets the name of the shade.
    /// </summary>
    public string? ShadeName { get; set; }
    /// <summary>
    /// Gets or sets the Delta E 2000 color difference value of the shade.
    /// </summary>
    public double? DeltaE2000 { get; set; }
    /// <summary>
    /// Gets or sets the Delta E 76 color difference value of the shade.
    /// </summary>
    public double? DeltaE76 { get; set; }
    /// <summary>
    /// Gets or sets the shade alias identifier for the shade in a collection.
    /// </summary>
    public Guid? ShadeAliasId { get; set; }
    /// <summary>
    /// Gets or sets the name of the shade alias.
    /// </summary>
    public string? ShadeAliasName { get; set; }

    /// <summary>
    /// The base Id and timestamps are hidden with new members marked NotMapped, so EF Core maps
    /// none of them for this row type; code reading through a DomainObject reference still sees the
    /// base values, not these.
    /// </summary>
    [NotMapped] public new Guid Id { get; set; }
    [NotMapped] public new DateTime CreationDate { get; set; }
    /// <summary>
    /// Insertion date is not stored separately; it always mirrors CreationDate.
    /// </summary>
    [NotMapped] public new DateTime InsertionDate => CreationDate;
    [NotMapped] public new DateTime ModificationDate { get; set; }
}
