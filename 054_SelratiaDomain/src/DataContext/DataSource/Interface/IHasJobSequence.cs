/*
 * Exposes one JobSequence and notifies listeners through INotifyPropertyChanged on changes.
 */
using System.ComponentModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasJobSequence : INotifyPropertyChanged
    {
        JobSequence JobSequence { get; }
    }
}
