using System.ComponentModel;
using Selratia.Domain.Interfaces.Ui;

namespace Selratia.Domain.DataContext.DataSource.Interface;

/// <summary>
/// Data source of the shade widget: the four recipe result previews, with change events for the
/// selected sequence and the recipe prediction.
/// </summary>
public interface IRecipeResultMeasurementPreviewDataSource : INotifyPropertyChanged,
    IHasRecipeResultMeasurementPreviews,
    IHasSelectedJobSequenceChangedEvent,
    IHasRecipePredictionChangedEvent,
    IDisposable
{
}
