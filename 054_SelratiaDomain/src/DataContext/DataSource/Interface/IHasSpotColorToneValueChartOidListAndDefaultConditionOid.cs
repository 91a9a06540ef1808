/*
 * Supplies spot color tone value chart data for a condition, keyed by Guid, alongside the
 * condition list, default condition, template flag, visibility settings and selected-sequence
 * event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasSpotColorToneValueChartOidListAndDefaultConditionOid : INotifyPropertyChanged, IHasConditionNameAndOidListAndDefaultConditionOid,
        IHasSelectedJobSequenceChangedEvent, IHasIsTemplate, IHasJobVisibilitySettings, IDisposable
    {
        Dictionary<Guid, SpotColorToneValueChartData> SpotColorToneValueChartData(Guid conditionOid);
    }
}
