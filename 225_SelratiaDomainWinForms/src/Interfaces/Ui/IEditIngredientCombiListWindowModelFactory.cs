/*
 * Contract whose CreateExcludeListWindow method returns a WinForms Form, not a model object.
 */
using System.Windows.Forms;

namespace Selratia.Domain.WinForms.Interfaces.Ui;

public interface IEditIngredientCombiListWindowModelFactory
{
    Form CreateExcludeListWindow();
}
