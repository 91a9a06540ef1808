/*
 * Edits the maximum result count on a SearchFilter, capping it at 1000 and showing 100 when no
 * filter is set. Initialize supplies the filter.
 */
using Selratia.Domain.Search;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Library.ViewModels.Search
{
    public class LibrarySearchMaxResultsViewModel : ColibriViewModel
    {
        private SearchFilter searchFilter;

        public LibrarySearchMaxResultsViewModel()
        {
            WatchPropertyChanges = false;
            // No filter exists yet, so the setter ignores this assignment. The value only matches
            // the getter's fallback of 100.
            MaximumResults = 100;
        }

        [RamphastosWatchOnClient]
        public int MaximumResults
        {
            // Example: a stored 2500 reads as 1000, and a null filter or null count reads as 100.
            get { return searchFilter?.MaximumResults > 1000 ? 1000 : searchFilter?.MaximumResults ?? 100; }
            set
            {
                if (searchFilter == null)
                {
                    return;
                }
                // Values above 1000 are stored as 1000; there is no lower bound.
                searchFilter.MaximumResults = value > 1000 ? 1000 : value;
                OnPropertyChanged(nameof(MaximumResults));
            }
        }

        public int AllowedMaximumResultsAllowed => 1000;

        public void Initialize(SearchFilter newSearchFilter)
        {
            searchFilter = newSearchFilter;
        }
    }
}
