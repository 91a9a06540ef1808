/*
 * Contract for a factory whose CreateForm method hands back a WinForms Form.
 */
using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

public interface IImportExportFormFactory
{
    Form CreateForm();
}
