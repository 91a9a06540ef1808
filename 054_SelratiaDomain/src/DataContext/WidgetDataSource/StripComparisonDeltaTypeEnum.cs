namespace Selratia.Domain.DataContext.WidgetDataSource
{
    /// <summary>
    /// StripComparisonDeltaTypeEnum.cs
    /// Determines how the delta values of the strip comparison should be displayed.
    /// </summary>
    public enum StripComparisonDeltaTypeEnum
    {
        /// <summary>
        /// Values are displayed as numbers (with a limit sign after the value if it's outside the limits)
        /// </summary>
        Number,

        /// <summary>
        /// Values are displayed within a traffic light in green/yellow/red
        /// </summary>
        TrafficLight
    }

}
