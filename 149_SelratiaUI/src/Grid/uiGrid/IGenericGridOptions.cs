/*
 * Grid options holding rows as an observable collection of T, under the lowercase member name
 * data.
 */
using Selratia.Framework.Collections;
using Selratia.Ui.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Ui.CustomProperties.Models;

namespace Selratia.Ui.Grid.uiGrid
{
    public interface IGenericGridOptions<T> 
    {
        ImprovedObservableCollection<T> data { get; set; }
    }
}
