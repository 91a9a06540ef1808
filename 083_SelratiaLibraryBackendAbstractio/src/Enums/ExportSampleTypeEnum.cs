namespace Selratia.Library.Backend.Abstractions.Enums;

/// <summary>
/// Discribes what should be exported (Master/Analog)
/// </summary>
public enum ExportSampleTypeEnum
{
    /// <summary>
    /// Explicit values keep the stored numbers stable if members are reordered.
    /// </summary>
    Master = 0,
    Dependant = 1,
    MasterAndDependant = 2
}
