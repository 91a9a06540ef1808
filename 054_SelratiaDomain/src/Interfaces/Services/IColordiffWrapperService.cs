/*
 * Declares tolerance hull computations around a standard LabCh color for a given delta type, k
 * parameters, and delta E or tolerance. Results come back only through out parameters, and each
 * method takes a subtractStandard flag.
 */
using Selratia.Domain.Interfaces.Computation;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Domain.Interfaces.Services;

public interface IColordiffWrapperService
{
    /// <summary>
    /// Outputs plotA, plotB and plotSize arrays for a given sample L, using the supplied step
    /// count.
    /// </summary>
    void GetLimitHullForAAndB(DELTA_TYPE deltaType,
                              double[] kParams,
                              int steps,
                              IColorCoordLabCh standard,
                              double sampleL,
                              double deltaE,
                              out double[] plotA,
                              out double[] plotB,
                              out double[] plotSize,
                              bool subtractStandard);

    /// <summary>
    /// Outputs only plotL, for fixed sample a and b values; unlike the other two methods, it takes
    /// no step count.
    /// </summary>
    void GetLimitHullForL(DELTA_TYPE deltaType,
                          double[] kParams,
                          IColorCoordLabCh standard,
                          out double[] plotL,
                          double sampleA,
                          double sampleB,
                          double deltaE,
                          bool subtractStandard);

    /// <summary>
    /// Takes a single tolerance instead of delta E and returns its three outputs as IList rather
    /// than arrays.
    /// </summary>
    void GetLimitHullForLAndAAndB(DELTA_TYPE deltaType,
                                  double[] kParams,
                                  int steps,
                                  IColorCoordLabCh standard,
                                  double tolerance,
                                  out IList<double> plotL,
                                  out IList<double> plotA,
                                  out IList<double> plotB,
                                  bool subtractStandard);
}
