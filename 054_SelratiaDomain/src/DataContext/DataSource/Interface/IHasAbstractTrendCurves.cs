/*
 * Supplies non-numeric trend chart data per condition, with property-change notification and a
 * limit-selection flag.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.DataContext.WidgetDataSource;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasAbstractTrendCurves : INotifyPropertyChanged, IHasLimitSelectionEnabledParameter
    {
        NonNumericTrendChartData TrendChartData(Guid conditionOid);
    }
}
