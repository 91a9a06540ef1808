/*
 * Models a dealer package's named alias for a product. ToProductAliasDetail attaches the loaded
 * ProductDetails to make a ProductAliasDetail. That detail also carries lists of collection alias
 * and can alias details, which callers fill in.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.ProductAggregate;
using Selratia.ColorHub.Dtos;
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Selratia.ColorHub.Domain.PackageAggregate
{
    public class ProductAlias : DomainObject
    {
        public ProductAlias(
           Guid id,
            string name,
            Guid productId,
            Guid dealerPackageId) : base(id)
        {
            Name = name;
            ProductId = productId;
            DealerPackageId = dealerPackageId;
        }

        /// <summary>
        /// Generates the alias id with SequentialGuidCreatorStatic. The parameter order is name,
        /// productId, dealerPackageId.
        /// </summary>
        public ProductAlias(
            string name,
            Guid productId,
            Guid dealerPackageId) : 
            this(SequentialGuidCreatorStatic.NewGuid(),
                name,
                productId,
                dealerPackageId)
        {
        }
        public string Name { get; set; }
        public Guid ProductId { get; set; }
        public Guid DealerPackageId { get; set; }

        /// <summary>
        /// Copies the scalar fields and attaches the product as Entity. The two alias lists of the
        /// result start empty.
        /// </summary>
        public ProductAliasDetail ToProductAliasDetail(ProductDetails product)
        {
            return new ProductAliasDetail(Id, Name, ProductId, DealerPackageId, product);
        }
    }

    public class ProductAliasDetail : ProductAlias
    {

        /// <summary>
        /// Start as empty lists because no constructor sets them, so a detail with no collections
        /// or cans serialises as empty lists rather than null.
        /// </summary>
        public IList<CollectionAliasDetailWithRecipes> CollectionAliasList { get; set; }= new List<CollectionAliasDetailWithRecipes>();
        public IList<CanAliasDetail> CanAliasList { get; set; } = new List<CanAliasDetail>();
        public ProductAliasDetail(
            Guid id,
            string name,
            Guid productId,
            Guid dealerPackageId,
            ProductDetails product) : base(id, name, productId, dealerPackageId)
        {
            Entity = product;
        }
        public ProductDetails Entity { get; set; }
    }
}
