/*
 * Forwards each alias lookup to one of four injected services (ingredient, can, collection and
 * single shade) and returns their result unchanged. It holds no state besides those services. Each
 * method awaits exactly one call, so any exception from the underlying service reaches the caller
 * directly. Lookups are mostly keyed by product alias id, with single-id and list overloads, plus
 * one lookup by collection id and one by dealer package id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services
{
    public class AliasesService : IAliasesService
    {
        private readonly ICanAliasService canAliasService;
        private readonly ICollectionAliasService collectionAliasService;
        private readonly IIngredientAliasService ingredientAliasService;
        private readonly ISingleShadeAliasService singleShadeAliasService;
        
        public AliasesService(IIngredientAliasService ingredientAliasService, ICanAliasService canAliasService, 
            ICollectionAliasService collectionAliasService, ISingleShadeAliasService singleShadeAliasService)
        {
            this.ingredientAliasService = ingredientAliasService;
            this.canAliasService = canAliasService;
            this.collectionAliasService = collectionAliasService;
            this.singleShadeAliasService = singleShadeAliasService;
        }

        public async Task<IList<IngredientAlias>> GetIngredientAliases(Guid productAliasId)
        {
            return await ingredientAliasService.GetIngredientAliasesByProduct(productAliasId);
        }
        
        public async Task<IList<IngredientAlias>> GetIngredientAliases(IList<Guid> productAliasIds)
        {
            return await ingredientAliasService.GetIngredientAliasesByProduct(productAliasIds);
        }

        public async Task<IList<CanAlias>> GetCanAliases(Guid productAliasId)
        {
            return await canAliasService.GetCanAliasesByProduct(productAliasId);
        }
        
        public async Task<IList<CanAlias>> GetCanAliases(IList<Guid> productAliasIds)
        {
            return await canAliasService.GetCanAliasesByProduct(productAliasIds);
        }

        /// <summary>
        /// The single id is wrapped in a one-element list, so this overload goes through the same
        /// list-based lookup as the overload below.
        /// </summary>
        public async Task<IList<CollectionAlias>> GetCollectionAlias(Guid productAliasId)
        {
            return await collectionAliasService.GetCollectionAliasesByProduct(new List<Guid>(){productAliasId});
        }
        
        public async Task<IList<CollectionAlias>> GetCollectionAlias(IList<Guid> productAliasIds)
        {
            return await collectionAliasService.GetCollectionAliasesByProduct(productAliasIds);
        }

        /// <summary>
        /// This lookup is keyed by collection id rather than product alias id, and it still returns
        /// a list.
        /// </summary>
        public async Task<IList<CollectionAlias>> GetCollectionAliasById(Guid collectionId)
        {
            return await collectionAliasService.GetCollectionAliasByCollectionId(collectionId);
        }

        /// <summary>
        /// Takes one dealer package id and returns the single shade alias details the underlying
        /// service finds for it.
        /// </summary>
        public async Task<IList<SingleShadeAliasDetail>> GetSingleShadeAliases(Guid dealerPackageIds)
        {
            return await singleShadeAliasService.GetSingleShadeAliasesForDealerPackage(dealerPackageIds);
        }
    }
}
