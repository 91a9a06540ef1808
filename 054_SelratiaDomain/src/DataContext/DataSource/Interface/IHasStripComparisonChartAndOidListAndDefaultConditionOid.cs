/*
 * Supplies strip comparison elements for a condition and reports CMYK status through two separate
 * checks, one for the measurement and one general; it also carries condition list, template,
 * visibility and sequence-change members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.DataContext.WidgetDataSource;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasStripComparisonChartAndOidListAndDefaultConditionOid : INotifyPropertyChanged,
        IHasConditionNameAndOidListAndDefaultConditionOid,
        IHasSelectedJobSequenceChangedEvent,
        IHasIsTemplate,
        IHasJobVisibilitySettings,
        IDisposable
    {
        IList<StripComparisonElements> ComparisonElements(Guid conditionOid);

        bool IsCmykMeasurement();

        bool IsCmyk();
    }
}
