using System;
using System.Linq;
using Selratia.Compute.Services.Colorimetry.AstmE2022;

namespace Selratia.Compute.Services.Numerics
{
    /// <summary>
    /// Provides Lagrange interpolation utilities for spectral data.
    /// </summary>
    public static class LagrangeInterpolation
    {

        public static double[][] GetCoefficients(int numPoints, int point, int numSteps)
        {
            if (numPoints < 2)
                throw new ArgumentException("Number of points must be at least 2.", nameof(numPoints));

            if (numSteps < 1)
                throw new ArgumentException("Number of steps must be at least 1.", nameof(numSteps));

            // Produces numSteps - 1 rows, one for each fractional position point + step / numSteps
            // with step from 1 to numSteps - 1; the integer position itself is left to the caller.
            // Example: numSteps 5 gives rows for offsets 0.2, 0.4, 0.6 and 0.8.
            return Enumerable.Range(1, numSteps - 1)
                .Select(step => Enumerable.Range(0, numPoints)
                .Select(j =>
                    CalculateLagrangeCoefficient(j, numPoints, numSteps, point, step)
                ).ToArray()
            ).ToArray();
        }

        private static double CalculateLagrangeCoefficient(int j, int numPoints, int numSteps, int point, int step)
        {
            // Node positions are 0 .. numPoints-1, so point chooses which interval between nodes
            // is being filled.
            double r = point + (double)step / numSteps;

            double rj = j;

            // Precompute product of (r - i) / (rj - i) for all i not equal to j
            return Enumerable.Range(0, numPoints)
                .Where(i => i != j)
                .Select(i => (r - i) / (rj - i))
                .Aggregate(1.0, (Ljr, x) => Ljr * x);
        }


        /// <summary>
        /// Validates that the output interval is exactly smaller than the input interval <br/>
        /// Validates that the input interval is a multiple of the output interval.
        /// </summary>
        /// <param name="inputIntervalNm">The number of plaes between values in nm.</param>
        /// <param name="outputIntervalNm">The target number of plaes between values in nm.</param>
        /// <exception cref="InvalidOperationException"/>
        private static void ValidateIntervals(int inputIntervalNm, int outputIntervalNm)
        {
            // Interval checks come first so that a zero or non-dividing target throws before the
            // integer division below.
            if (outputIntervalNm >= inputIntervalNm)
                throw new InvalidOperationException($"Output interval must be smaller than input interval.");

            if (inputIntervalNm % outputIntervalNm != 0)
                throw new InvalidOperationException($"Input interval must be a multiple of Output interval.");
        }

        /// <summary>
        /// Interpolates the spectral data to a finer resolution using Vector based Lagrange interpolation.
        /// </summary>
        /// <param name="intervalNm">The original wavelength interval (e.g., 10nm, 20, etc.)</param>
        /// <param name="values">The spectral reflectance or intensity values.</param>
        /// <param name="targetIntervalNm">The Output wavelength interval (e.g., 1nm, 5, etc.)</param>
        public static double[] InterpolateSpectrum(int intervalNm, ReadOnlySpan<double> values, int targetIntervalNm)
        {
            ValidateIntervals(intervalNm, targetIntervalNm);

            //  add anz vals with interpolated values at edges
            double[] interpolatedValues = new double[(values.Length - 1) * (intervalNm / targetIntervalNm) + 1];

            if (values.Length < 3)
                throw new ArgumentOutOfRangeException(nameof(values), "Must have at least 3 values");

            int sampleCount = intervalNm / targetIntervalNm;
            int outIndex = 0;

            // at start
            var coefficientsStart = GetCoefficients(3, 0, sampleCount);
            outIndex = InterpolateEdge(0, values.Slice(0, 3), outIndex, interpolatedValues, coefficientsStart);

            // Interior intervals use four points centred on the interval i to i+1, with nodes i-1
            // to i+2.
            var coefficientsMid = GetCoefficients(4, 1, sampleCount);
            for (int i = 1; i < values.Length - 2; i++)
            {
                outIndex = InterpolateInterior(i, values, outIndex, interpolatedValues, coefficientsMid);
            }

            // at end
            var coefficientsEnd = GetCoefficients(3, 1, sampleCount);
            InterpolateEdge(1, values.Slice(values.Length - 3, 3), outIndex, interpolatedValues, coefficientsEnd);
            // The last measured value is not written by InterpolateEdge, so it is copied in here.
            interpolatedValues[^1] = values[^1];

            return interpolatedValues;
        }

