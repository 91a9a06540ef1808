/*
 * Positional record grouping seven integer order values, a manual-change flag and the ingredient,
 * limit, constraint and leftover data under one Oid.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
/// Generated record equality compares the List properties by reference, not by their elements.
/// </summary>
public record CQCombinatoricsParameters
(
	Guid Oid,
	int OrderBinder,
	int OrderAdditive,
	int OrderLeftover,
	int OrderEffect,
	int OrderBlackWhite,
	int OrderColorant,
	int OrderSolvent,
	bool ManuallyChanged,
	List<CQIngredient> Ingredients,
	List<CQAttachedIngredient> AttachedIngredients,
	List<CQIngredientGroup> IngredientGroups,
	CQSumLimits SumLimits,
	CQIngredientCombiListData IngredientCombiListData,
	List<CQConstraint> Constraints,
	List<CQInkLeftover> InkLeftovers
);
