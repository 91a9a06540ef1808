/*
 * Declares TemplateChartSettings, a ModelBase subclass that adds no members of its own.
 */
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Ui.Widgets.TemplateChart;

public class TemplateChartSettings : ModelBase
{
}
