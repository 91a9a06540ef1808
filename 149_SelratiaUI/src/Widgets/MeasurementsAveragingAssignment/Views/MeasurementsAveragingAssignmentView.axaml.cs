/*
 * View class with an empty constructor; all of its behaviour comes from its base view type.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Views
{
    public class MeasurementsAveragingAssignmentView : RamphastosView
    {
        public MeasurementsAveragingAssignmentView()
        {
        }
    }
}
