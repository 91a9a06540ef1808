namespace Selratia.Domain.Constants;

/// <summary>
/// Enumeration of types of ink input samples supported by the ILC (ink library calibration) evaluation algorithm.
/// </summary>
public enum InkCalibrationSampleInputTypeEnum
{
    /// <summary>
    /// Undefined or not specified sample input type.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Print-ready ink input samples.
    /// </summary>
    PrintReadyInks = 1,

    /// <summary>
    /// Input samples with basic inks and solvent on top.
    /// </summary>
    BasicInksWithSolventOnTop = 2,

    HeavyInkInNewSolidConcentration,
    PercentageSolid, PercentageFormulation,
    Sheet, SheetAndViscosity,
}
