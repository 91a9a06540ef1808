/*
 * Signature for a callback that turns an array of parameter values into one double score.
 */
namespace Selratia.Icc.Functions.NelderMeadSimplex;

public delegate double ObjectiveFunctionDelegate(double[] constants);
