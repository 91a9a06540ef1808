namespace Selratia.Ui.Widgets.ColorQualitySummary.Views;

using System.Windows;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.Widgets.Common.ViewModels;
using ObriLin.Core;

/// <summary>
/// View for ColorQualitySummaryViewModel
/// </summary>
public class ColorQualitySummaryView : RamphastosView
{
}
