/*
 * Returns ToneValueChartData for one condition Guid; the inherited members supply the condition
 * list and default, template flag, visibility settings, sequence-change event and disposal.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    // charts with xaxis "toneValue" have these three parameters
    public interface IHasToneValueChartOidListAndDefaultConditionOid : INotifyPropertyChanged, IHasConditionNameAndOidListAndDefaultConditionOid,
        IHasSelectedJobSequenceChangedEvent,
        IHasIsTemplate, IHasJobVisibilitySettings, IDisposable
    {
        ToneValueChartData ToneValueChartData(Guid conditionOid);
    }
}
