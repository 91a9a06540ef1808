using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A preview element that the library lists with its name and colour preview.
/// </summary>
public interface IPreviewLibraryElement : IPreviewElement, IEntityWithColorPreview
{
    string Name { get; }
}