        /// <summary>
        /// Interpolates the spectral data to a finer resolution using Vector based Lagrange interpolation.
        /// </summary>
        /// <param name="spectrum">The spectrum object to interpolate.</param>
        /// <param name="targetIntervalNm">The Output wavelength interval (e.g., 1nm, 5, etc.)</param>
        public static DiscreteSpectrum InterpolateSpectrum(DiscreteSpectrum spectrum, int targetIntervalNm)
        {
            var interpolatedValues = InterpolateSpectrum(spectrum.Step, spectrum.AsSpan(), targetIntervalNm);

            // Assumes the spectrum's Step is an integer number of nanometres; start and end
            // wavelengths are kept and only the step changes.
            return new DiscreteSpectrum(spectrum.StartWavelength, spectrum.EndWavelength, targetIntervalNm, interpolatedValues);
        }

        private static int InterpolateEdge(int inputIndex, ReadOnlySpan<double> values, int outputIndex, Span<double> output, double[][] coefficients)
        {
            // Each interval begins with the exact measured value at its left node, followed by the
            // interpolated points.
            output[outputIndex++] = values[inputIndex];

            foreach (var coefficient in coefficients)
            {
                double sum = 0;
                for (int j = 0; j < values.Length; j++)
                    sum += values[j] * coefficient[j];
                output[outputIndex++] = sum;
            }

            return outputIndex;
        }

        private static int InterpolateInterior(int inputIndex, ReadOnlySpan<double> values, int outputIndex, Span<double> output, double[][] coefficients)
        {
            output[outputIndex++] = values[inputIndex];

            // Window starts one sample before inputIndex, so the caller must keep inputIndex
            // between 1 and Length - 3.
            var interpolationRange = values.Slice(inputIndex - 1, 4);

            foreach (var coefficient in coefficients)
            {
                double sum = 0;
                for (int j = 0; j < interpolationRange.Length; j++)
                    sum += interpolationRange[j] * coefficient[j];
                output[outputIndex++] = sum;
            }

            return outputIndex;
        }

        /// <summary>
        /// Interpolates a vector to a larger size according to the interpolation factor.
        /// </summary>
        /// <param name="interpolationFactor">The factor (number of output values per input value) by which to scale the input vector (e.g.,  20 = 20nm to 1nm).</param>
        /// <param name="vector">The input vector of values.</param>
        /// <returns>A new vector with interpolated values, resized by the interpolation factor.</returns>
        public static double[] InterpolateVector(int interpolationFactor, double[] vector)
        {
            // Builds a lazily evaluated interpolation matrix and multiplies it by the vector. Each
            // element is computed only when it is read, so the product is not stored.
            var lagrangeMatrix = new LagrangeMatrix(interpolationFactor, 1, vector.Length);
            var interpolatedVector = new MatrixProduct(lagrangeMatrix, new ColumnVector(vector));
            return Enumerable.Range(0, interpolatedVector.NumRows).Select(i => interpolatedVector[i, 0]).ToArray();
        }
    }

    /// <summary>
    /// Represents a Lagrange interpolation matrix for expanding a measured vector to a higher interval resolution.
    /// </summary>
    /// <remarks>
    /// A Lagrange interpolation matrix by its column and row can be determined by the within how many intervals the value reference is
    /// divided and how many steps it spans.
    ///
    /// ColumnVector: reference interval: 20nm,  5*20 = 100nm <br/>
    /// 1  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .

    /// Row/Interval: between (input-set)intervals (ValuesPerInterval), total steps (=ratio) <br/>
    /// ------------- inside 4th bracket => [1,2,3,4], addressing the intervals: [2,3,4,5]  <br/>
    ///  0 - 1, .5,  1  => 0.636506,  0.529771,  - 0.181353,  0.015076 <br/>
    ///  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .

    ///  4 - 1, .5,  1  => 0.029503, 0.926374, 0.068315, - 0.024191 <br/>
    ///	 .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .

