using ObriLin.Core;

namespace Selratia.Ui.DataAnalytics.Views;

/// <summary>
/// View for DashboardViewModel.
/// </summary>
public class DashboardView : RamphastosView
{
}
