namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// A production data record (a dispensed recipe) as the data browser lists it.
/// </summary>
public interface IPreviewProductionDataModel : IPreviewElement
{
}
