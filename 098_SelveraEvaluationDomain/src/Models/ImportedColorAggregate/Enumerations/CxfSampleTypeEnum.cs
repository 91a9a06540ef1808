namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
/// <summary>
/// Values are explicit, so reordering keeps the stored numbers. Zero stands for a missing property.
/// </summary>
public enum CxfSampleTypeEnum
{
    Unspecified = 0,       // Property is missing.
    Backing = 1,           // Backing.
    CatalogShade = 2,      // Catalog shade.
    Standard = 3,          // Standard.
    Target = 4,            // Target.
    Predicted = 5,         // Predicted.
    Real = 6,              // Real.
    Calibration = 7,       // Calibration.
    CalibrationBacking = 8,// Calibration backing.
    Produced = 9,          // Produced.
    Temporary = 10,         // Temporary sample. Previously called 'Working sample'.
    JobLimitHolder = 11,    // Job limit holder.
    StandardTemplate = 12,  // Standard template.
    Whitebase = 13          // Whitebase sample.
}
