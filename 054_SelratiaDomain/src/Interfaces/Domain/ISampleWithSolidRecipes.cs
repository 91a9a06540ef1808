/*
 * Returns the solid recipes of a sample in order, either all of them or only those that are
 * non-zero for a given amount type.
 */
using Selratia.Domain.Constants;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Domain;

public interface ISampleWithSolidRecipes
{
    IReadOnlyCollection<ISolidRecipe> GetOrderedSolidRecipes();
    IReadOnlyCollection<ISolidRecipe> GetOrderedNonZeroSolidRecipes(AmountTypeEnum amountTypeEnum);
}
