/*
 * Publishes a RecipePredictionChanged event for subscribers to handle recipe prediction changes.
 */
using Selratia.Domain.Events;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasRecipePredictionChangedEvent
    {
        event RecipePredictionChangedEventHandler RecipePredictionChanged;
    }
}
