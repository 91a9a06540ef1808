/*
 * Contract for a factory whose CreateForm method returns a WinForms Form.
 */
using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

public interface IDataTransferFormFactory
{
    Form CreateForm();
}
