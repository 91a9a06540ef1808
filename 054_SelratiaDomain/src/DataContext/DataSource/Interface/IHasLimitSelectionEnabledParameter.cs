namespace Selratia.Domain.DataContext.DataSource.Interface
{
    // all charts which have limits selected may show this
    public interface IHasLimitSelectionEnabledParameter
    {
        /// <summary>
        /// Whether the user may pick limits on the chart.
        /// </summary>
        bool LimitSelectionEnabled { get; }
    }
}
