/*
 * Turns the OID of a stored exclude list into expanded ingredient combinations for a colorant set.
 * It loads the list through the repository and passes it to the combination service for expansion,
 * together with the colorant set's ingredient rows as IReadOnlyCommonIngredient. Both
 * collaborators are resolved from ObjectFactory when the instance is created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Biz.Datasets;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Exceptions;
using log4net;


namespace Selratia.Biz.Recipe;

public class IngredientCombiListServiceForDataSet
{
	private readonly IIngredientCombiListRepository ingredientCombiListRepository = 
		ObjectFactory.Create<IIngredientCombiListRepository>();

	private readonly IIngredientCombiListService ingredientCombiListService = 
		ObjectFactory.Create<IIngredientCombiListService>();

	public List<LinkedList<Guid>> GetExcludeCombinations(Guid ingredientCombiExcludeListOid, string colormatchTemplateName, ColorantSetDS colorantSetDs)
	{
		// Guid.Empty means there is no exclude list, so the result is empty and the repository is
		// not called.
		if (ingredientCombiExcludeListOid == Guid.Empty)
		{
			return new List<LinkedList<Guid>>();
		}
		IngredientCombiList ingredientCombiList = ingredientCombiListRepository.GetSingle(ingredientCombiExcludeListOid, CancellationToken.None);
		if (ingredientCombiList == null)
		{
			// The exception carries the OID, the template name and the first colorant set's name,
			// or null when the set has no rows.
			Guid excludeListOid = ingredientCombiExcludeListOid;
			string userTemplateName = colormatchTemplateName;
			ColorantSetDS.ColorantSetDataTable colorantSet = colorantSetDs.ColorantSet;
			throw new ExcludeListNotFoundException(excludeListOid, userTemplateName, colorantSet?.FirstOrDefault()?.Name);
		}
		List<IReadOnlyCommonIngredient> ingredientSet = ColorantSetDsToReadonlyIngredient(colorantSetDs);
		return ingredientCombiListService.ExpandCombinations(ingredientCombiList, ingredientSet);
	}

	private static List<IReadOnlyCommonIngredient> ColorantSetDsToReadonlyIngredient(ColorantSetDS colorantSetDs)
	{
		List<IReadOnlyCommonIngredient> list = new List<IReadOnlyCommonIngredient>();
		foreach (ColorantSetDS.IngredientRow item in (TypedTableBase<ColorantSetDS.IngredientRow>)colorantSetDs.Ingredient)
		{
			// Each row is added as it is, because it implements IReadOnlyCommonIngredient.
			list.Add(item);
		}
		return list;
	}
}
