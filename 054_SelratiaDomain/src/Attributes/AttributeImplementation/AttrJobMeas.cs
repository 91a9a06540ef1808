/*
 * Exposes the context's job measurement as an attribute value, read through the IHasJobMeas view.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System.ComponentModel;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Domain model of job measurement
/// </summary>
public class AttrJobMeas : AttributeCore<JobMeasurement>, IJobMeasEvalAttr
{
    /// <summary>
    /// Recalculates when the context raises a change for its Measurement property; the cast needs a
    /// context that implements INotifyPropertyChanged.
    /// </summary>
    protected override void InitDependencies()
    {
        // add dependencies
        WatchPropertyChanges((INotifyPropertyChanged)Context, nameof(IHasJobMeas.Measurement));
    }

    protected override JobMeasurement CalculateValue()
    {
        JobMeasurement? measurement = GetTypedContextWithCheck<IHasJobMeas>().Measurement;

        return measurement;
    }
}
