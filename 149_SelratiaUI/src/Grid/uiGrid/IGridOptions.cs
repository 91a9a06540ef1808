/*
 * Grid options exposing column definitions as a settable observable collection.
 */
using System.Collections.ObjectModel;

namespace Selratia.Ui.Grid.uiGrid
{
    public interface IGridOptions 
    {
        ObservableCollection<ColumnDefiniton> columnDefs { get; set; }
    }
}
