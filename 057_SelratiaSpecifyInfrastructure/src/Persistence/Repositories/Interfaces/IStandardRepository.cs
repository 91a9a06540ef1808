/*
 * Declares async lookups of standard details, either by a list of oids or by a search term.
 */
using Selratia.Specify.Domain.Models.StandardsAggregate;

namespace Selratia.Specify.Infrastructure.Persistence.Repositories.Interfaces;

public interface IStandardRepository
{
    Task<IList<StandardDetail>> GetDetailsAsync(IList<Guid> oids);
    Task<IList<StandardDetail>> FindDetailsAsync(string      searchTerm);
}
