/*
 * Adds a string color preview to the base library preview element.
 */
namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public interface IPreviewAbstractSample : IPreviewLibraryElement
{
    string ColorPreview { get; }
}
