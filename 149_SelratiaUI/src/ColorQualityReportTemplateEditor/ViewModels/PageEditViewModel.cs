/*
 * Handler signature for page type changes: sender plus PageTypeChangedEventArgs.
 */
namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels
{
    public delegate void PageTypeChangedEventHandler(object sender, PageTypeChangedEventArgs e);
}
