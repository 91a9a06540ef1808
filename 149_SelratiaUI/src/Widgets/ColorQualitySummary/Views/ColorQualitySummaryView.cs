namespace Selratia.Ui.Widgets.ColorQualitySummary.Views;

using System.Windows;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Business;
using Selratia.Domain.Plugins.StandardProperties;
using Selratia.Ui.Widgets.Common.ViewModels;
using ObriLin.Core;

/// <summary>
/// View for ColorQualitySummaryViewModel
/// </summary>
public class ColorQualitySummaryView : RamphastosView
{
}
