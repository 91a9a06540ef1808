/*
 * Guid-keyed widget over a traffic-light data context, exposing its passing states as a list of
 * limit-value templates.
 */
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

public interface ITrafficLightWidget : IColibriDataContextWidget<System.Guid, ITrafficLightDataContext>
{
    System.Collections.Generic.IList<LimitValueTemplate> PassingStates { get; }
}
