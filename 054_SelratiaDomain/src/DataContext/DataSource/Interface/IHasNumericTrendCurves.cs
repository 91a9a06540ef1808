/*
 * Supplies numeric trend chart data for one condition and one attribute, both chosen by Guid, plus
 * a limit-selection flag.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.DataContext.WidgetDataSource;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
   public interface IHasNumericTrendCurves : INotifyPropertyChanged, IHasLimitSelectionEnabledParameter
    {
        NumericTrendChartData TrendChartData(Guid conditionOid, Guid attributeOid);
    }
}
