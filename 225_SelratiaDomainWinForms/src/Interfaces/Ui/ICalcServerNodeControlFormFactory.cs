using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

/// <summary>
/// Opens the calculation server node control as a Windows Forms Form.
/// </summary>
public interface ICalcServerNodeControlFormFactory
{
    Form CreateCefGlueForm();
}
