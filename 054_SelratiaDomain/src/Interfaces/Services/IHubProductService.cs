/*
 * Pushes products to the hub and queries hub products by name, by product template Guid, or all at
 * once.
 */
using Selratia.Domain.Tuples.ColorManager;

namespace Selratia.Domain.Interfaces.Services
{
    public interface IHubProductService
    {
        /// <summary>
        /// Identifies the product by its template Oid and the given name, and reports only success
        /// or failure.
        /// </summary>
        Task<bool> PushProductToHubAsync(
            Guid productTemplateOid,
            string name,
            CancellationToken ct = default);

        Task<bool> ProductNameExistsInHubAsync(string name, CancellationToken ct = default);
        Task<bool> ProductTemplateExistsInHubAsync(Guid name, CancellationToken ct = default);
        /// <summary>
        /// Lists hub products that come from the given source product template.
        /// </summary>
        Task<IReadOnlyCollection<ProductPreview>>
            GetProductsByProductTemplateOidAsync(Guid sourceProductTemplateOid, CancellationToken ct = default);

        Task<IReadOnlyCollection<ProductPreview>> GetAllProducts(CancellationToken ct = default);
    }
}
