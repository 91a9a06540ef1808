namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A tinting can as the library lists it.
/// </summary>
public interface IPreviewCanData : IPreviewLibraryElement
{
}
