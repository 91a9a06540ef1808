using Selratia.Computation.Numerics.LinearAlgebra;
using Selratia.Domain.Interfaces.Computation.Numerics;

namespace Selratia.Computation.Numerics.Functions;

public class StatisticalFunctions : IStatisticalFunctions
{
    /// <summary>
    /// Normal density at x; sigma must be non-zero, and for mu=0, sigma=1, x=0 it gives
    /// 1/sqrt(2*pi), about 0.399.
    /// </summary>
    public double NormalPdf(double mu, double sigma, double x)
    {
        return (1 / Math.Sqrt((2 * Math.PI) * Math.Pow(sigma, 2)) * Math.Exp(-Math.Pow(x - mu, 2) / (2 * Math.Pow(sigma, 2))));
    }

    /// <summary>
    /// Calculates the arithmetic mean of values in a double array.
    /// </summary>
    /// <param name="xValues">The <code>double</code> array with the input values.</param>
    /// <returns>The arithmetic mean of the input values.</returns>
    public double ArithmeticMean(double[] xValues)
    {
        // An empty array would otherwise divide by zero and return NaN.
        if (xValues.Length == 0)
        {
            throw new ApplicationException("Error in ArithmeticMean(), empty array.");
        }

        double sum = 0.0;

        // initial summation
        for (int j = 0; j < xValues.Length; j++)
        {
            sum += xValues[j];
        }
        return sum / xValues.Length;
    }

    /// <summary>
    /// Calculates the arithmetic mean of a set of spectra.
    /// </summary>
    /// <param name="spectra">The spectra as a n x m double matrix, where n is the number of spectra and m is number of wavelengths.</param>
    /// <returns>The arithmetic mean spectrum.</returns>
    public double[] SpectraArithmeticMean(double[][] spectra)
    {
        if (spectra.Length == 0)
        {
            throw new ApplicationException("Error in SpectraArithmeticMean(), empty array.");
        }

        // The first spectrum sets the wavelength count that every other spectrum must match.
        int numOfWavelengths = spectra[0].Length;
        for (int specNumber = 1; specNumber < spectra.Length; specNumber++)
        {
            if (spectra[specNumber].Length != numOfWavelengths)
            {
                throw new ApplicationException("Error in SpectraArithmeticMean(), not all spectra have the same length.");
            }
        }

        double[] mean = new double[numOfWavelengths];
        for (int wavelength = 0; wavelength < numOfWavelengths; wavelength++)
        {
            for (int specNumber = 0; specNumber < spectra.Length; specNumber++)
            {
                mean[wavelength] += spectra[specNumber][wavelength];
            }
            // Divides the summed column by the number of spectra, so each wavelength is averaged
            // independently.
            mean[wavelength] /= spectra.Length;
        }
        return mean;
    }

    public double SampleVariance(double[] x)
    {
        return SampleCovariance(x, x);
    }

    /// <summary>
    /// Uses the n-1 (Bessel) divisor, so a single value gives 0/0 = NaN rather than an exception.
    /// </summary>
    public double SampleCovariance(double[] x, double[] y)
    {
        int n = x.Length;
        if (n != y.Length)
        {
            throw new ApplicationException("Error in SampleCovariance, unequal size of arrays.");
        }

        double mean_x = ArithmeticMean(x);
        double mean_y = ArithmeticMean(y);

        double sum = 0.0;
        for (int i = 0; i < n; i++)
        {
            sum += (x[i] - mean_x) * (y[i] - mean_y);
        }
        sum /= (n - 1);

        return (sum);
    }

    /// <summary>
    /// Transposes first so that each row of xTransposed holds one channel across all samples;
    /// result[i][j] is then the covariance of channel i with channel j.
    /// </summary>
    public double[][] SampleCovarianceMatrix(double[][] x)
    {
        // x has the format: x[channel number][sample number]
        // the result is a square double matrix with the sample covariance between the colourants
        double[][] xTransposed = LinAl.Transpose(x);

        int n = xTransposed.Length;
        if (n == 0 || xTransposed[0].Length == 0)
        {
            throw new ApplicationException("Error in SampleCovarianceMatrix, empty array.");
        }
        double[][] result = new double[n][];
        for (int i = 0; i < n; i++)
        {
            result[i] = new double[n];
            for (int j = 0; j < n; j++)
            {
                result[i][j] = SampleCovariance(xTransposed[i], xTransposed[j]);
            }
        }

        return (result);
    }

    /// <summary>
    /// Square root of the dot product of derivatives and deltas; a negative sum gives NaN.
    /// </summary>
    public double CalculateDeltaF(double[] derivatives, double[] deltas)
    {
        int n = derivatives.Length;
        if (n != deltas.Length)
        {
            throw new ApplicationException("Error in CalculateDeltaF, unequal length of input arrays.");
        }

        double x = 0.0;
        for (int i = 0; i < n; i++)
        {
            x += derivatives[i] * deltas[i];
        }

        return (Math.Sqrt(x));
    }

