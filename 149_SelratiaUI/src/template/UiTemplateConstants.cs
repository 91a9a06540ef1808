/*
 * Exposes one static read-only path string to an HTML template resource.
 */
namespace Selratia.Ui.template
{
    public class UiTemplateConstants
    {
        public static readonly string SavePathSchema = "/ramphastos/File/Selratia.Ui/Selratia.Ui.template/utilities/SavePathSchema.html";
    }
}
