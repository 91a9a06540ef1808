/*
 * IGamutCheck tests one LabCh point; CreateClosure uses such a check, a shape, a precision, step
 * counts and an iteration cap to return a list of point arrays.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface IGamutCheck
{
    bool IsInGamut(double[] labCh);
}

public interface IGamutFinderService
{
    List<double[]> CreateClosure(
        IGamutCheck gamutCheck,
        GamutClosureShape shape,
        double precision, int numAngleSteps, int numHeightSteps,
        int maxIterations);
}
