namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A sample (recipe measurement) as the library lists it.
/// </summary>
public interface IPreviewSample : IPreviewAbstractSample
{
}
