/*
 * A named group of search actions with display text. The list is created in the parameterless
 * constructor, and the named constructor chains to it, so AddSearchAction works on any new group.
 * Text is stored as given, without the literal lookup SearchAction performs.
 */
using System.Collections.Generic;

namespace Selratia.Search.ExtendedSearch
{
    public class SearchActionGroup
    {
        protected string name;
        protected string text;
        protected IList<SearchAction> searchActions;

        public SearchActionGroup()
        {
            searchActions = new List<SearchAction>();
        }

        public SearchActionGroup(string name, string text)
            : this()
        {
            this.name = name;
            this.text = text;
        }

        public void AddSearchAction(SearchAction searchAction)
        {
            // Keeps insertion order and does no duplicate check, so the same action can appear
            // twice.
            searchActions.Add(searchAction);
        }

        public IList<SearchAction> SearchActions
        {
            get {
                return searchActions;
            }
            // This replaces the whole list. After null is assigned, AddSearchAction would throw.
            set {
                searchActions = value;
            }
        }

        public string Name
        {
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        public string Text
        {
            get {
                return text;
            }
            set {
                text = value;
            }
        }
    }
}
