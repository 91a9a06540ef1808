using Selratia.Domain.Interfaces.Ui;

namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// Recipe result previews owned by a source that must be disposed.
/// </summary>
public interface IDisposableHasRecipeResultMeasurementPreviews : IHasRecipeResultMeasurementPreviews, IDisposable
{
}
