/*
 * Loads the Ingredient_UserGroup_Price entries of one user group in navigation form. It does this
 * by filtering an IngredientUserGroupPriceFilterSet on the group's Oid and passing it to
 * GetByFilterAsync.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions;

public static class IngredientUserGroupPriceRepositoryExtension
{
	/// <summary>
	/// For configuration of user with shadow customer
	/// </summary>
	public static async Task<IList<Ingredient_UserGroup_Price>> LoadByUserGroupForNavigationAsync
	(
		this IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository,
		Guid selratiaUserGroupOid,
		CancellationToken ct
	)
	{
		// Writes a debug entry with the group Oid before the query is run.
		ObjectFactory.CreateLogger(typeof(ProductTemplateRepositoryExtension))
			.DebugFormat("Load Ingredient_UserGroup_Price for SelratiaUserGroup '{0}'.", selratiaUserGroupOid);

		// Prepare filter
		var searchParameter = new IngredientUserGroupPriceFilterSet();
		searchParameter.ForNavigation = true;
		searchParameter.AddColibriUserGroupOid(selratiaUserGroupOid);

		// Load entities
		return await ingredientUserGroupPriceRepository.GetByFilterAsync(searchParameter, ct)
			.ConfigureAwait(false);
	}
}
