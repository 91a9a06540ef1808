/*
 * Holds a chart series name, its HTML color and its list of TviResult values. All three are
 * read-only properties set once in the constructor; the list itself is stored by reference.
 */
using Selratia.Domain.Attributes.Clusters;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class TviChartData
{
    public TviChartData(string            name,
                        string            htmlColor,
                        List<TviResult> tviResults)
    {
        Name        = name;
        HtmlColor   = htmlColor;
        TviResults = tviResults;
    }

    public string Name { get; }

    public string HtmlColor { get; }

    public List<TviResult> TviResults { get; }
}
