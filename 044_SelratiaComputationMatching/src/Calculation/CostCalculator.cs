/*
 * Computes a cost as the sum of concentration times price divided by 100, and returns zero when
 * any concentration is NaN or infinite, when the sum is not positive, or when it exceeds one
 * million.
 */
using Selratia.Computation.Matching.Domain;

namespace Selratia.Computation.Matching.Calculation;

public class CostCalculator
{
    public decimal CalculateCost(List<MatchingResult.Ingredient> ingredients)
    {
        if (ingredients.Any(i => IsNaN(i.Concentration)))
        {
            return decimal.Zero;
        }
        var cost = ingredients.Sum(i => Convert.ToDecimal(i.Concentration) * i.Price);
        if (cost > decimal.Zero)
        {
            if (cost > 1000000)
            {
                return 0.0m;
            }
            // For example, concentrations 50 and 50 at prices 2 and 4 sum to 300, which is
            // returned as 3.
            return cost / 100;
        }
        return 0.0m;
    }

    internal static bool IsNaN(double v) => double.IsNaN(v) || double.IsInfinity(v);
}
