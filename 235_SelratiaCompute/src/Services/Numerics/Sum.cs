/*
 * Adds the nonzero values in ascending order instead of input order. An empty or all-zero sequence
 * gives 0.
 */
namespace Selratia.Compute.Services.Numerics
{
    using System.Collections.Generic;
    using System.Linq;

    public static class Sum
    {
        public static double SumOrdered(this IEnumerable<double> values)
        {
            return values.Where(x => x != 0.0).Order().Sum();
        }
    }
}
