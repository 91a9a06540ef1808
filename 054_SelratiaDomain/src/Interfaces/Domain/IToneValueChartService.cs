using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Domain;

public interface IToneValueChartService
{
    /// <summary>
    ///     TVI Symbiosis
    ///     - Take the percentages from the measurements of the strip and the result (field)
    ///     - Check the result percentages for matches within <see cref="EpsilonFuzzyTolerance" />
    ///     - Return the <see cref="ToneValueSpectrumDifference" />
    /// </summary>
    ToneValueChartData CreateChart(IEvaluation evaluationCondition, AbstractJobSequence abstractJobSequence);
}