    /// <summary>
    /// Studentised distance of the largest value above the mean; xVariance must be positive.
    /// </summary>
    public double GrubbsTestStatisticOneSidedMax(double[] x, double xMean, double xVariance)
    {
        return ((x.Max() - xMean) / Math.Sqrt(xVariance));
    }

    public double NalimovTestStatisticOneSidedMax(double[] x, double xMean, double xVariance)
    {
        int n = x.Length;

        if (n <= 1)
        {
            throw new ApplicationException("Error in NalimovTestStatisticOneSidedMax, n<=1 occured.  n=" + n.ToString());
        }

        // Scales the Grubbs statistic by sqrt(n/(n-1)); for n=5 the factor is sqrt(1.25), about
        // 1.118.
        return (GrubbsTestStatisticOneSidedMax(x, xMean, xVariance) * Math.Sqrt(n / (n - 1.0)));
    }

    /// <summary>
    /// One-sided Grubbs critical value: the t critical value at alpha/n with n-2 degrees of
    /// freedom, mapped through (n-1)/sqrt(n) * sqrt(t^2/(n-2+t^2)).
    /// </summary>
    public double GrubbsDistributionOneSided(double alpha, int n)
    {
        // With n below 3 the degrees of freedom n-2 would be zero or negative.
        if (n < 3)
        {
            throw new ApplicationException("GrubbsDistributionOneSided, n<3 not possible.");
        }

        double t = CriticialValuesOfStudentsTDistribution.CriticalValue(alpha / (double)n, n - 2);
        return (((double)(n - 1) / Math.Sqrt(n)) * Math.Sqrt((Math.Pow(t, 2)) / ((double)(n - 2) + Math.Pow(t, 2))));
    }

    /// <summary>
    /// Uses the two-sided t value at alpha/2 with n-2 degrees of freedom; n must exceed 2 for the
    /// square root to stay defined.
    /// </summary>
    public double ModifiedThompsonTau(double alpha, int n)
    {
        int degreesOfFreedom = n - 2;
        double tValue = CriticialValuesOfStudentsTDistribution.CriticalValue(alpha / 2, degreesOfFreedom);
        return ((tValue * (n - 1)) / (Math.Sqrt(n) * Math.Sqrt((double)degreesOfFreedom + Math.Pow(tValue, 2))));
    }

    /// <summary>
    /// Cumulative distribution function (random variate t).
    /// </summary>
    /// <param name="t">Random variate t.</param>
    /// <param name="n">n is the number of samples (degrees of freedom+1).</param>
    /// <returns>The probability of random variate t.</returns>
    public double StudentsTcdf(double t, int n)
    {
        // Only the one and two degree-of-freedom closed forms are handled; any other n throws.
        switch (n)
        {
            case 1:
                {
                    return (1.0 / 2.0 + 1.0 / Math.PI * Math.Atan(t));
                }
            case 2:
                {
                    return (1.0 / 2.0 + t / (2.0 * Math.Sqrt(2.0 + t * t)));       // t*t = Math.Pow(t,2) 
                }
            default:
                {
                    throw new NotImplementedException();
                }
        }
    }

    /// <summary>
    /// Calculates the ChiSquared pdf value.
    /// </summary>
    /// <param name="x">x Value.</param>
    /// <param name="n">n Degrees of freedom.</param>
    public double ChiSquared(double x, int n)
    {
        // The density is defined as zero for x <= 0, which also avoids a negative base in
        // Math.Pow.
        if (x > 0.0)
        {
            // Gamma(n/2) is (n/2 - 1)! for even n; for odd n it is the half-integer value
            // (n-1)! * sqrt(pi) / (4^((n-1)/2) * ((n-1)/2)!), e.g. sqrt(pi) for n = 1.
            return ((Math.Pow(x, (n / 2.0) - 1.0) * Math.Exp(-x / 2.0)) / (Math.Pow(2, n / 2.0) * (n % 2 == 0 ? Gamma(n / 2) : Factorial(n - 1) * Math.Sqrt(Math.PI) / (Math.Pow(4, n / 2) * Factorial(n / 2)))));
        }

        return 0.0;
    }

    /// <summary>
    /// The gamma function is an extension of the factorial to include non-integer 
    /// arguments and real numbers and complex numbers.
    /// </summary>
    /// <param name="n">Natural number.</param>
    /// <returns>Gamma(n) calculates the Gamma function to a natural number, {Gamma}(n) = (n - 1)!.</returns>
    public int Gamma(int n)
    {
        // Gamma(n) = (n-1)!, so Gamma(5) = 4! = 24; zero and negative arguments throw.
        if (n > 0)
        {
            return Factorial(n - 1);
        }
        else
        {
            throw new NotImplementedException("Gamma for not natural numbers.");
        }
    }

    /// <summary>
    /// Factorial iterative function.
    /// </summary>
    /// <param name="n">Natural number.</param>
    /// <returns>n!</returns>
    public int Factorial(int n)
    {
        // Returns 1 for n <= 0; int overflows silently above 12! without a checked context.
        int m = 1;
        for (int i = 1; i < n + 1; i++)
        {
            m *= i;
        }

        return m;
    }
}
