namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A colour quality report template as the library lists it.
/// </summary>
public interface IPreviewColorQualityReportTemplate : IPreviewLibraryElement
{
}
