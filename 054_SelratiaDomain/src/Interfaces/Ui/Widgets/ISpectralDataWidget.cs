using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

/// <summary>
/// Dashboard widget showing the spectral data grid; registered in WidgetType with its data source.
/// </summary>
public interface ISpectralDataWidget : IColibriDataContextWidget<System.Guid, Attributes.AttributeContextImplementation.IHasSpectralDataForWidget>
{
}
