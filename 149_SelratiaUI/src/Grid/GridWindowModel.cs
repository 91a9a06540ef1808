/*
 * Window model for a standalone grid. Initialize wraps the already assigned GridOptions in a
 * GenericGridViewModel of the same row type, makes that the root view model, and titles the window
 * Grid.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using ObriLin.Core;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Domain.Tuples;
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Ui.Grid
{
    public class GridWindowModel<T> : RamphastosWindowModel where T : INotifyPropertyChanged, Domain.Abstractions.Interfaces.IEntity<Guid>
    {
        // assigned before method is called
        public GridOptions<T> GridOptions { get; set; }

        protected override void Initialize()
        {
            RootViewModel = new GenericGridViewModel<T>(GridOptions);

            WindowTitle = "Grid";
        }
    }
}
