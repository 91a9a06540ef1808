namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A product template as the library lists it.
/// </summary>
public interface IPreviewProductTemplate : IPreviewLibraryElement
{
}
