using Selratia.ColorHub.Abstractions.Dtos.FromSelratiaDtos;

namespace Selratia.ColorHub.Abstractions.Interfaces;

public interface IFromSelratiaProductRepository
{
    /// <summary>
    /// Fetches one product by its oid, together with a name.
    /// </summary>
    Task<FromSelratiaProductDto> GetProduct(Guid productOid, string name, CancellationToken ct);
}
