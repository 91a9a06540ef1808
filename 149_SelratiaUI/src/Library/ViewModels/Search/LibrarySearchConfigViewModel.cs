/*
 * Holds the display state shared by search panels: whether all filters are shown, the title, and
 * the enabled flag. FullFilterView forces ShowAllFilter on and remembers the prior value,
 * restoring it when full view is turned off. That remembered value and FullFilterView are
 * serialized for the session only.
 */
using Newtonsoft.Json;
using ObriLin.Core.Serialization;
using ObriLin.Core.Commands;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Library.ViewModels.Search
{
    public abstract class LibrarySearchConfigViewModel : ColibriViewModel, IEnable
    {
        private bool showAllFilter = true;
        private bool showTitle = true;
        private bool enabled = true;
        private bool fullFilterView;
        [JsonProperty]
        [RamphastosSerializeSessionOnly]
        private bool previousShowAllFilterValue;
        private RamphastosCommand filterViewCommand;

        public virtual bool ShowAllFilter
        {
            get { return showAllFilter; }
            set { SetValue(ref showAllFilter, value); }
        }

        public bool ShowTitle
        {
            get { return showTitle; }
            set { SetValue(ref showTitle, value); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { SetValue(ref enabled, value); }
        }

        [JsonProperty]
        [RamphastosSerializeSessionOnly]
        public bool FullFilterView
        {
            get { return fullFilterView; }
            set
            {
                // Assigned directly, so no change notification is raised for FullFilterView
                // itself; only ShowAllFilter notifies.
                fullFilterView = value;
                if (value)
                {
                    // Example: with ShowAllFilter false, turning full view on saves false and
                    // shows all filters; turning it off restores false. Turning it on twice saves
                    // true the second time, so the earlier false is lost.
                    previousShowAllFilterValue = ShowAllFilter;
                    ShowAllFilter = true;
                }
                else
                {
                    ShowAllFilter = previousShowAllFilterValue;
                }
            }
        }

        public RamphastosCommand FilterViewCommand => filterViewCommand ?? CreateCommand(ref filterViewCommand, FilterView);

        /// <summary>
        /// Handler of the FilterViewCommand.
        /// </summary>
        private void FilterView()
        {
            // While full view is on, the toggle does nothing, so it cannot hide filters that full
            // view keeps visible.
            if (!FullFilterView)
            {
                ShowAllFilter = !ShowAllFilter;
            }
        }
    }
}
