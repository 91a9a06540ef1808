/*
 * Keeps three result strategies, supplied from outside, in static fields and looks them up by
 * their Code; InitStrategies must run before GetFromCode, and InitDone reports whether it has run.
 */
using Selratia.Biz.Interfaces;

namespace Selratia.Services.Enumerations;

public class ResultStrategy
{
    public static IResultStrategy RESULT_STRATEGY_ALL;
    public static IResultStrategy RESULT_STRATEGY_LAST;
    public static IResultStrategy RESULT_STRATEGY_AVERAGE;
    public static IResultStrategy[] ALL_RESULT_STRATEGIES;

    public static bool InitDone()
    {
        return ALL_RESULT_STRATEGIES != null;
    }

    public static void InitStrategies(IResultStrategy resultStrategyAll, IResultStrategy resultStrategyLast,
        IResultStrategy resultStrategyAverage)
    {
        RESULT_STRATEGY_ALL = resultStrategyAll;
        RESULT_STRATEGY_LAST = resultStrategyLast;
        RESULT_STRATEGY_AVERAGE = resultStrategyAverage;
        // GetFromCode scans in this order, so if two strategies share a code, LAST wins over ALL
        // and AVERAGE.
        ALL_RESULT_STRATEGIES = new[]
            { RESULT_STRATEGY_LAST, RESULT_STRATEGY_ALL, RESULT_STRATEGY_AVERAGE };
    }

    public static IResultStrategy GetFromCode(int code)
    {
        // Before InitStrategies runs, this array is null and the loop throws
        // NullReferenceException.
        foreach (var strategy in ALL_RESULT_STRATEGIES)
        {
            if (strategy.Code == code)
            {
                return strategy;
            }
        }

        // An unknown code yields null.
        return null;
    }
}
