/*
 * Recipe preview adding one method that returns its last result.
 */
namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

public interface IPreviewRecipe : IPreviewLibraryElement
{
    IPreviewResult GetLastResult();
}
