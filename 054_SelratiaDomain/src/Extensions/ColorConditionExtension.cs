using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Extensions
{
    /// <summary>
    /// Extensions methods belonging to <see cref="IEvaluation"/>.
    /// </summary>
    public static class ColorConditionExtension
    {
        /// <summary>
        /// Tells whether <see cref="IEvaluation"/> <paramref name="colorCondition"/> fits filter condition <paramref name="testCondition"/>.
        /// </summary>
        /// <param name="testCondition"></param>
        /// <param name="colorCondition"></param>
        /// <returns>True if test condition fits filter.</returns>
        public static bool FitsFilter(this IEvaluation testCondition, IEvaluation colorCondition)
        {
            // A single condition object acts as both the facts filter and the evaluation filter.
            return FitsFilter(testCondition, colorCondition, colorCondition);
        }

        public static bool FitsFilter(this IEvaluation testCondition, IFactsCondition factsConditionFilter,
            IEvaluationCondition evaluationConditionFilter)
        {
            // Both checks must pass; the evaluation check is skipped once the facts check fails.
            return testCondition.FitsFactsFilter(factsConditionFilter) &&
                   testCondition.FitsEvaluationFilter(evaluationConditionFilter);
        }
    }
}
