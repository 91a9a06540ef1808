/*
 * Declares an empty view class that derives from RamphastosView and has only a parameterless
 * constructor.
 */
using ObriLin.Core;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Ui.Widgets.LibraryContentSquaresChart.Views
{
    public class LibraryContentSquaresView : RamphastosView
    {
        public LibraryContentSquaresView()
        {
        }
    }
}
