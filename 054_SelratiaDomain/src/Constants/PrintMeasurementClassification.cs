namespace Selratia.Domain.Constants;

/// <summary>
/// Describes if measurement is allowed to be with different ingredients
/// </summary>
public enum PrintMeasurementClassification
{
    /// <summary>
    /// The numbers are not in workflow order; Tertiary is 5.
    /// </summary>
    Undefined = 0,
    Primary = 1,
    Secondary = 2,
    SpotColor = 3,
    Substrate = 4,
    Tertiary = 5,
    GrayBalance = 6,
    BreakdownMeasurement,
    DataSeries,
    SingleIndependentMeasurement,
    Target,
    DuoColor, Process, UserCustomized,
    StandardPatchFullTone, PureColor, Control, Proof, Scale, ColorantOverprint, ColorantOverprintAdditive,
    GammaRamp, Calibration, GDI,
}
