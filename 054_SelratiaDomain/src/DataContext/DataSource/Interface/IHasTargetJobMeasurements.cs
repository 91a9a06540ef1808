using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    /// <summary>
    /// Measurements of the target, for comparison against samples.
    /// </summary>
    public interface IHasTargetJobMeasurements : INotifyPropertyChanged
    {
        IList<JobMeasurement> TargetJobMeasurements { get;}
    }
}
