namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A brand as the library lists it; opened in the brand and design editor.
/// </summary>
public interface IPreviewBrand : IPreviewLibraryElement
{
}
