/*
 * Holds the averaged result for the comparison view: its name, color differences, color
 * coordinates, gloss, opacity, contrast and both spectra. The averaging view model gets one from
 * its converter and passes it, with the input rows, to the comparison view model's Update.
 */
namespace Selratia.Ui.Widgets.MeasurementsComparison.Models;

public class AveragedMeasurementModel
{
    /// <summary>
    /// Creates a new instance of the <see cref="AveragedMeasurementModel"/> class with the specified parameters.
    /// </summary>
    /// <param name="overWhiteSpectraData">Over white measurement data</param>
    /// <param name="overBlackSpectraData">Over black measurement data</param>
    /// <returns>a new instance of <see cref="AveragedMeasurementModel"/></returns>
    public static AveragedMeasurementModel Create(
        string name,
        double? deltaE,
        double? deltaL,
        double? deltaA,
        double? deltaB,
        double? l,
        double? a,
        double? b,
        double? c,
        double? h,
        double? gloss,
        double? opacity,
        double? contrast,
        double[] overWhiteSpectraData,
        double[] overBlackSpectraData)
    {
        // Copies each argument unchanged into the property of the same name. No value is checked
        // or derived, so nulls stay null and the arrays keep the caller's reference.
        return new AveragedMeasurementModel
        {
            Name = name,
            DeltaE = deltaE,
            DeltaL = deltaL,
            DeltaA = deltaA,
            DeltaB = deltaB,
            L = l,
            A = a,
            B = b,
            C = c,
            H = h,
            Gloss = gloss,
            Opacity = opacity,
            Contrast = contrast,
            OverWhiteSpectraData = overWhiteSpectraData,
            OverBlackSpectraData = overBlackSpectraData
        };
    }

    public string Name { get; set; }
    /// <summary>
    /// The differences and coordinates are nullable, so any of them can be left unset, which is
    /// distinct from a value of zero.
    /// </summary>
    public double? DeltaE { get; set; }
    public double? DeltaL { get; set; }
    public double? DeltaA { get; set; }
    public double? DeltaB { get; set; }
    public double? L { get; set; }
    public double? A { get; set; }
    public double? B { get; set; }
    public double? C { get; set; }
    public double? H { get; set; }
    public double? Gloss { get; set; }
    public double? Opacity { get; set; }
    public double? Contrast { get; set; }
    public double[] OverWhiteSpectraData { get; set; }
    /// <summary>
    /// Null when no over-black spectrum was averaged.
    /// </summary>
    public double[] OverBlackSpectraData { get; set; }
}
