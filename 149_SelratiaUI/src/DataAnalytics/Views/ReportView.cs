using ObriLin.Core;

namespace Selratia.Ui.DataAnalytics.Views;

/// <summary>
/// View for ReportViewModel.
/// </summary>
public class ReportView : RamphastosView
{
}
