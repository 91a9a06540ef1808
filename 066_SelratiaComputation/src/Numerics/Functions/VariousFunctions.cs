/*
 * Logistic sigmoid functions: the standard 1/(1+e^-x) and a general form with midpoint x0, maximum
 * l and steepness k. The interface members forward to the static versions.
 */
using Selratia.Domain.Interfaces.Computation.Numerics;

namespace Selratia.Computation.Numerics.Functions;

public class VariousFunctions : IVariousFunctions
{
    public static double LogisticFunction(double x) => 1 / (1 + Math.Exp(-x));

    public static double LogisticFunction(double x, double x0, double l, double k) => l / (1 + Math.Exp(-k * (x - x0)));

    double IVariousFunctions.LogisticFunction(double x, double x0, double l, double k) => LogisticFunction(x, x0, l, k);

    double IVariousFunctions.LogisticFunction(double x) => LogisticFunction(x);
}
