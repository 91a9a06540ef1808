/*
 * Wraps one standard illuminant and observer combination used as a light.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

public interface IReadOnlyLight
{
    StdIlluminantObserver GetStdIlluminantObserver();
}
