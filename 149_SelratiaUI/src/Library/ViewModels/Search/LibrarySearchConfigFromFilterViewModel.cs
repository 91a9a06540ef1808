/*
 * Base for filter panels that share one SearchFilter. Init stores it and rejects null, and Dispose
 * clears it, so derived panels see SearchFilter as null before Init and after Dispose.
 */
using System;
using Selratia.Domain.Search;
using Selratia.Framework.Architecture;

namespace Selratia.Ui.Library.ViewModels.Search
{
    public abstract class LibrarySearchConfigFromFilterViewModel : LibrarySearchConfigViewModel, IDisposable
    {
        private SearchFilter searchFilter;

        public SearchFilter SearchFilter
        {
            get { return searchFilter; }
            private set { SetValue(ref searchFilter, value); }
        }

        public void Init(SearchFilter searchFilterInstance)
        {
            Check.ArgumentNullCheck(searchFilterInstance, nameof(searchFilterInstance), nameof(Init));
            SearchFilter = searchFilterInstance;
        }

        public virtual void Dispose()
        {
            SearchFilter = null;
        }
    }
}
