/*
 * Minimal named record keyed by Guid; SequentialGroup holds lists of these.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class ParallelTemplate
{
    public Guid Oid { get; set; }

    public string? Name { get; set; }
}
