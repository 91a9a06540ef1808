namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A measurement of a colour quality job as the data browser lists it.
/// </summary>
public interface IPreviewJobMeasurement : IPreviewElement
{
}
