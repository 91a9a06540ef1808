namespace GarleVia;

/// <summary>
/// The numeric values do not follow declaration order; stored or compared values rely on them.
/// </summary>
public enum CalibrationStatus
{
    /// <summary>
    /// green=> good calibration, do measurements
    /// </summary>
    Success = 2,
    
    ///<summary>
    ///yellow => canceled
    ///</summary>
    Canceled = 0,
    
    ///<summary>
    ///red = failed => repeat
    ///</summary>
    Failed = 1
}
