namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A substrate as the library lists it.
/// </summary>
public interface IPreviewSubstrate : IPreviewLibraryElement
{
}
