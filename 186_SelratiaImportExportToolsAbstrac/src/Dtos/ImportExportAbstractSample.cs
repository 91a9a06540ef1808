using System.Collections.Generic;

namespace Selratia.ImportExportTools.Abstractions.Dtos;

/// <summary>
/// Represents a color sample with measurements, used for import/export operations.
/// </summary>
/// <param name="Properties">The sample properties containing identification and metadata.</param>
/// <param name="Measurements">The measurements collected for this sample.</param>
public abstract record ImportExportAbstractSample(
    ImportExportSampleProperties Properties,
    IReadOnlyCollection<ImportExportMeasurement> Measurements)
{
    /// <summary>
    /// Creates a clone of the current instance.
    /// </summary>
    /// <returns>A new cloned instance of the sample.</returns>
    public abstract ImportExportAbstractSample CloneBase();
}
