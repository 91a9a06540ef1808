using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

/// <summary>
/// Opens the color quality report template wizard as a Windows Forms Form.
/// </summary>
public interface IColorQualityReportTemplateWizardFactory
{
    Form CreateCefGlueForm();
}
