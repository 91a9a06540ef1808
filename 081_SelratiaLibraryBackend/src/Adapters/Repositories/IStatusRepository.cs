/*
 * Declares synchronous reads of the default illuminant and observer, plus one call returning both
 * together with the active illuminants as strings.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Library.Backend.Infrastructure.Persister.Models;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IStatusRepository
{
    string GetDefaultIlluminant();
    int? GetDefaultObserver();
    Tuple<string, int?, IEnumerable<string>> GetDefaultIlluminantDefaultObserverAndActiveIlluminants();
}
