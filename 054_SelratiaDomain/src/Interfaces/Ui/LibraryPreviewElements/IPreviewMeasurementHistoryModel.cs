namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// An entry of the measurement history; it is searched like a standard.
/// </summary>
public interface IPreviewMeasurementHistoryModel : IPreviewElement
{
}
