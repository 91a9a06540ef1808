using Selratia.Compute.Services.Numerics;

namespace Selratia.Compute.Services.Colorimetry.AstmE2022;

/// <summary>
/// Represents tristimulus weighting factors for a single X, Y and Z channel of the standard observer.
/// </summary>
public readonly struct TristimulusWeightingFactors
{
    private readonly double[] _weights;

    private const int AstmTableFixedPrecisionNumDigits = 3;
    
    public int StartWavelength { get; }
    
    public int Interval { get; }
    
    public int EndWavelength { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TristimulusWeightingFactors"/> struct.
    /// </summary>
    /// <param name="cmfSpd">Spectrum containing color matching function values.</param>
    /// <param name="tableInterval">The interval for the weighting factors table.</param>
    /// <param name="k">The normalization factor.</param>
    /// <param name="bandpassCorrection">Optional bandpass correction function.</param>
    /// <exception cref="ArgumentException">Thrown when table interval is not a multiple of the CMF spectrum step or when the range is not a multiple of the table interval.</exception>
    public TristimulusWeightingFactors(
        DiscreteSpectrum cmfSpd,
        int tableInterval,
        double k,
        Func<int, BandpassCorrectionMatrix>? bandpassCorrection = null)
    {
        // Each table row must fall on a CMF sample, e.g. a table interval of 10 over a 1 nm CMF.
        if (tableInterval % cmfSpd.Step != 0)
            throw new ArgumentException("must be a multiple of Step.", nameof(tableInterval));

        // Row count below depends on this exact division, e.g. 360 to 780 at 10 gives 43 rows.
        if ((cmfSpd.EndWavelength - cmfSpd.StartWavelength) % tableInterval != 0)
            throw new ArgumentException(
                $"range of spectrum must be a multiple of ${tableInterval}.", nameof(tableInterval));
        
        StartWavelength = cmfSpd.StartWavelength;
        EndWavelength = cmfSpd.EndWavelength;
        Interval = tableInterval;
        
        var numRows = (EndWavelength - StartWavelength) / tableInterval + 1;
        
        // Maps the fine CMF samples onto the table rows; bandpass correction, when given, is
        // applied after it as a second factor.
        var interpolationMatrix = new LagrangeMatrix(tableInterval, cmfSpd.Step, numRows);
        var geometry = bandpassCorrection != null
            ? new MatrixProduct(interpolationMatrix, bandpassCorrection(numRows))
            : (IMatrix)interpolationMatrix;
        // A single row vector times the geometry yields one weight per column, scaled by the
        // shared k.
        var transformation = new MatrixProduct(cmfSpd.AsRowVector(), geometry);
        _weights = Enumerable.Range(0, transformation.NumColumns)
            .Select(j => k * transformation[0, j])
            .ToArray();
    }

    /// <summary>
    /// Gets the weighting factor at the specified row index.
    /// </summary>
    /// <param name="row">The row index.</param>
    /// <returns>The weighting factor value.</returns>
    public double GetWeight(int row) => _weights[row];

    /// <summary>
    /// Gets the sum of all weighting factors representing the white point.
    /// </summary>
    /// <returns>The white point sum using numerically stable summation.</returns>
    public double WhitePoint => Sum.SumOrdered(_weights);
    
    /// <summary>
    /// Rounds each weight to the given decimals before summing, so the result matches a sum over a
    /// printed table, e.g. 0.0014 and 0.0014 round to 0.001 each and sum to 0.002, not 0.003.
    /// </summary>
    public string ComputeChecksum(int decimals = AstmTableFixedPrecisionNumDigits)
    {
        var shift = Math.Pow(10, decimals);
        var sum = _weights
            .Select(v => (int)Math.Round(v * shift))
            .Sum();
        return (sum / shift).ToString($"F{decimals}", System.Globalization.CultureInfo.InvariantCulture);
    }
    
    private static double Round(double val, int decimals)
    {
        var shift = Math.Pow(10, decimals);
        // Same int cast limit as the checksum applies to each rounded value.
        return (int) Math.Round(val * shift) / shift;
    }

    /// <summary>
    /// Gets the number of rows in the weighting factors table.
    /// </summary>
    public int NumRows => _weights.Length;
    
    public ReadOnlySpan<double> AsReadOnlySpan() => _weights.AsSpan();

    /// <summary>
    /// Gets all weighting factor values rounded to the specified number of decimal places.
    /// </summary>
    /// <param name="decimals">The number of decimal places to round to.</param>
    /// <returns>A read-only collection of rounded values.</returns>
    public IReadOnlyCollection<double> GetRoundedValues(int decimals = AstmTableFixedPrecisionNumDigits) =>
        _weights.Select(v => Round(v, decimals)).ToArray();
}
