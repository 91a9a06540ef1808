/*
 * Works out which subsets of the fixed rows of IngredientType 5 fit within a total amount, and
 * switches one chosen subset on in a CombinatoricsParametersDS. GetFixedLeftoversWithAmount
 * collects those rows with their in-stock amounts. GetCombinations builds every subset of size 1
 * up to one less than their count. The OnlyLeftover filters then drop entries or subsets whose
 * amount exceeds the total. EnableDisableRespectiveLeftovers marks just one subset's rows as
 * mandatory and fixed.
 */
using System.Collections.Generic;
using System;
using System.Data;
using Selratia.BusinessObject;
using Selratia.Computation.Numerics.Combinatorics;
using Selratia.Computation.Numerics.Functions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using log4net;

namespace Selratia.Biz.Recipe;

public class FixedLeftoverCombinatoricsForDS
{
	private readonly ICombinations<Guid> combinations = new Combinations<Guid>();

	public void EnableDisableRespectiveLeftovers(IEnumerable<Guid> combination, CombinatoricsParametersDS combiParams)
	{
		// Every type-5 row is cleared first, so only the combination's rows stay fixed. Each Guid
		// must have a row in the Ingredient table, and its flags are set whatever its type.
		DisableAllLeftovers(combiParams);
		foreach (Guid item in combination)
		{
			CombinatoricsParametersDS.IngredientRow ingredientRow = combiParams.Ingredient.FindByIngredient_OID(item);
			ingredientRow.Mandatory = true;
			ingredientRow.fix = true;
		}
	}

	public void DisableAllLeftovers(CombinatoricsParametersDS combiParams)
	{
		foreach (CombinatoricsParametersDS.IngredientRow item in (TypedTableBase<CombinatoricsParametersDS.IngredientRow>)combiParams.Ingredient)
		{
			if (item.IngredientType == 5)
			{
				item.Mandatory = false;
				item.fix = false;
			}
		}
	}

	public Dictionary<Guid, double> OnlyLeftoversWhichDoNotExceedTotalAmount(List<KeyValuePair<Guid, double>> leftoverAmount, double totalAmount)
	{
		Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>(leftoverAmount.Count);
		foreach (KeyValuePair<Guid, double> item in leftoverAmount)
		{
			// An amount equal to the total is kept. A repeated Guid in the input makes
			// Dictionary.Add throw.
			if (!(item.Value > totalAmount))
			{
				dictionary.Add(item.Key, item.Value);
			}
		}
		return dictionary;
	}

	public List<LinkedList<Guid>> OnlyLeftoverCombisWhichDoNotExceedTotalAmount(Dictionary<Guid, double> fixedLeftoversWithAmount, List<LinkedList<Guid>> allCombis, double totalAmount)
	{
		List<LinkedList<Guid>> list = new List<LinkedList<Guid>>(allCombis.Count);
		foreach (LinkedList<Guid> allCombi in allCombis)
		{
			if (!(TotalLeftoverAmountOfCombi(fixedLeftoversWithAmount, allCombi) > totalAmount))
			{
				list.Add(allCombi);
			}
		}
		return list;
	}

	public double TotalLeftoverAmountOfCombi(Dictionary<Guid, double> fixedLeftoversWithAmount, IEnumerable<Guid> combi)
	{
		double num = 0.0;
		foreach (Guid item in combi)
		{
			// Throws KeyNotFoundException for a Guid that is not in the dictionary; an empty
			// combination sums to 0.0.
			num += fixedLeftoversWithAmount[item];
		}
		return num;
	}

	public Dictionary<Guid, double> GetFixedLeftoversWithAmount(CombinatoricsParametersDS combinatoricsParameters)
	{
		Dictionary<Guid, double> dictionary = new Dictionary<Guid, double>();
		foreach (CombinatoricsParametersDS.IngredientRow item in (TypedTableBase<CombinatoricsParametersDS.IngredientRow>)combinatoricsParameters.Ingredient)
		{
			if (item.IngredientType == 5 && !item.IsInStockAmountNull() && item.fix)
			{
				dictionary.Add(item.Ingredient_OID, item.InStockAmount);
			}
		}
		return dictionary;
	}

	public void GetCountAndNumberOfCombinations(CombinatoricsParametersDS combinatoricsParameters, out int numFixedLeftovers, out int numCombinations)
	{
		numFixedLeftovers = GetFixedLeftoversWithAmount(combinatoricsParameters).Count;
		numCombinations = 0;
		// Sums C(n,i) for i from 1 to n-1, which is 2^n - 2 for n of at least 1. This matches the
		// subset sizes that GetCombinations builds. For n = 3 the sum is 3 + 3 = 6, and n of 0 or
		// 1 gives 0.
		for (int i = 1; i < numFixedLeftovers; i++)
		{
			numCombinations += Convert.ToInt32(BinomialCoefficient.NChooseK(numFixedLeftovers, i));
		}
	}

	public List<LinkedList<Guid>> GetCombinations(Dictionary<Guid, double> fixedLeftoversWithAmount)
	{
		List<LinkedList<Guid>> list = new List<LinkedList<Guid>>();
		for (int i = 1; i < fixedLeftoversWithAmount.Count; i++)
		{
			LinkedList<Guid>[] array = combinations.Create(fixedLeftoversWithAmount.Keys, i);
			list.AddRange(array);
		}
		return list;
	}

	public WeightMode GetWeightMode(FormulationParametersDS.FormulationParameterRow formulationParameter)
	{
		return formulationParameter.GetWeightMode();
	}
}
