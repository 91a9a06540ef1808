/*
 * View class with no code-behind logic; its constructor is empty.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.MeasurementAssignment.Views
{
    public class MeasurementAssignmentView : RamphastosView
    {
        public MeasurementAssignmentView()
        {
        }
    }
}
