/*
 * Exposes the target ColorQuality, with property-change notification through
 * INotifyPropertyChanged.
 */
using System.ComponentModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasColorQualityTarget : INotifyPropertyChanged
    {
        ColorQuality ColorQualityTarget { get; }
    }
}
