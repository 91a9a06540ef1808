/*
 * View type for the new production assessment screen, with nothing added.
 */
using ObriLin.Core;

namespace Selratia.Ui.ProductionAssessment.Views
{
    public class NewProductionAssessmentView : RamphastosView
    {
        public NewProductionAssessmentView()
        {
        }
    }
}
