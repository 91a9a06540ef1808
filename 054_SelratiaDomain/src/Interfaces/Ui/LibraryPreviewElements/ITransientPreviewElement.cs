namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A preview element that exists only in memory and has no stored entity behind it, so the data
/// browser hands it on as it is instead of loading it from a repository.
/// </summary>
public interface ITransientPreviewElement : IPreviewElement
{
}
