/*
 * Declares an async lookup that returns can DTOs for a list of can ids, cancellable through the
 * token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;

namespace Selratia.Services.Hub.Util.Interfaces
{
    public interface ISelratiaCanRepository
    {
        Task<IList<ColibriCanDto>> GetCan(IList<System.Guid> canIds, CancellationToken ct);
    }
}
