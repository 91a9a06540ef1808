/*
 * Fetches a single product by its id, with a name passed alongside it.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.ColorHub.Abstractions.Interfaces;

public interface IFromSelratiaProductRepository
{
    Task<FromColibriProductDto> GetProduct(Guid productOid, string name, CancellationToken ct);
}
