using System;
using System.Linq;
using Selratia.Domain.Interfaces.Computation.Numerics;

namespace Selratia.Computation.Numerics.Outlier
{
    /// <summary>
    /// This class implements different outlier detectors.
    /// </summary>
    public class OutlierDetection : IOutlierDetection
    {
        /// <summary>
        /// The statistical functions
        /// </summary>
        private readonly IStatisticalFunctions statisticalFunctions;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlierDetection"/> class.
        /// </summary>
        /// <param name="statisticalFunctions">The statistical functions.</param>
        public OutlierDetection(IStatisticalFunctions statisticalFunctions)
        {
            this.statisticalFunctions = statisticalFunctions;
        }

        /// <summary>
        /// Used to detect Outliers.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="alpha">The alpha.</param>
        /// <returns></returns>
        public int DetectOutlier(double[] values, double alpha)
        {
            // Only the modified Thompson tau test is reachable from outside. It returns the index
            // of at most one value, or -1 when no value qualifies.
            return DetectOutlierModifiedThompsonTau(values, alpha);
        }

        /// <summary>
        /// Used to detect outlier. Described in "Quality Control in Analytical Chemistry, J. Gottahls and G. Bauer, John Wiley & Sons, 2003
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="alpha">The alpha value.</param>
        /// <returns></returns>
        private int DetectOutlierModifiedThompsonTau(double[] values, double alpha)
        {
            // if two values lay closing the variance is zere, the deviance too and outlier detection does not work.
            // therefor the parameters are nor considered for outlier remove if less than three values are avvailable
            var n = values.Length;
            if (n < 3)
                return -1;

            var mean = statisticalFunctions.ArithmeticMean(values);
            var std = Math.Sqrt(statisticalFunctions.SampleVariance(values));
            var deviations = new double[n];

            for (int i = 0; i < n; i++)
                deviations[i] = Math.Abs(values[i] - mean);

            var max = deviations.Max();
            // With ties, IndexOf returns the first index that holds the largest deviation, so only
            // that index is reported.
            var maxIndex = Array.IndexOf(deviations, max);

            var tau = statisticalFunctions.ModifiedThompsonTau(alpha, n);
            // The comparison is strict, so when all values are equal the deviations and std are
            // all zero and -1 is returned. Example: {1, 1, 1, 10} has mean 3.25 and largest
            // deviation 6.75 at index 3. That index is reported when 6.75 exceeds tau times the
            // standard deviation.
            if (deviations[maxIndex] > tau * std)
                return maxIndex;
            else
                return -1;
        }

        private int DetectOutlierUnknown(double[] values, double alpha)
        {
            var a = alpha / 3.33333333333333333; // Master
            var f = alpha / 0.033724537973829760; // Probe
            var minAbweichungMedianMedian = alpha / 5.0;

            var n = values.Length;

            // if too less parameters, no Outlier test
            if (n < 3)
                return -1;

            var sortedValues = new double[n];
            Array.Copy(values, sortedValues, n);

            Array.Sort(sortedValues);

            var x = MedianFromSortedValues(sortedValues);

            var di = new double[n];

            for (int i = 0; i < n; i++)
            {
                di[i] = Math.Abs(values[i] - x);
            }
            var indexMaxDi = 0;
            var maxDi = di[0];

            for (int i = 1; i < n; i++)
            {
                if (maxDi < di[i])
                {
                    maxDi = di[i];
                    indexMaxDi = i;
                }
            }

            var sortedDi = new double[n];
            Array.Copy(di, sortedDi, n);
            Array.Sort(sortedDi);

            if (sortedDi[n - 1] < minAbweichungMedianMedian)
                return -1;

            var tAlpha2 = Functions.CriticialValuesOfStudentsTDistribution.CriticalValue(alpha / 2, n - 1);
            var medianDi = MedianFromSortedValues(sortedDi);
            var mittelNTausend = f * medianDi;

            if (sortedDi[n - 1] > mittelNTausend * tAlpha2 || sortedDi[n - 1] > a * x)
            {
                return indexMaxDi;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Calculates the median from sorted values.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <returns></returns>
        private double MedianFromSortedValues(double[] values)
        {
            // Expects values that are non-empty and sorted ascending. Example: {1, 2, 4, 9} gives
            // (2 + 4) / 2 = 3, and {1, 2, 4} gives 2.
            var n = values.Length;

            // detect even/odd for mittelwert of two values
            if (n % 2 == 0)
                return (values[n / 2] + values[n / 2 - 1]) / 2.0;
            else
                return values[(n - 1) / 2];
        }
    }
}
