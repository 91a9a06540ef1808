/*
 * Holds an optional list of search action groups as task arguments on top of the base container;
 * the list stays null until a caller assigns it.
 */
using Selratia.Framework;

namespace Selratia.Search.ExtendedSearch
{
    public class SearchTaskArgumentContainer : TaskArgumentContainer
    {
        private System.Collections.Generic.IList<SearchActionGroup> searchActionGroups;
        public SearchTaskArgumentContainer()
        {
            this.searchActionGroups = null;
        }
        public System.Collections.Generic.IList<SearchActionGroup> SearchActionGroups { get { return this.searchActionGroups; } set { this.searchActionGroups = value; } }
    }
}
