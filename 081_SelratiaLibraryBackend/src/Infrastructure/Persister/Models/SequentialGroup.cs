/*
 * An ordered group of parallel templates within a product template, with GroupOrder giving its
 * position; ParallelTemplates starts as an empty list.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class SequentialGroup
{
    public Guid Oid { get; set; }
    public string Name { get; set; } = string.Empty;

    public int GroupOrder { get; set; }

    public List<ParallelTemplate> ParallelTemplates { get; set; } = [];
    public Guid ProductTemplateOid { get; set; }
    public Guid ParallelTemplateCollectionOid { get; set; }
}
