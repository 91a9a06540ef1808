using Selratia.ColorHub.Domain.ProductAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

/// <summary>
/// Reads product details from the external Selratia source for a product template oid.
/// </summary>
public interface IFromSelratiaProductRepository
{
    Task<ProductDetails> GetProductAsync(Guid productTemplateOid, string name, CancellationToken cancellationToken);
}
