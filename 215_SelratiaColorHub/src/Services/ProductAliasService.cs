/*
 * Links products to dealer-package aliases, using the alias repository for alias rows and the
 * product service for product data. New aliases take their product's name, and lookups join each
 * alias with its product by product id.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.DomainEx;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.ColorHub.Services;
public class ProductAliasService : IProductAliasService
{
    private readonly IProductService productService;
    private readonly IProductAliasRepository repository;

    public ProductAliasService(IProductAliasRepository repository, IProductService productService)
    {
        this.repository = repository;
        this.productService = productService;
    }

    public async Task<IList<ProductAliasDetail>> GetProductAliasesByDealerPackage(Guid id)
    {
        IList<ProductAlias> aliases = await repository.GetProductAliasesByDealerPackage(id);

        var productIds = aliases.Select(el => el.ProductId).ToList();
        var products = await productService.GetProductsById(productIds);

        // The indexing below throws KeyNotFoundException if the product service does not return
        // the product of some alias. ToDictionary throws if the service returns the same product
        // twice.
        var productMapping = products.ToDictionary(pr => pr.Product.Id, pr => pr);

        return aliases.Select(al => al.ToProductAliasDetail(productMapping[al.ProductId])).ToList();
    }

    public async Task<CanCandidates?> ValidateCansInProduct(Guid productAliasId, IList<Guid> canId)
    {
        var alias = await repository.FindById(productAliasId);

        if (alias == null)
        {
            return null;
        }

        var cans = (await productService.GetProductById(alias.ProductId)).Cans;

        var existingCans = cans.Select(can => can.Id).ToList();

        // Except works as a set difference, so repeated ids collapse. For requested [a,a,b] and
        // product cans [a], invalid is [b] and valid is [a].
        var invalidCans = canId.Except(existingCans).ToList();

        var validCans = canId.Except(invalidCans).ToList();

        return new CanCandidates(validCans, invalidCans);
    }

    public async Task<IList<ProductAlias>> CreateProductAliases(IList<Guid> productsId, Guid dealerPackageId)
    {
        var products = await productService.GetProductsById(productsId);

        // Creates one alias per returned product, named after that product. Requested ids that the
        // product service does not return produce no alias.
        var aliases = products.Select(pr => new ProductAlias(pr.Product.Name, pr.Product.Id, dealerPackageId)).ToList();

        return await repository.BulkSave(aliases);
    }

    /// <summary>
    /// Unlike UpdateProduct, which returns null, this method throws ProductAliasNotFoundException
    /// for an unknown id.
    /// </summary>
    public async Task<ProductAlias?> RemoveProductAlias(Guid id)
    {
        var alias = await repository.FindById(id);

        if (alias == null)
        {
            throw new ProductAliasNotFoundException();
        }

        return await repository.Delete(alias);
    }

    public async Task<ProductAlias?> UpdateProduct(Guid aliasId, String name)
    {
        var existingAlias = await repository.FindById(aliasId);
        if (existingAlias == null)
        {
            return null;
        }

        existingAlias.Name = name;

        return await repository.Update(existingAlias);
    }

    public async Task<ProductAlias> GetProductAliasById(Guid productId)
    {
        return await repository.FindById(productId);
    }

    public async Task<IList<ProductAlias>> GetProductAliasesById(IList<Guid> productAliasIds)
    {
        return await repository.FindByIds(productAliasIds);
    }
}
