namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A classic quality control job as the library lists it.
/// </summary>
public interface IPreviewJobBase : IPreviewLibraryElement
{
}
