/*
 * Named template record with optional dates; its FolderOid is a non-nullable Guid, so it always
 * carries a folder key value.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class ProductTemplate
{
    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    public Guid FolderOid { get; set; }
}
