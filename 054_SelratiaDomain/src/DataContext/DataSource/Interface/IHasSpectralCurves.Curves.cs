/*
 * Supplies spectral and deviation curves for a condition, along with its minimum and maximum
 * spectral values and a transmission mode flag; it notifies on property and selected-sequence
 * changes and is disposable.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Collections;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public partial interface IHasSpectralCurves : INotifyPropertyChanged, IHasSelectedJobSequenceChangedEvent, IDisposable
    {
        ImprovedObservableCollection<ISpectralCurve> SpectralCurves(Guid conditionOid);
        ImprovedObservableCollection<ISpectralCurve> DeviationCurves(Guid conditionOid);
        double MaxSpectralValue(Guid conditionOid);
        double MinSpectralValue(Guid conditionOid);
        bool TransmissionMode { get; }
    }

}
