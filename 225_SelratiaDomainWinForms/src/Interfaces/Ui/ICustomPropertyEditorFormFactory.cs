/*
 * Declares a factory contract whose single method returns a WinForms Form.
 */
using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

public interface ICustomPropertyEditorFormFactory
{
    Form CreateCefGlueForm();
}