    /// 99 - 4, .5, 25  => 0.3342391, 0.7578006, - 0.0996163, 0.0075767 <br/>
    /// .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .

    ///100 - 5, .5,  1  => 1.000000, 0.000000, 0.000000, 0.000000 <br/>
    /// .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  .  . <br/>

    /// interpolatedIndex / interpolationFactor                             => index of required measurement <br/>
    /// interpolatedIndex % interpolationFactor                             => positions in-between measurements <br/>
    /// numMeasurements - 1   * interpolationInterval / interpolationStep   => numRows (100nm)/sampleInterval (20nm), sampleRatio+1 (5  * 20nm = 100nm  /  20nm ) <br/>

    /// LagrangeMatrix : Matrix <br/>
    ///
    /// { 1->  x x x x x x x x x x x x x x x x x x x x x }         0.636506   0.529771  -0.181353   0.015076 <br/>
    /// { .  x x x x x x x x x x x x x x x x x x x x x }         .           .           .         . <br/>
    /// { .   x x x x x x x x x x x x x x x x x x x x x }         .           .           .         . <br/>
    /// { .    x x x x x x x x x x x x x x x x x x x x x }        .           .           .         . <br/>
    /// { .     x x x x x x x x x x x x x x x x x x x x x }       .           .           .         . <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    /// { .       x x x x x x x x x x x x x x x x x x x x x }      0.029503   0.926374   0.068315  -.024191 <br/>
    /// { .        x x x x x x x x x x x x x x x x x x x x x }     .           .           .         . <br/>
    /// { .         x x x x x x x x x x x x x x x x x x x x x }    .           .           .         . <br/>
    /// { .          x x x x x x x x x x x x x x x x x x x x x }   .           .           .         . <br/>
    /// { .           x x x x x x x x x x x x x x x x x x x x x }  .           .           .         . <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    /// { .                  x x x x x x x x x x x x x x x x x x x x x } .           . <br/>
    /// { .                   x x x x x x x x x x x x x x x x x x x x x } .         . <br/>
    /// { .                    x x x x x x x x x x x x x x x x x x x x x } .       . <br/>
    /// { .                     x x x x x x x x x x x x x x x x x x x x x } .     . <br/>
    /// { .                      x x x x x x x x x x x x x x x x x x x x x }.    . <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    /// { .                             x x x x x x x x x x x x x x x x x x x x x} . <br/>
    /// { .                              x x x x x x x x x x x x x x x x x x x x x} . <br/>
    /// { .                               x x x x x x x x x x x x x x x x x x x x x} . <br/>
    /// { .                                x x x x x x x x x x x x x x x x x x x x x} . <br/>
    /// { .                                 x x x x x x x x x x x x x x x x x x x x x} . <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    /// { .                                        5 -> x x x x x x x x x x x x x x x x x x x } <br/>
    ///  0.3342391    0.7578006  -0.0996163   0.0075767 <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    /// .                                                                  . <br/>
    ///                  0.000000    0.000000    1.000000 <br/>
    ///                </remarks>
    internal class LagrangeMatrix : IMatrix
    {
        private readonly int _stepRatio;
        private readonly int _numMeasurements;

        /// <summary>
        /// The different coefficients for before the first position by steps list<br/>
        /// { 0.636506   0.529771  -0.181353   0.015076 <br/>
        ///	.            .           .         . <br/>
        /// .            .           .         . <br/>
        /// .            .           .         . <br/>
        /// .            .           .         . } <br/>
        /// </summary>
        private readonly double[][] _atStart;

        /// <summary>
        /// The different coefficients in between the first and last position by steps list<br/>
        /// { 0.635579    0.528155   -0.179772    0.014461 <br/>
        /// .             .          .            . <br/>
        /// .             .          .            .<br/>
        /// .             .          .            .<br/>
        /// .             .          .            .} <br/>
        /// </summary>
        private readonly double[][] _middle;

        /// <summary>
        /// The different coefficients after the last position by steps list<br/>
        /// { 0.4897909    0.7778126  -0.0461730    0.0149770 <br/>
        /// .            .          .         . <br/>
        /// .            .          .         . <br/>
        /// .            .          .         . <br/>
        /// .            .          .         . } <br/>
        /// </summary>
        private readonly double[][] _atEnd;

