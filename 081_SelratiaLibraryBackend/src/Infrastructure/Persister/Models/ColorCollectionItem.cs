/*
 * Holds one named item with a color preview, linked by Guid to an item and a ColibriCollectionOid
 * collection.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class ColorCollectionItem
{
    public Guid Oid { get; set; }

    public Guid ItemOid { get; set; }

    public Guid ColibriCollectionOid { get; set; }

    public string? Name { get; set; }

    public string? ColorPreview { get; set; }
}
