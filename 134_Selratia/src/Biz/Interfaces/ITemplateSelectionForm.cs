// used by TemplateSelectionForm, TemplateSelectionFormFactory, C1WindowsBindings
using System.Windows.Forms;

namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// The dialog that picks a template from the data browser, shown modal or modeless.
    /// </summary>
    public interface ITemplateSelectionForm
    {
        DialogResult ShowDialog();

        void Show();
    }

    /// <summary>
    /// Hands out a new template selection dialog for each call.
    /// </summary>
    public interface ITemplateSelectionFormFactory
    {
        ITemplateSelectionForm Create();
    }
}
