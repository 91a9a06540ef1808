/*
 * Declares a scoring signature that maps a parameter array to one double.
 */
namespace Selratia.Computation.Numerics.SimplexNumUtils.NelderMeadSimplex
{
    public delegate double ObjectiveFunctionDelegate(double[] constants);
}
