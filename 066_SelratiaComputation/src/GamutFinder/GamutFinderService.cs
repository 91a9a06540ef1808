/*
 * Builds a gamut closure by handing the check and sampling settings to a new GamutFinderUtility on
 * each call; that utility returns boundary points as arrays of L, a, b, chroma and hue angle.
 */
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Constants;

namespace Selratia.Computation.GamutFinder;

public class GamutFinderService : IGamutFinderService
{
    public List<double[]> CreateClosure(IGamutCheck gamutCheck,
        GamutClosureShape shape,
        double precision,
        int numAngleSteps,
        int numHeightSteps,
        int maxIterations)
    {
        GamutFinderUtility gamutFinderUtility = new GamutFinderUtility(gamutCheck);
        return gamutFinderUtility.GetGamutClosure(precision, numAngleSteps, numHeightSteps, maxIterations, shape);
    }
}
