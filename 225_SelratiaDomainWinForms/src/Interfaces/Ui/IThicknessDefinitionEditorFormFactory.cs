/*
 * Contract for a factory whose CreateCefGlueForm method returns a WinForms Form.
 */
using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

public interface IThicknessDefinitionEditorFormFactory
{
    Form CreateCefGlueForm();
}
