/*
 * Exposes the default JobCondition of a data source and raises property-change notifications.
 */
using System.ComponentModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasDefaultJobCondition : INotifyPropertyChanged
    {
        JobCondition DefaultCondition { get; }
    }
}
