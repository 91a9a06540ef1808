/*
 * Contract for a factory whose CreateCefGlueForm method returns a WinForms Form.
 */
using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

public interface IMainFormFactory
{
    Form CreateCefGlueForm();
}
