/*
 * Contract for statistical helpers: normal density, means of values and of spectra, sample
 * variance and covariance, outlier test statistics with their critical values, and t, chi-squared,
 * gamma and factorial functions.
 */
namespace Selratia.Domain.Interfaces.Computation.Numerics
{
    public interface IStatisticalFunctions
    {
        double NormalPdf(double mu, double sigma, double x);
        double ArithmeticMean(double[] xValues);
        double[] SpectraArithmeticMean(double[][] spectra);
        double SampleVariance(double[] x);
        double SampleCovariance(double[] x, double[] y);
        double[][] SampleCovarianceMatrix(double[][] x);
        double CalculateDeltaF(double[] derivatives, double[] deltas);
        /// <summary>
        /// The mean and variance are supplied by the caller, so they can be computed once and
        /// shared with the Nalimov statistic.
        /// </summary>
        double GrubbsTestStatisticOneSidedMax(double[] x, double xMean, double xVariance);
        double NalimovTestStatisticOneSidedMax(double[] x, double xMean, double xVariance);
        double GrubbsDistributionOneSided(double alpha, int n);
        double ModifiedThompsonTau(double alpha, int n);
        double StudentsTcdf(double t, int n);
        double ChiSquared(double x, int n);
        int Gamma(int n);
        int Factorial(int n);
    }
}
