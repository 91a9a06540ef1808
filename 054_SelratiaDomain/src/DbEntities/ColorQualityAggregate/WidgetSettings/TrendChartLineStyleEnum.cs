namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings
{
    /// <summary>
    /// Trend curve display style settings (= LineSeries + Symbols, LineSeries, TrendSymbols)
    /// </summary>
    public enum TrendChartLineStyleEnum
    {
        /// <summary>
        /// Numbers are stored; add new styles with new values and leave these unchanged.
        /// </summary>
        Lines = 0,
        Symbols = 1,
        LinesWithSymbols = 2,
        Bars = 3,
    }
}
