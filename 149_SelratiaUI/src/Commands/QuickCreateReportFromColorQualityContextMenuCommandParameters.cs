/*
 * Holds the preview element from which the report context menu link is built.
 */
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.SingleReports.ViewModels;

namespace Selratia.Ui.Commands;
public class QuickCreateReportFromColorQualityContextMenuCommandParameters : ContextMenuParameters
{
    public QuickCreateReportFromColorQualityContextMenuCommandParameters(IPreviewElement previewElement)
    {
        PreviewElement = previewElement;
    }
    public IPreviewElement PreviewElement { get; }

    /// <summary>
    /// Rebuilt on each read: the element's color quality oid becomes the single report route, given
    /// the "_blank" target.
    /// </summary>
    public override MenuLink MenuLink => new(ColorQualitySingleReportViewModel.BuildRoute(
        QuickCreateReportFromColorQualityReportTemplateContextMenuCommand.GetColorQualityOid(PreviewElement)),
        "_blank");
}