        public LagrangeMatrix(int interpolationInterval, int interpolationStep, int numMeasurements)
        {
            _numMeasurements = numMeasurements;
            // Integer division: an interval that is not a multiple of the step is truncated.
            _stepRatio = interpolationInterval / interpolationStep;

            // The first row of each table is a unit vector that reproduces the measured value at
            // the node itself, so a row index equal to interpolatedIndex % _stepRatio selects the
            // right coefficients.
            var value = new double[] { 1, 0, 0 };
            var measurementCoefficients = LagrangeInterpolation.GetCoefficients(3, 0, _stepRatio);

            var index = 0;
            var combined = new double[1 + measurementCoefficients.Length][];
            combined[index] = value;
            index++;

            var srcSpan = new ReadOnlySpan<double[]>(measurementCoefficients);
            srcSpan.CopyTo(new Span<double[]>(combined).Slice(index, srcSpan.Length));
            index += srcSpan.Length;

            _atStart = combined;

            value = new double[] { 0, 1, 0, 0 };
            measurementCoefficients = LagrangeInterpolation.GetCoefficients(4, 1, _stepRatio);

            index = 0;
            combined = new double[1 + measurementCoefficients.Length][];
            combined[index] = value;
            index++;

            srcSpan = new ReadOnlySpan<double[]>(measurementCoefficients);
            srcSpan.CopyTo(new Span<double[]>(combined).Slice(index, srcSpan.Length));
            index += srcSpan.Length;

            _middle = combined;

            value = new double[] { 0, 1, 0 };
            measurementCoefficients = LagrangeInterpolation.GetCoefficients(3, 1, _stepRatio);

            index = 0;
            combined = new double[1 + measurementCoefficients.Length][];
            combined[index] = value;
            index++;

            srcSpan = new ReadOnlySpan<double[]>(measurementCoefficients);
            srcSpan.CopyTo(new Span<double[]>(combined).Slice(index, srcSpan.Length));
            index += srcSpan.Length;

            _atEnd = combined;

            // Example: 6 measurements with a ratio of 20 give 1 + 5 * 20 = 101 rows.
            NumRows = 1 + (numMeasurements - 1) * _stepRatio;
            NumColumns = numMeasurements;
        }
        public int NumRows { get; private set; }
        public int NumColumns { get; private set; }

        public double this[int interpolatedIndex, int measuredIndex]
        {
            get
            {
                if (interpolatedIndex < 0 || interpolatedIndex >= NumRows)
                    throw new ArgumentOutOfRangeException(nameof(interpolatedIndex));

                if (measuredIndex < 0 || measuredIndex >= NumColumns)
                    throw new ArgumentOutOfRangeException(nameof(measuredIndex));
                
                var measurementIndex = interpolatedIndex / _stepRatio;
                var inBetweenIndex   = interpolatedIndex % _stepRatio;

                // Row blocks follow InterpolateSpectrum: a three-point start window, four-point
                // interior windows, a three-point end window, and the final measured value on the
                // last row.
                if (measurementIndex == 0)
                {
                    if (measuredIndex >= 3)
                        return 0;

                    return _atStart[inBetweenIndex][measuredIndex];
                }
                else if (measurementIndex < _numMeasurements - 2)
                {
                    // Nonzero only for the columns measurementIndex - 1 to measurementIndex + 2,
                    // the four-point window.
                    if (measurementIndex- 1 > measuredIndex || measuredIndex >= measurementIndex + 3)
                        return 0;

                    return _middle[inBetweenIndex][measuredIndex - measurementIndex + 1];
                }
                else if (measurementIndex == _numMeasurements - 2)
                {
                    // Columns measurementIndex - 1 to measurementIndex + 1; the end table is
                    // indexed from the window's first column.
                    if (measurementIndex - 1 > measuredIndex || measuredIndex >= measurementIndex + 2)
                        return 0;

                    return _atEnd[inBetweenIndex][measuredIndex - measurementIndex + 1];
                }
                else if (measurementIndex == _numMeasurements - 1)
                {
                    if (measuredIndex != NumColumns - 1)
                        return 0;

                    return 1;
                } 

                return 0;
            }
        }
    }
}
