namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings
{
    /// <summary>
    /// Spectral Curve display style settings (= ToleranceRange/unaggregated all single ValueCurves/MinValueCurve + MaxValueCurve)
    /// </summary>
    public enum ToneValueChartLineStyleEnum
    {
        /// <summary>
        /// Whether tone value curves show lines, lines with markers, or markers only.
        /// </summary>
        Lines,
        LinesWithSymbols,
        Symbols
    }
}
