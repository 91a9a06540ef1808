/*
 * Contract for a logistic function, in a parameterless form and in one taking x0, l and k.
 */
namespace Selratia.Domain.Interfaces.Computation.Numerics
{
    public interface IVariousFunctions
    {
        double LogisticFunction(double x);
        double LogisticFunction(double x, double x0, double l, double k);
    }
}
