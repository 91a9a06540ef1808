/*
 * Asynchronous handler signature: it returns a Task and receives the selected CollectionPreview.
 */
using System.Threading.Tasks;
using Selratia.Domain.Tuples.ColorManager;

namespace Selratia.Ui.Hub.Services
{
    public delegate Task CollectionSelectedEventHandlerAsync(object sender, CollectionPreview selectedCollection);
}
