/*
 * Declares a chart type with ID, display name, index lookup and settable Error flag.
 */
namespace Selratia.Biz.Interfaces
{
    public interface IChartType
    {
        string ChartTypeId { get; }

        string DisplayName { get; }

        int GetChartTypeIndex();

        bool Error { get; set; }
    }
}
