/*
 * Reads ingredient aliases from the PosDbContext, either one by its own id or all that belong to
 * one or several product aliases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories
{
	public class IngredientAliasRepository : BaseRepository<IngredientAlias>, IIngredientAliasRepository
    {
		public IngredientAliasRepository(IDbContextProvider<PosDbContext> contextProvider,
			ILogger<IngredientAliasRepository> logger) : base(contextProvider, () => contextProvider.GetDbContext().IngredientAliases, logger)
		{
		}

		public override async Task<IngredientAlias> FindById(Guid id)
		{
			// Where followed by FirstOrDefaultAsync yields the matching alias, or null for an
			// unknown id.
			var result = await Dbset().Where(alias => alias.Id == id).FirstOrDefaultAsync();
			return result;
		}

		public async Task<IList<IngredientAlias>> GetIngredientAliasesByProduct(Guid productAliasId)
		{
			// Returns every alias of one product alias; empty if it has none.
			var result = await Dbset().Where(alias => alias.ProductAliasId == productAliasId).ToListAsync();
			return result;
		}

		public async Task<IList<IngredientAlias>> GetIngredientAliasesByProductAliases(IList<Guid> productAliasIds)
        {
			// Contains becomes an IN filter; an empty productAliasIds gives an empty result, and
			// aliases of all listed products come back in one flat list with no grouping by
			// product.
			var result = await Dbset().Where(alias => productAliasIds.Contains(alias.ProductAliasId)).ToListAsync();
			return result;
		}
	}
}
