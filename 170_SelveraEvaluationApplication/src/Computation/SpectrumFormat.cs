namespace Selvera.Evaluation.Application.Computation;

/// <summary>
/// Describes a reflectance-factor spectrum sampling grid: where the wavelength axis starts,
/// its spacing in nanometers, and how many values it carries.
/// </summary>
/// <remarks>
/// The canonical format is 360–780 nm / 10 nm / 43 values (<see cref="R3601043"/>).
/// </remarks>
public sealed class SpectrumFormat
{
    /// <summary>400–700 nm at 20 nm → 16 values.</summary>
    public static readonly SpectrumFormat R4002016 = new(400, 20, 16);

    /// <summary>400–700 nm at 10 nm → 31 values.</summary>
    public static readonly SpectrumFormat R4001031 = new(400, 10, 31);

    /// <summary>380–730 nm at 10 nm → 36 values.</summary>
    public static readonly SpectrumFormat R3801036 = new(380, 10, 36);

    /// <summary>360–740 nm at 20 nm → 20 values.</summary>
    public static readonly SpectrumFormat R3602020 = new(360, 20, 20);

    /// <summary>360–700 nm at 10 nm → 35 values.</summary>
    public static readonly SpectrumFormat R3601035 = new(360, 10, 35);

    /// <summary>360–740 nm at 10 nm → 39 values.</summary>
    public static readonly SpectrumFormat R3601039 = new(360, 10, 39);

    /// <summary>360–750 nm at 10 nm → 40 values.</summary>
    public static readonly SpectrumFormat R3601040 = new(360, 10, 40);

    /// <summary>400–700 nm at 5 nm → 61 values.</summary>
    public static readonly SpectrumFormat R4000561 = new(400, 5, 61);

    /// <summary>360–700 nm at 5 nm → 69 values.</summary>
    public static readonly SpectrumFormat R3600569 = new(360, 5, 69);

    /// <summary>370–780 nm at 5 nm → 83 values.</summary>
    public static readonly SpectrumFormat R3700583 = new(370, 5, 83);

    /// <summary>380–730 nm at 5 nm → 71 values.</summary>
    public static readonly SpectrumFormat R3800571 = new(380, 5, 71);

    /// <summary>360–700 nm at 20 nm → 18 values.</summary>
    public static readonly SpectrumFormat R3602018 = new(360, 20, 18);

    /// <summary>360–780 nm at 10 nm → 43 values (canonical grid).</summary>
    public static readonly SpectrumFormat R3601043 = new(360, 10, 43);

    /// <summary>Sentinel for an uncatalogued or wildcard format. Compared by reference only.</summary>
    public static readonly SpectrumFormat Wildcard = new(0, 0, 0);

    /// <summary>
    /// The full, ordered list of formats known to this client. Used by
    /// <see cref="TryLookup(int, int, int)"/> to resolve arbitrary axes against a known shape.
    /// </summary>
    private static readonly IReadOnlyList<SpectrumFormat> Defined =
    [
        R4002016, R4001031, R3801036, R3602020, R3601035, R3601039, R3601040,
        R4000561, R3600569, R3700583, R3800571, R3602018, R3601043,
    ];

    /// <summary>
    /// Resolves a spectrum shape to a known <see cref="SpectrumFormat"/> by its number of values,
    /// or returns <c>null</c> if no known format matches.
    /// </summary>
    /// <param name="valuesCount">The number of reflectance values in the spectrum.</param>
    /// <returns>
    /// The first known format with that number of values, or <c>null</c>.
    /// </returns>
    public static SpectrumFormat? TryLookup(int valuesCount) =>
        Defined.FirstOrDefault(f => f.ValuesCount == valuesCount);

    /// <summary>
    /// Resolves a spectrum shape to a known <see cref="SpectrumFormat"/> by matching the triple
    /// <paramref name="firstValue"/> + <paramref name="step"/> + <paramref name="valuesCount"/>.
    /// </summary>
    /// <param name="firstValue">The wavelength (nm) of the first value on the axis.</param>
    /// <param name="step">The nanometer spacing between consecutive values.</param>
    /// <param name="valuesCount">The number of reflectance values in the spectrum.</param>
    /// <returns>
    /// The matching format if the triple is on a known grid, otherwise <c>null</c>.
    /// </returns>
    public static SpectrumFormat? TryLookup(int firstValue, int step, int valuesCount) =>
        Defined.FirstOrDefault(
            f => f.FirstValue == firstValue && f.Step == step && f.ValuesCount == valuesCount);

    /// <summary>
    /// Resolves a spectrum shape to a known format or constructs a custom one if no core format matches.
    /// Convenience method that never returns <c>null</c>, building a custom format from the supplied
    /// metadata when the triple is not catalogued.
    /// </summary>
    /// <param name="firstValue">The wavelength (nm) of the first value on the axis.</param>
    /// <param name="step">The nanometer spacing between consecutive values.</param>
    /// <param name="valuesCount">The number of reflectance values in the spectrum.</param>
    /// <returns>The matching core format, or a new custom format built from the supplied metadata.</returns>
    public static SpectrumFormat Lookup(int firstValue, int step, int valuesCount)
    {
        // A zero step would later divide by zero in the converter and make LastValue collapse to
        // FirstValue.
        if (step <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(step), step, "Spectrum step must be positive.");
        }

        // Zero values would give a LastValue below FirstValue, e.g. 360 + 10 × (0 − 1) = 350.
        if (valuesCount <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(valuesCount), valuesCount, "Spectrum must have at least one value.");
        }

        // The catalogued instance is returned when it matches, so reference comparisons against
        // the static formats keep working; a custom format never equals any of them, even with
        // equal fields.
        return TryLookup(firstValue, step, valuesCount)
            ?? new SpectrumFormat(firstValue, step, valuesCount);
    }

    /// <summary>First wavelength of the spectrum axis, in nanometers.</summary>
    public int FirstValue { get; }

    /// <summary>Nanometer spacing between consecutive spectrum values.</summary>
    public int Step { get; }

    /// <summary>Last wavelength of the spectrum axis derived from <see cref="FirstValue"/>, <see cref="Step"/>, and <see cref="ValuesCount"/>.</summary>
    public int LastValue => FirstValue + Step * (ValuesCount - 1);

    /// <summary>Number of reflectance values carried by the spectrum.</summary>
    public int ValuesCount { get; }

    /// <summary>
    /// Private so that formats are created only as the statics or through Lookup, which validates
    /// step and count.
    /// </summary>
    private SpectrumFormat(int firstValue, int step, int valuesCount)
    {
        FirstValue = firstValue;
        Step = step;
        ValuesCount = valuesCount;
    }

    /// <summary>Compact label used in logs and diagnostics: e.g. <c>R360_10_43</c> for 360–780 nm at 10 nm, 43 values.</summary>
    public override string ToString() => $"R{FirstValue}_{Step}_{ValuesCount}";
}
