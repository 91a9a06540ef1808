/*
 * Adds nothing to its base; it only carries the shared SearchFilter.
 */
using Selratia.Domain.Search;

namespace Selratia.Ui.Library.ViewModels.Search
{
    public class LibrarySearchConfigContrastFilterViewModel : LibrarySearchConfigFromFilterViewModel
    {
    }
}
