/*
 * Memberless view; LibraryModule maps ColorQualityReportTemplatePreviewViewModel to this view.
 */
using ObriLin.Core;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Ui.Library.Views.Previews;

[ExcludeFromCodeCoverage]
public class ColorQualityReportTemplatePreviewView : RamphastosView
{
}
