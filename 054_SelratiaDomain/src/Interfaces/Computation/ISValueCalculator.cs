/*
 * Declares one calculation that returns a double from reference and sample LabCh coordinates under
 * a given illuminant and observer.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISValueCalculator
{
    double Calc(IColorCoordLabCh reference, IColorCoordLabCh sample, StdIlluminant stdIlluminant, StdObserver stdObserver);
}
