namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A colorant set as the library lists it.
/// </summary>
public interface IPreviewColorantSet : IPreviewLibraryElement
{
}
