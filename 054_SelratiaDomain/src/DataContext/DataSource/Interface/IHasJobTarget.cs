/*
 * Exposes the JobTarget through Target, with property-change notification from
 * INotifyPropertyChanged.
 */
using System.ComponentModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasJobTarget : INotifyPropertyChanged
    {
        JobTarget Target { get; }
    }

}
