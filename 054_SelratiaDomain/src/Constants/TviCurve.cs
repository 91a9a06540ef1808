using System;

namespace Selratia.Domain.Constants;

/// <summary>
/// Nominal tone value increase (TVI) curve of a printing condition, named by its TVI at a 50 %
/// tone value (ISO 12647-2 curves A to F). The curve is modelled as a parabola through 0 at 0 % and
/// 100 % that peaks at the mid-tone value: TVI(t) = TVI50 · 4 · t · (1 − t), t = tone / 100.
/// </summary>
public sealed class TviCurve
{
    public static readonly TviCurve A = new("A", 13.0);
    public static readonly TviCurve B = new("B", 16.0);
    public static readonly TviCurve C = new("C", 19.0);
    public static readonly TviCurve D = new("D", 22.0);
    public static readonly TviCurve E = new("E", 25.0);
    public static readonly TviCurve F = new("F", 28.0);

    private TviCurve(string name, double midtoneTvi)
    {
        Name = name;
        MidtoneTvi = midtoneTvi;
    }

    public string Name { get; }

    /// <summary>
    /// TVI in percent at a 50 % tone value.
    /// </summary>
    public double MidtoneTvi { get; }

    /// <summary>
    /// Nominal TVI in percent at the given tone value in percent; tone values outside 0..100 are
    /// clamped, so solids and paper white give 0.
    /// </summary>
    public double GetTviValue(double toneValuePercent)
    {
        var t = Math.Min(Math.Max(toneValuePercent, 0.0), 100.0) / 100.0;
        return MidtoneTvi * 4.0 * t * (1.0 - t);
    }

    public override string ToString() => $"TVI curve {Name} ({MidtoneTvi} % at 50 %)";
}
