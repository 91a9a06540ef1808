using Selratia.Framework.Collections;
using System;

namespace Selratia.Ui.Grid.ViewModels
{
    /// <summary>
    /// This interface is used for grids that support multi selection and output the selected elements via <see cref="AllSelectedElementOids"/>
    /// </summary>
    internal interface IGridViewModel
    {
        /// <summary>
        /// The first selected oid, used where only one selection is acted on.
        /// </summary>
        Guid FirstSelectedElementOid { get; }

        /// <summary>
        /// Every selected oid, for grids that allow multi selection.
        /// </summary>
        ImprovedObservableCollection<Guid> AllSelectedElementOids { get; }
    }
}
