using System;
using System.ComponentModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    /// <summary>
    /// Base interface for Job and Tint Data Sources
    /// IMplement this interface if your data source holds a single colorqualty
    /// </summary>
    public interface IHasColorQuality : INotifyPropertyChanged, IDisposable
    {
        // what type every ColorQuality-related DataSource implementation should have
        ColorQuality ColorQuality { get; }

        // this method is used to define the behavior what should happen when both this and the targets ColorQuality data should to be handled as readonly objects ( used for report tasks!)
        bool IsReportView { get; }
    }
}
