using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

/// <summary>
/// Opens the batch calculation monitor as a Windows Forms Form.
/// </summary>
public interface IBatchCalculationMonitorFormFactory
{
    Form CreateCefGlueForm();
}
