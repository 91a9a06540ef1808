/*
 * Declares an async lookup of one product DTO by product template oid and product name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;

namespace Selratia.Services.Hub.Util.Interfaces
{
    public interface ISelratiaProductRepository
    {
        Task<ColibriProductDto> GetProductAsync(Guid productTemplateOid, string productName, CancellationToken ct);
    }
}
