/*
 * Empty view model that satisfies IManageConnectionsViewModel without loading or managing any
 * connections.
 */
using ObriLin.Core;
using Selratia.Domain.Interfaces.Ui;

namespace Selratia.Ui.Login.ViewModels
{
    public class ManageConnectionsDummyViewModel : RamphastosViewModel, IManageConnectionsViewModel
    {
        public ManageConnectionsDummyViewModel()
        {
        }
    }
}
