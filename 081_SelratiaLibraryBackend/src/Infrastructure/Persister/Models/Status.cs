/*
 * Simple pair of a Guid key and a text value.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class Status
{
    public Guid StatusKey { get; set; }

    public string? StatusValue { get; set; }
}
