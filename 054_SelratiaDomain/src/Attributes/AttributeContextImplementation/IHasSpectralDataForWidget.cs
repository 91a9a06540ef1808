/*
 * Supplies spectral data tuples to widgets for a given job condition or for the default condition;
 * it is disposable and raises property changes.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasSpectralDataForWidget : IDisposable, INotifyPropertyChanged
{
    SpectralDataTuple GetSpectralDataTupleForCondition(JobCondition condition);

    SpectralDataTuple GetSpectralDataTupleForDefaultCondition();
}
