namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A colour standard as shown in the library preview.
/// </summary>
public interface IPreviewStandard : IPreviewAbstractSample
{
}
