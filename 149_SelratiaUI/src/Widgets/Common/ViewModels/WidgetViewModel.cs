/*
 * Abstract, empty base that places widget view models under ColibriViewModel.
 */
namespace Selratia.Ui.Widgets.Common.ViewModels;

public abstract class WidgetViewModel : ColibriViewModel
{
    protected WidgetViewModel()
    {
    }
}
