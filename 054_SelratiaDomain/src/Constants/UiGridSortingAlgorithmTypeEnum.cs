namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Tells the UI how a vertical column with a aggregated score should show its value and how the correct rows have to be sorted.
    /// </summary>
    public enum UiGridSortingAlgorithmTypeEnum
    {
        /// <summary>
        /// No special display or ordering for the aggregated column.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Is used for known ordering (for example a target cmy=93;94;95)
        /// </summary>
        LimitAttributeValueSorting = 1,
        /// <summary>
        /// Will highlight the current time when no other algorithm has been specified. Also it will set the sort property to show the latest data on top.
        /// </summary>
        DateTimeSorting = 2
    }
}
