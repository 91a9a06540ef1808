using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

/// <summary>
/// Opens the color quality wizard as a Windows Forms Form.
/// </summary>
public interface IColorQualityWizardFactory
{
    Form CreateCefGlueForm();
}
