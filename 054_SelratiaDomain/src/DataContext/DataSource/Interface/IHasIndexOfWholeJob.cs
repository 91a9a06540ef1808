using System.ComponentModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    /// <summary>
    /// Interface used by a jobwrapper to return an index of the nestedjobs if there is one.
    /// For example nestedjobs of a condition.
    /// </summary>
    public interface IHasIndexOfWholeJob : INotifyPropertyChanged
    {
        /// <summary>
        /// Null when the wrapper has no nested jobs to index.
        /// </summary>
        int? IndexOfWholeJob();
    }
}
