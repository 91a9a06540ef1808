using Selratia.Compute.Services.Numerics;

namespace Selratia.Compute.Services.Colorimetry.AstmE2022;

/// <summary>
/// Immutable by API only: the value array passed to the constructor is stored without copying, so
/// later writes by the caller show through. A default instance has a null array, which equality and
/// hashing tolerate but Length and Values do not.
/// </summary>
public readonly struct DiscreteSpectrum :
    IEquatable<DiscreteSpectrum>
{
    private readonly int _startWavelength;
    private readonly int _endWavelength;
    private readonly int _step;
    
    /// <summary>
    /// Gets the start wavelength of the spectrum.
    /// </summary>
    public int StartWavelength => _startWavelength;
    
    /// <summary>
    /// Gets the end wavelength of the spectrum.
    /// </summary>
    public int EndWavelength => _endWavelength;
    
    /// <summary>
    /// Gets the step size between wavelengths.
    /// </summary>
    public int Step => _step;
    
    /// <summary>
    /// Array of values in the spectrum.
    /// </summary>
    private readonly double[] _values;

    public DiscreteSpectrum(int startWavelength, int endWavelength, int step, double[] values)
    {
        ValidateRange(startWavelength, endWavelength, step);

        // Sample count must match the range exactly, e.g. 370 to 780 at 5 gives (410 / 5) + 1 = 83
        // values.
        if (values.Length != ((endWavelength - startWavelength) / step + 1))
            throw new ArgumentException("has incorrect size", nameof(values));
        
        _startWavelength = startWavelength;
        _endWavelength = endWavelength;
        _step = step;
        _values = values;
    }

    /// <summary>
    /// Adjusts the range of the spectrum to a new start and end wavelength.
    /// </summary>
    /// <param name="newStart">The new start wavelength.</param>
    /// <param name="newEnd">The new end wavelength.</param>
    /// <returns>A new <see cref="DiscreteSpectrum"/> with the adjusted range.</returns>
    public DiscreteSpectrum AdjustRange(int newStart, int newEnd)
    {
        if (newStart == StartWavelength && newEnd == EndWavelength)
        {
            // No adjustment needed
            return this;
        }
        
        // Must be validated against the current step, so the new range needs to be a multiple of
        // it; the new start is not required to be on the old grid, and the offset division
        // truncates toward zero if it is not.
        ValidateRange(newStart, newEnd, Step);
        
        var newCount = (newEnd - newStart) / Step + 1;
        var newValues = new double[newCount];

        var index = 0;
        // May be negative when the new range starts before this one; the clamp below then repeats
        // the first value.
        var thisOffset = (newStart - StartWavelength) / Step;
        // Inside the loop, the relationship is:
        // Index = (currentWavelength - StartWavelength) / Step
        // So, (currentWavelength - StartWavelength) == Index * Step
        // => currentWavelength == StartWavelength + Index * Step
        while (index < newCount)
        {
            // Wavelengths outside the original range take the nearest end value instead of zero,
            // e.g. trimming 370..780 to 360..780 at step 5 copies the 370 value into 360 and 365.
            newValues[index] = _values[Math.Clamp(thisOffset, 0, _values.Length-1)];
            ++index;
            ++thisOffset;
        }

        return new DiscreteSpectrum(newStart, newEnd, Step, newValues);
    }

    /// <summary>
    /// Refines the spectrum step (wavelength resolution) to the specified new step
    /// </summary>
    /// <param name="newStep">The new step size in nanometers.</param>
    /// <returns>A new <see cref="DiscreteSpectrum"/> with the refined step.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the new step is out of range.</exception>
    /// <remarks>
    /// <para>
    /// This method increases the wavelength resolution of the spectrum by interpolating
    /// between existing data points. The new step must be smaller than or equal to the current step.
    /// </para>
    /// <para>
    /// For 5nm to 1nm conversions (ratio of 5), Sprague interpolation is used. For all other
    /// ratios, Lagrange interpolation is applied.
    /// </para>
    /// </remarks>
    public DiscreteSpectrum RefineStep(int newStep)
    {
        if (newStep > Step)
            throw new ArgumentOutOfRangeException(nameof(newStep), newStep, "step is out of range");
        
        if (newStep == Step)
        {
            // No refinement needed
            return this;
        }

        // Only an exact ratio of 5 (e.g. 5 to 1) goes to Sprague; any other ratio, including
        // non-divisors like 5 to 2, goes to Lagrange.
        if (newStep * 5 == Step)
            return SpragueInterpolation.Interpolate(this);
        
        return LagrangeInterpolation.InterpolateSpectrum(this, newStep);
    }

    /// <summary>
    /// Computes the sum of all spectral values in the discrete spectrum using numerically stable summation.
    /// </summary>
    /// <returns>The sum of the spectral values.</returns>
    public double SumOfValues => Sum.SumOrdered(_values);

    /// <summary>
    /// Gets the number of samples in the spectrum.
    /// </summary>
    public int Length => _values.Length;

    /// <summary>
    /// Gets an enumerable collection of the spectral values.
    /// </summary>
    public IEnumerable<double> Values => _values;
    
    /// <summary>
    /// Returns a read-only view of the value samples for performance.
    /// </summary>
    public ReadOnlySpan<double> AsSpan() => _values.AsSpan();

    /// <summary>
    /// Multiplies the current spectrum with another spectrum element-wise.
    /// </summary>
    /// <param name="other">The other spectrum to multiply.</param>
    /// <returns>A new <see cref="DiscreteSpectrum"/> with the resulting values.</returns>
    /// <exception cref="InvalidOperationException">Thrown when step sizes are incompatible.</exception>
    /// <remarks>
    /// <para>
    /// This method requires that the step size of this spectrum is a multiple of the step size of <paramref name="other"/>.
    /// The other spectrum is sampled at the wavelengths of this spectrum before multiplication.
    /// </para>
    /// <para>
    /// The resulting spectrum has the step and covers the full wavelength range
    /// of the current spectrum.
    /// </para>
    /// </remarks>
    public DiscreteSpectrum MultiplyWith(DiscreteSpectrum other)
    {
        // Other must be at least as fine as this spectrum, e.g. 5 over 1 gives skip 5, while 1
        // over 5 leaves a nonzero remainder and throws.
        if (Step % other.Step != 0)
        {
            throw new InvalidOperationException("Incompatible step values for multiplication.");
        }

        var skip = Step / other.Step;
        // Aligns other to this start so that other's index 0 matches this index 0 and stepping by
        // skip lands on the same wavelengths.
        other = other.AdjustRange(StartWavelength, EndWavelength);

        var idx = 0;
        // Copies so the product never writes into this spectrum's shared array.
        var result = Values.ToArray();
        for (var i = 0; i < _values.Length; i++)
        {
            result[i] *= other._values[idx];
            idx += skip;
        }

        return new DiscreteSpectrum(StartWavelength, EndWavelength, Step, result);
    }
    
    /// <summary>
    /// Wavelength start and end must be increasing and must have exact ratio to interval.
    /// </summary>
    /// <param name="startWavelength">Start wavelength of the observer data covered.</param>
    /// <param name="endWavelength">End wavelength of the observer data covered.</param>
    /// <param name="step">Wavelength step of the spectrum.</param>
    /// <exception cref="ArgumentException">If values do not pass requirements.</exception>
    private static void ValidateRange(int startWavelength, int endWavelength, int step)
    {
        if (endWavelength < startWavelength)
            throw new ArgumentException(
                "end wavelength must not be before start wavelength.",
                nameof(endWavelength));

        if (step <= 0)
            throw new ArgumentOutOfRangeException(nameof(step),
                "must be positive");

        // Ensures start, end and step give a whole sample count; an end equal to start is allowed
        // and yields one sample.
        if ((endWavelength - startWavelength) % step != 0)
            throw new ArgumentOutOfRangeException(
                nameof(step),
                "wavelength range must be a multiple of step");
    }

    internal RowVector AsRowVector() => new(_values);
    
    internal ColumnVector AsColumnVector() => new(_values);

    public override bool Equals(object? obj)
    {
        if (obj is DiscreteSpectrum other)
        {
            return Equals(other);
        }
        return false;
    }

    public bool Equals(DiscreteSpectrum other)
    {
        if (StartWavelength != other.StartWavelength) return false;
        if (EndWavelength != other.EndWavelength) return false;
        if (Step != other.Step) return false;
        // Both null only for default instances, which then compare equal.
        if (_values == null && other._values == null) return true;
        if (_values == null || other._values == null) return false;
        if (_values.Length != other._values.Length) return false;
        return _values.SequenceEqual(other._values);
    }

    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(StartWavelength);
        hashCode.Add(EndWavelength);
        hashCode.Add(Step);
        if (_values is not null)
        {
            foreach (var value in _values)
            {
                hashCode.Add(value);
            }
        }

        return hashCode.ToHashCode();
    }

    public static bool operator ==(DiscreteSpectrum left, DiscreteSpectrum right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(DiscreteSpectrum left, DiscreteSpectrum right)
    {
        return !left.Equals(right);
    }
}
